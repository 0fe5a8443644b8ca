/*
 * Client-side mirror of a "card" entity. onUpdatePropertys decodes property updates from the
 * server into the public fields, then calls the matching change hook with the previous value.
 * onRemoteMethodCall decodes method calls into the four abstract callbacks.
 * callPropertysSetMethods replays every change hook with the current values, and onGetBase,
 * onGetCell and onLoseCell create or drop the entity calls that the getters return. Every
 * descriptor comes from the "card" module of EntityDef.
 */
namespace KBEngine
{
  using UnityEngine; 
  using System;
  using System.Collections.Generic;

/// <summary>
/// A subclass implements the four callbacks and overrides whichever change hooks it needs.
/// </summary>
abstract public class cardBase : KBEngine.Entity
{
	public EntityBaseEntityCall_cardBase baseEntityCall = null;
	public EntityCellEntityCall_cardBase cellEntityCall = null;
	/// <summary>
	/// Only onUpdatePropertys writes these fields. Each field has the width it is read with: HP and
	/// useSum are signed 16-bit and can go negative, while maxHP is a byte capped at 255.
	/// </summary>
	public short HP = (short)0;
	public ushort armor = (ushort)0;
	public ushort att = (ushort)0;
	public ushort attSum = (ushort)0;
	public uint cardID = (uint)0;
	public ushort cost = (ushort)0;
	public byte frozen = (byte)0;
	public byte immune = (byte)0;
	public byte isAbled = (byte)0;
	public byte isDivineShield = (byte)0;
	public byte isRush = (byte)0;
	public byte isStealth = (byte)0;
	public byte isTaunt = (byte)0;
	public byte isWindfury = (byte)0;
	public byte maxHP = (byte)0;
	public byte playerID = (byte)0;
	/// <summary>
	/// pos is a string read with readUnicode. It starts empty, never null.
	/// </summary>
	public string pos = string.Empty;
	public byte silent = (byte)0;
	public ushort type = (ushort)0;
	public short useSum = (short)0;

	/// <summary>
	/// A subclass implements these. onRemoteMethodCall calls them only after it has read all their
	/// arguments.
	/// </summary>
	public abstract void onAtt(System.Int32  arg1);
	public abstract void onChoose(KBEngine.STR_LIST  arg1);
	public abstract void onEvent(System.Int32  arg1, System.Int32  arg2, System.String  arg3);
	public abstract void onUse(System.Int32  arg1);

	/// <summary>
	/// Empty defaults. onUpdatePropertys calls them with the value held before the update.
	/// callPropertysSetMethods calls them with the current value, so there oldValue equals the
	/// field.
	/// </summary>
	public virtual void onHPChanged(short oldValue){}
	public virtual void onArmorChanged(ushort oldValue){}
	public virtual void onAttChanged(ushort oldValue){}
	public virtual void onAttSumChanged(ushort oldValue){}
	public virtual void onCardIDChanged(uint oldValue){}
	public virtual void onCostChanged(ushort oldValue){}
	public virtual void onFrozenChanged(byte oldValue){}
	public virtual void onImmuneChanged(byte oldValue){}
	public virtual void onIsAbledChanged(byte oldValue){}
	public virtual void onIsDivineShieldChanged(byte oldValue){}
	public virtual void onIsRushChanged(byte oldValue){}
	public virtual void onIsStealthChanged(byte oldValue){}
	public virtual void onIsTauntChanged(byte oldValue){}
	public virtual void onIsWindfuryChanged(byte oldValue){}
	public virtual void onMaxHPChanged(byte oldValue){}
	public virtual void onPlayerIDChanged(byte oldValue){}
	public virtual void onPosChanged(string oldValue){}
	public virtual void onSilentChanged(byte oldValue){}
	public virtual void onTypeChanged(ushort oldValue){}
	public virtual void onUseSumChanged(short oldValue){}

	public override void onGetBase()
	{
		// Built from the entity id and className each time the base becomes available.
		baseEntityCall = new EntityBaseEntityCall_cardBase(id, className);
	}

	public override void onGetCell()
	{
		cellEntityCall = new EntityCellEntityCall_cardBase(id, className);
	}

	/// <summary>
	/// Clearing the field makes getCellEntityCall return null until onGetCell runs again.
	/// </summary>
	public override void onLoseCell()
	{
		cellEntityCall = null;
	}

	public override KBEngine.EntityCall getBaseEntityCall()
	{
		return baseEntityCall;
	}

	public override KBEngine.EntityCall getCellEntityCall()
	{
		return cellEntityCall;
	}

	public override void attachComponents()
	{
	}

	public override void detachComponents()
	{
	}

	public override void onRemoteMethodCall(KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["card"];
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;

		// The header is a component property type and then a method id. Both are 8-bit when the
		// module uses aliases and 16-bit otherwise, so one setting decides how 2 or 4 bytes are
		// read.
		if(module.useMethodDescrAlias)
		{
			componentPropertyUType = stream.readUint8();
			methodUtype = stream.readUint8();
		}
		else
		{
			componentPropertyUType = stream.readUint16();
			methodUtype = stream.readUint16();
		}

		Method m = null;

		// Zero means the call targets the entity itself. Any other value names a component
		// property.
		if(componentPropertyUType == 0)
		{
			m = module.idmethods[methodUtype];
		}
		else
		{
			// A call aimed at a component is looked up and then left. The method arguments stay
			// unread and no callback runs.
			Property pComponentPropertyDescription = module.idpropertys[componentPropertyUType];
			return;
		}

		// Cases use the id from the Method descriptor. Arguments are read in declared order, and
		// the string list is decoded by the descriptor of argument 0.
		switch (m.methodUtype)
		{
			case 203:
				System.Int32  arg1 = stream.readInt32();
				onAtt(arg1);
				break;
			case 204:
				KBEngine.STR_LIST  arg2 = ((DATATYPE_STR_LIST)m.args[0]).createFromStreamEx(stream);
				onChoose(arg2);
				break;
			case 202:
				System.Int32  arg3 = stream.readInt32();
				System.Int32  arg4 = stream.readInt32();
				System.String  arg5 = stream.readUnicode();
				onEvent(arg3, arg4, arg5);
				break;
			case 201:
				System.Int32  arg6 = stream.readInt32();
				onUse(arg6);
				break;
			default:
				break;
		}
	}

	/// <summary>
	/// Each pass reads one property header and its value, and the loop ends when the stream is
	/// empty. Each case must consume exactly the bytes of its type; if it read one byte too many or
	/// too few, the next header would be read from the wrong place.
	/// </summary>
	public override void onUpdatePropertys(KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["card"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		while(stream.length() > 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_componentPropertyUType = 0;

			// The header is the component property type and then the property id, 8-bit each with
			// aliases, otherwise 16-bit.
			if(module.usePropertyDescrAlias)
			{
				_t_componentPropertyUType = stream.readUint8();
				_t_utype = stream.readUint8();
			}
			else
			{
				_t_componentPropertyUType = stream.readUint16();
				_t_utype = stream.readUint16();
			}

			Property prop = null;
			// The id from the stream is a key into idpropertys, but the switch below uses
			// prop.properUtype. The two numberings differ: HP is key 4 in callPropertysSetMethods
			// and case 76 here.
			if(_t_componentPropertyUType == 0)
			{
				prop = pdatas[_t_utype];
			}
			else
			{
				// An update for a component property returns at once, so anything still in the
				// stream is left unread.
				Property pComponentPropertyDescription = pdatas[_t_componentPropertyUType];
				return;
			}

			// Each case saves the old value, overwrites the field from the stream, and then calls
			// the hook.
			switch(prop.properUtype)
			{
				case 76:
					{
					short oldval_HP = HP;
					HP = stream.readInt16();
					// The hook fires for a base property only once the entity is inited. For a
					// cell property it fires only while the entity is in the world. Before that,
					// the field is still updated silently.
					if(prop.isBase() ? inited : inWorld)
						onHPChanged(oldval_HP);
					break;
					}
				case 78:
					{
					ushort oldval_armor = armor;
					armor = stream.readUint16();
					if(prop.isBase() ? inited : inWorld)
						onArmorChanged(oldval_armor);
					break;
					}
				case 77:
					{
					ushort oldval_att = att;
					att = stream.readUint16();
					if(prop.isBase() ? inited : inWorld)
						onAttChanged(oldval_att);
					break;
					}
				case 79:
					{
					ushort oldval_attSum = attSum;
					attSum = stream.readUint16();
					if(prop.isBase() ? inited : inWorld)
						onAttSumChanged(oldval_attSum);
					break;
					}
				case 75:
					{
					uint oldval_cardID = cardID;
					cardID = stream.readUint32();
					if(prop.isBase() ? inited : inWorld)
						onCardIDChanged(oldval_cardID);
					break;
					}
				case 80:
					{
					ushort oldval_cost = cost;
					cost = stream.readUint16();
					if(prop.isBase() ? inited : inWorld)
						onCostChanged(oldval_cost);
					break;
					}
				case 91:
					{
					byte oldval_frozen = frozen;
					frozen = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onFrozenChanged(oldval_frozen);
					break;
					}
				case 92:
					{
					byte oldval_immune = immune;
					immune = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onImmuneChanged(oldval_immune);
					break;
					}
				case 89:
					{
					byte oldval_isAbled = isAbled;
					isAbled = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsAbledChanged(oldval_isAbled);
					break;
					}
				case 88:
					{
					byte oldval_isDivineShield = isDivineShield;
					isDivineShield = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsDivineShieldChanged(oldval_isDivineShield);
					break;
					}
				case 86:
					{
					byte oldval_isRush = isRush;
					isRush = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsRushChanged(oldval_isRush);
					break;
					}
				case 90:
					{
					byte oldval_isStealth = isStealth;
					isStealth = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsStealthChanged(oldval_isStealth);
					break;
					}
				case 85:
					{
					byte oldval_isTaunt = isTaunt;
					isTaunt = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsTauntChanged(oldval_isTaunt);
					break;
					}
				case 87:
					{
					byte oldval_isWindfury = isWindfury;
					isWindfury = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onIsWindfuryChanged(oldval_isWindfury);
					break;
					}
				case 84:
					{
					byte oldval_maxHP = maxHP;
					maxHP = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onMaxHPChanged(oldval_maxHP);
					break;
					}
				case 82:
					{
					byte oldval_playerID = playerID;
					playerID = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onPlayerIDChanged(oldval_playerID);
					break;
					}
				case 83:
					{
					string oldval_pos = pos;
					pos = stream.readUnicode();
					if(prop.isBase() ? inited : inWorld)
						onPosChanged(oldval_pos);
					break;
					}
				case 95:
					{
					byte oldval_silent = silent;
					silent = stream.readUint8();
					if(prop.isBase() ? inited : inWorld)
						onSilentChanged(oldval_silent);
					break;
					}
				case 81:
					{
					ushort oldval_type = type;
					type = stream.readUint16();
					if(prop.isBase() ? inited : inWorld)
						onTypeChanged(oldval_type);
					break;
					}
				case 94:
					{
					short oldval_useSum = useSum;
					useSum = stream.readInt16();
					if(prop.isBase() ? inited : inWorld)
						onUseSumChanged(oldval_useSum);
					break;
					}
				// Cases 40000 to 40002 are entity-wide properties rather than card properties.
				// They update position and direction from three-float vectors.
				case 40000:
					{
					UnityEngine.Vector3 oldval_position = position;
					position = stream.readVector3();
					if(prop.isBase() ? inited : inWorld)
						onPositionChanged(oldval_position);
					break;
					}
				case 40001:
					{
					UnityEngine.Vector3 oldval_direction = direction;
					direction = stream.readVector3();
					if(prop.isBase() ? inited : inWorld)
						onDirectionChanged(oldval_direction);
					break;
					}
				case 40002:
					{
					// The space id is read so the stream stays aligned, then discarded.
					UInt32 spaceID = stream.readUint32();
					break;
					}
				default:
					break;
			};
		}
	}

	/// <summary>
	/// Replays every change hook once, using the current value as oldValue. A base property fires
	/// only when the entity is inited but not yet in the world. A cell property fires only in the
	/// world, and an owner-only one only for the player entity.
	/// </summary>
	public override void callPropertysSetMethods()
	{
		ScriptModule module = EntityDef.moduledefs["card"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		UnityEngine.Vector3 oldval_position = position;
		// The keys here are the idpropertys keys 1, 2 and 4 to 23, not the properUtype numbers
		// used in onUpdatePropertys. Key 3 is not replayed.
		Property prop_position = pdatas[1];
		if(prop_position.isBase() ? inited && !inWorld : inWorld && (!prop_position.isOwnerOnly() || isPlayer()))
			onPositionChanged(oldval_position);

		UnityEngine.Vector3 oldval_direction = direction;
		Property prop_direction = pdatas[2];
		if(prop_direction.isBase() ? inited && !inWorld : inWorld && (!prop_direction.isOwnerOnly() || isPlayer()))
			onDirectionChanged(oldval_direction);

		short oldval_HP = HP;
		Property prop_HP = pdatas[4];
		if(prop_HP.isBase() ? inited && !inWorld : inWorld && (!prop_HP.isOwnerOnly() || isPlayer()))
			onHPChanged(oldval_HP);

		ushort oldval_armor = armor;
		Property prop_armor = pdatas[5];
		if(prop_armor.isBase() ? inited && !inWorld : inWorld && (!prop_armor.isOwnerOnly() || isPlayer()))
			onArmorChanged(oldval_armor);

		ushort oldval_att = att;
		Property prop_att = pdatas[6];
		if(prop_att.isBase() ? inited && !inWorld : inWorld && (!prop_att.isOwnerOnly() || isPlayer()))
			onAttChanged(oldval_att);

		ushort oldval_attSum = attSum;
		Property prop_attSum = pdatas[7];
		if(prop_attSum.isBase() ? inited && !inWorld : inWorld && (!prop_attSum.isOwnerOnly() || isPlayer()))
			onAttSumChanged(oldval_attSum);

		uint oldval_cardID = cardID;
		Property prop_cardID = pdatas[8];
		if(prop_cardID.isBase() ? inited && !inWorld : inWorld && (!prop_cardID.isOwnerOnly() || isPlayer()))
			onCardIDChanged(oldval_cardID);

		ushort oldval_cost = cost;
		Property prop_cost = pdatas[9];
		if(prop_cost.isBase() ? inited && !inWorld : inWorld && (!prop_cost.isOwnerOnly() || isPlayer()))
			onCostChanged(oldval_cost);

		byte oldval_frozen = frozen;
		Property prop_frozen = pdatas[10];
		if(prop_frozen.isBase() ? inited && !inWorld : inWorld && (!prop_frozen.isOwnerOnly() || isPlayer()))
			onFrozenChanged(oldval_frozen);

		byte oldval_immune = immune;
		Property prop_immune = pdatas[11];
		if(prop_immune.isBase() ? inited && !inWorld : inWorld && (!prop_immune.isOwnerOnly() || isPlayer()))
			onImmuneChanged(oldval_immune);

		byte oldval_isAbled = isAbled;
		Property prop_isAbled = pdatas[12];
		if(prop_isAbled.isBase() ? inited && !inWorld : inWorld && (!prop_isAbled.isOwnerOnly() || isPlayer()))
			onIsAbledChanged(oldval_isAbled);

		byte oldval_isDivineShield = isDivineShield;
		Property prop_isDivineShield = pdatas[13];
		if(prop_isDivineShield.isBase() ? inited && !inWorld : inWorld && (!prop_isDivineShield.isOwnerOnly() || isPlayer()))
			onIsDivineShieldChanged(oldval_isDivineShield);

		byte oldval_isRush = isRush;
		Property prop_isRush = pdatas[14];
		if(prop_isRush.isBase() ? inited && !inWorld : inWorld && (!prop_isRush.isOwnerOnly() || isPlayer()))
			onIsRushChanged(oldval_isRush);

		byte oldval_isStealth = isStealth;
		Property prop_isStealth = pdatas[15];
		if(prop_isStealth.isBase() ? inited && !inWorld : inWorld && (!prop_isStealth.isOwnerOnly() || isPlayer()))
			onIsStealthChanged(oldval_isStealth);

		byte oldval_isTaunt = isTaunt;
		Property prop_isTaunt = pdatas[16];
		if(prop_isTaunt.isBase() ? inited && !inWorld : inWorld && (!prop_isTaunt.isOwnerOnly() || isPlayer()))
			onIsTauntChanged(oldval_isTaunt);

		byte oldval_isWindfury = isWindfury;
		Property prop_isWindfury = pdatas[17];
		if(prop_isWindfury.isBase() ? inited && !inWorld : inWorld && (!prop_isWindfury.isOwnerOnly() || isPlayer()))
			onIsWindfuryChanged(oldval_isWindfury);

		byte oldval_maxHP = maxHP;
		Property prop_maxHP = pdatas[18];
		if(prop_maxHP.isBase() ? inited && !inWorld : inWorld && (!prop_maxHP.isOwnerOnly() || isPlayer()))
			onMaxHPChanged(oldval_maxHP);

		byte oldval_playerID = playerID;
		Property prop_playerID = pdatas[19];
		if(prop_playerID.isBase() ? inited && !inWorld : inWorld && (!prop_playerID.isOwnerOnly() || isPlayer()))
			onPlayerIDChanged(oldval_playerID);

		string oldval_pos = pos;
		Property prop_pos = pdatas[20];
		if(prop_pos.isBase() ? inited && !inWorld : inWorld && (!prop_pos.isOwnerOnly() || isPlayer()))
			onPosChanged(oldval_pos);

		byte oldval_silent = silent;
		Property prop_silent = pdatas[21];
		if(prop_silent.isBase() ? inited && !inWorld : inWorld && (!prop_silent.isOwnerOnly() || isPlayer()))
			onSilentChanged(oldval_silent);

		ushort oldval_type = type;
		Property prop_type = pdatas[22];
		if(prop_type.isBase() ? inited && !inWorld : inWorld && (!prop_type.isOwnerOnly() || isPlayer()))
			onTypeChanged(oldval_type);

		short oldval_useSum = useSum;
		Property prop_useSum = pdatas[23];
		if(prop_useSum.isBase() ? inited && !inWorld : inWorld && (!prop_useSum.isOwnerOnly() || isPlayer()))
			onUseSumChanged(oldval_useSum);
	}
}
}
