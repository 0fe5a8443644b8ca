/*
 * Defines an abstract client-side entity whose fields mirror values the server replicates, and
 * whose abstract methods receive calls the server makes on it. Incoming calls enter
 * onRemoteMethodCall. It reads a method id, finds that method's definition in the "Avatar" module,
 * decodes the arguments in declared order and calls the matching abstract handler. Property
 * batches enter onUpdatePropertys, which reads id/value pairs until the stream is empty,
 * overwrites the matching field and then calls its change hook with the previous value.
 * callPropertysSetMethods replays those hooks from the current values without reading anything.
 * onGetBase, onGetCell and onLoseCell create or drop the proxies that the two getter methods
 * return.
 */
namespace KBEngine
{
  using UnityEngine; 
  using System;
  using System.Collections.Generic;
  using KBEngine;
  
/// <summary>
/// Subclasses must implement the nine server-call handlers; the change hooks below are optional
/// overrides.
/// </summary>
abstract public class AvatarBase : KBEngine.Entity
{
  /// <summary>
  /// Proxy for calls to the base part of this entity; it stays null until onGetBase runs and is
  /// what getBaseEntityCall returns.
  /// </summary>
  public  EntityBaseEntityCall_AvatarBase baseEntityCall = null;
    /// <summary>
    /// The cell proxy is set by onGetCell and reset to null by onLoseCell, so callers of
    /// getCellEntityCall must handle null. The value fields from here on are written only by
    /// onUpdatePropertys, and their widths match the reads there, for example HP is a signed 16-bit
    /// value and maxHP an unsigned byte.
    /// </summary>
    public EntityCellEntityCall_AvatarBase cellEntityCall = null; public byte CrystalAvaliable = (byte)0;
  public byte CrystalSum = (byte)0;
  public string nameA = string.Empty;
  public short HP = (short)0;
  public byte KZsum = (byte)0;
  public ulong afterTime = (ulong)0;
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
  /// Starts as "N" rather than empty; onUpdatePropertys replaces it with a Unicode string read from
  /// the stream.
  /// </summary>
  public string pos = "N";
  public byte roleType = (byte)0;
  public byte silent = (byte)0;
  public byte situation = (byte)0;
  /// <summary>
  /// The only signed byte field; its update uses readInt8, so it holds -128 to 127.
  /// </summary>
  public sbyte spellPower = (sbyte)0;
  public ushort type = (ushort)0;
  public byte uesCardSumInRound = (byte)0;
  public short useSum = (short)0; 
    
	/// <summary>
	/// Handlers called by onRemoteMethodCall after their arguments are decoded; parameter order
	/// here is the order the values appear in the stream.
	/// </summary>
	abstract public void battleMsg(System.String  arg1);
	abstract public void battleResultClientDisplay(System.Int32  arg1);
	abstract public void beginCardChoose(KBEngine.ENTITY_ID_LIST  arg1, System.SByte  arg2);
	abstract public void endChooseCard();
	abstract public void onAtt(System.Int32  arg1);
	abstract public void onChoose(KBEngine.STR_LIST  arg1);
	abstract public void onEvent(System.Int32  arg1, System.Int32  arg2, System.String  arg3);
	abstract public void onSendDialog(System.String  arg1, System.String  arg2);
	abstract public void onUse(System.Int32  arg1);

  /// <summary>
  /// Change hooks do nothing by default. They run after the field already holds its new value and
  /// receive the value it had before, so an override can compare the two. callPropertysSetMethods
  /// also calls them, passing the current value as oldValue.
  /// </summary>
  public virtual void onCrystalAvaliableChanged(byte oldValue){} 
  public virtual void onCrystalSumChanged(byte oldValue){} 
  public virtual void onHPChanged(short oldValue){} 
  public virtual void onKZsumChanged(byte oldValue){} 
  public virtual void onAfterTimeChanged(ulong oldValue){} 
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
  public virtual void onNameAChanged(string oldValue){} 
  public virtual void onPlayerIDChanged(byte oldValue){} 
  public virtual void onPosChanged(string oldValue){} 
  public virtual void onRoleTypeChanged(byte oldValue){} 
  public virtual void onSilentChanged(byte oldValue){} 
  public virtual void onSituationChanged(byte oldValue){} 
  public virtual void onSpellPowerChanged(sbyte oldValue){} 
  public virtual void onTypeChanged(ushort oldValue){} 
  public virtual void onUesCardSumInRoundChanged(byte oldValue){} 
  public virtual void onUseSumChanged(short oldValue){} 

  /// <summary>
  /// Builds the base proxy from this entity's id and className, so both must be set before the base
  /// becomes available.
  /// </summary>
  public override void onGetBase()
  {
	  baseEntityCall = new EntityBaseEntityCall_AvatarBase(id, className); 
  }

  /// <summary>
  /// Builds the cell proxy the same way; it is replaced, not reused, each time a cell is gained.
  /// </summary>
  public override void onGetCell()
  {
	  cellEntityCall = new EntityCellEntityCall_AvatarBase(id, className); 
  }

  /// <summary>
  /// After this, getCellEntityCall returns null until onGetCell runs again.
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
  /// <summary>
  /// This entity has no components to attach or detach, so both overrides do nothing.
  /// </summary>
  public override void attachComponents()
  {}

  public override void detachComponents()
  {}
	/// <summary>
	/// Decodes one server-to-client method call from the stream and runs its handler synchronously.
	/// </summary>
	public override void onRemoteMethodCall(KBEngine.MemoryStream stream)
	{
		// Definitions are always looked up under "Avatar", whatever this instance's className is.
		ScriptModule module = EntityDef.moduledefs["Avatar"];
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;
		
		// With the alias flag set, the component id and the method id take one byte each;
		// otherwise they take two bytes each. Sender and receiver must agree on this, or every
		// later read is shifted.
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
		
		// Zero means the call targets the entity itself rather than one of its components.
		if(componentPropertyUType == 0)
		{
			// The Dictionary indexer throws KeyNotFoundException if the id read from the stream is
			// not defined in the module.
			m = module.idmethods[methodUtype];
		}
		else
		{
			Property pComponentPropertyDescription = module.idpropertys[componentPropertyUType];
			return;
		}	

// The case is chosen by the definition's methodUtype, not by the raw id just read. Each case reads
// its arguments in declared order and at exact width. For example, 193 reads an int32, another
// int32 and then a Unicode string, and passes them to onEvent in that order.
switch (m.methodUtype)
		{
			case 188:
				// readUnicode consumes a length-prefixed string, so how many bytes it takes
				// depends on the data.
				System.String arg4 = stream.readUnicode();
				battleMsg(arg4);
				break;
			case 184:
				System.Int32 arg5 = stream.readInt32();
				battleResultClientDisplay(arg5);
				break;
			case 186:
				// The list is decoded by the datatype registered for the method's first argument,
				// because its element format is held in the definition. The signed byte follows
				// the list in the stream.
				KBEngine.ENTITY_ID_LIST arg6 = ((DATATYPE_ENTITY_ID_LIST)m.args[0]).createFromStreamEx(stream);
				System.SByte arg7 = stream.readInt8();
				beginCardChoose(arg6, arg7);
				break;
			// endChooseCard takes no arguments, so nothing is read for it.
			case 187:
				endChooseCard();
				break;
			case 194:
				System.Int32 arg8 = stream.readInt32();
				onAtt(arg8);
				break;
		case 195:
				// As with the entity-id list, the string list is decoded through its argument's
				// datatype object.
				KBEngine.STR_LIST arg9 = ((DATATYPE_STR_LIST)m.args[0]).createFromStreamEx(stream);
				onChoose(arg9);
				break;
			case 193:
				System.Int32 arg10 = stream.readInt32();
				System.Int32 arg11 = stream.readInt32();
				System.String arg12 = stream.readUnicode();
				onEvent(arg10, arg11, arg12);
				break;
			case 185:
				System.String arg13 = stream.readUnicode();
				System.String arg14 = stream.readUnicode();
				onSendDialog(arg13, arg14);
				break;
			case 192:
				System.Int32 arg15 = stream.readInt32();
				onUse(arg15);
				break;
			// An unrecognised methodUtype reads nothing further and calls no handler.
			default:
				break;
		}
	}
	/// <summary>
	/// Applies a batch of property updates. Each entry is a header, made of a component id and a
	/// property id, followed by the value. The loop runs until no bytes remain, so every case must
	/// consume exactly its value's width for the next header to line up.
	/// </summary>
	public override void onUpdatePropertys(KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["Avatar"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		// An empty stream skips the loop entirely and changes nothing.
		while(stream.length() > 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_componentPropertyUType = 0;
			
			// Same one-byte or two-byte header rule as method calls, but controlled by
			// usePropertyDescrAlias.
			if(module.usePropertyDescrAlias)
			{
				_t_componentPropertyUType = stream.readUint8();
				_t_utype = stream.readUint8();
			}
			else
			{
				_t_componentPropertyUType= stream.readUint16();
				_t_utype = stream.readUint16();
			}
		
			Property prop = null;
			if(_t_componentPropertyUType == 0)
			{
				// A property id missing from the module throws KeyNotFoundException.
				prop = pdatas[_t_utype];
			}
			else
			{
				Property pComponentPropertyDescription = module.idpropertys[_t_componentPropertyUType];
				return;	
			}
			
			// Every case saves the old value, reads and stores the new one, and then decides
			// whether to notify. Base-side properties notify only once the entity is inited; all
			// others notify only while it is inWorld. Example: HP is 30 and the entry carries 25,
			// so HP becomes 25 and onHPChanged(30) runs if the gate passes.
			switch(prop.properUtype)
			{
				case 43:
					{
					// The old value has to be captured before the read overwrites the field, or
					// the hook would receive the new value twice.
					System.Byte oldval_CrystalAvaliable = CrystalAvaliable;
					CrystalAvaliable = stream.readUint8();
				
					if(prop.isBase())
					{
						// A base-side update that arrives before initialisation still changes the
						// field; only the hook is withheld.
						if(inited)
							onCrystalAvaliableChanged(oldval_CrystalAvaliable);
					}
					else
					{
						// A cell-side update that arrives while the entity is out of the world is
						// stored silently in the same way.
						if(inWorld)
							onCrystalAvaliableChanged(oldval_CrystalAvaliable);
					}

					break;
					}
				case 42:
					{
					System.Byte oldval_CrystalSum = CrystalSum;
					CrystalSum = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onCrystalSumChanged(oldval_CrystalSum);
					}
					else
					{
						if(inWorld)
							onCrystalSumChanged(oldval_CrystalSum);
					}

					break;
					}
				case 48:
					{
					System.Int16 oldval_HP = HP;
					// HP is read as a signed 16-bit value, so negative values pass through
					// unchanged.
					HP = stream.readInt16();
				
					if(prop.isBase())
					{
						if(inited)
							onHPChanged(oldval_HP);
					}
					else
					{
						if(inWorld)
							onHPChanged(oldval_HP);
					}

					break;
					}
				case 40:
					{
					System.Byte oldval_KZsum = KZsum;
					KZsum = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onKZsumChanged(oldval_KZsum);
					}
					else
					{
						if(inWorld)
							onKZsumChanged(oldval_KZsum);
					}

					break;
					}
				case 36:
					{
					System.UInt64 oldval_afterTime = afterTime;
					// afterTime takes a full eight-byte unsigned read.
					afterTime = stream.readUint64();
				
					if(prop.isBase())
					{
						if(inited)
							onAfterTimeChanged(oldval_afterTime);
					}
					else
					{
						if(inWorld)
							onAfterTimeChanged(oldval_afterTime);
					}

					break;
					}
				case 50:
					{
					System.UInt16 oldval_armor = armor;
					// armor, att, attSum, cost and type are all two-byte unsigned reads.
					armor = stream.readUint16();
				
					if(prop.isBase())
					{
						if(inited)
							onArmorChanged(oldval_armor);
					}
					else
					{
						if(inWorld)
							onArmorChanged(oldval_armor);
					}

					break;
					}
				case 49:
					{
					System.UInt16 oldval_att = att;
					att = stream.readUint16();
				
					if(prop.isBase())
					{
						if(inited)
							onAttChanged(oldval_att);
					}
					else
					{
						if(inWorld)
							onAttChanged(oldval_att);
					}

					break;
					}
				case 51:
					{
					System.UInt16 oldval_attSum = attSum;
					attSum = stream.readUint16();
				
					if(prop.isBase())
					{
						if(inited)
							onAttSumChanged(oldval_attSum);
					}
					else
					{
						if(inWorld)
							onAttSumChanged(oldval_attSum);
					}

					break;
					}
				case 47:
					{
					System.UInt32 oldval_cardID = cardID;
					// cardID takes a four-byte unsigned read.
					cardID = stream.readUint32();
				
					if(prop.isBase())
					{
						if(inited)
							onCardIDChanged(oldval_cardID);
					}
					else
					{
						if(inWorld)
							onCardIDChanged(oldval_cardID);
					}

					break;
					}
				case 52:
					{
					System.UInt16 oldval_cost = cost;
					cost = stream.readUint16();
				
					if(prop.isBase())
					{
						if(inited)
							onCostChanged(oldval_cost);
					}
					else
					{
						if(inWorld)
							onCostChanged(oldval_cost);
					}

					break;
					}
				// Direction and, further down, position are inherited Entity fields. They are read
				// as a Vector3 and reported through the inherited onDirectionChanged and
				// onPositionChanged hooks.
				case 40001:
					{
					UnityEngine.Vector3 oldval_direction = direction;
					direction = stream.readVector3();
				
					if(prop.isBase())
					{
						if(inited)
							onDirectionChanged(oldval_direction);
					}
					else
					{
						if(inWorld)
							onDirectionChanged(oldval_direction);
					}

					break;
					}
				case 63:
					{
					System.Byte oldval_frozen = frozen;
					// The flag-like fields from here, such as frozen, immune and isTaunt, are each
					// one unsigned byte.
					frozen = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onFrozenChanged(oldval_frozen);
					}
					else
					{
						if(inWorld)
							onFrozenChanged(oldval_frozen);
					}

					break;
					}
				case 64:
					{
					System.Byte oldval_immune = immune;
					immune = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onImmuneChanged(oldval_immune);
					}
					else
					{
						if(inWorld)
							onImmuneChanged(oldval_immune);
					}

					break;
					}
				case 61:
					{
					System.Byte oldval_isAbled = isAbled;
					isAbled = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsAbledChanged(oldval_isAbled);
					}
					else
					{
						if(inWorld)
							onIsAbledChanged(oldval_isAbled);
					}

					break;
					}
				case 60:
					{
					System.Byte oldval_isDivineShield = isDivineShield;
					isDivineShield = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsDivineShieldChanged(oldval_isDivineShield);
					}
					else
					{
						if(inWorld)
							onIsDivineShieldChanged(oldval_isDivineShield);
					}

					break;
					}
				case 58:
					{
					System.Byte oldval_isRush = isRush;
					isRush = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsRushChanged(oldval_isRush);
					}
					else
					{
						if(inWorld)
							onIsRushChanged(oldval_isRush);
					}

					break;
					}
				case 62:
					{
					System.Byte oldval_isStealth = isStealth;
					isStealth = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsStealthChanged(oldval_isStealth);
					}
					else
					{
						if(inWorld)
							onIsStealthChanged(oldval_isStealth);
					}

					break;
					}
				case 57:
					{
					System.Byte oldval_isTaunt = isTaunt;
					isTaunt = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsTauntChanged(oldval_isTaunt);
					}
					else
					{
						if(inWorld)
							onIsTauntChanged(oldval_isTaunt);
					}

					break;
					}
				case 59:
					{
					System.Byte oldval_isWindfury = isWindfury;
					isWindfury = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onIsWindfuryChanged(oldval_isWindfury);
					}
					else
					{
						if(inWorld)
							onIsWindfuryChanged(oldval_isWindfury);
					}

					break;
					}
				case 56:
					{
					System.Byte oldval_maxHP = maxHP;
					// maxHP is a single unsigned byte while HP is two signed bytes, so maxHP can
					// only reach 255 even though HP can go higher.
					maxHP = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onMaxHPChanged(oldval_maxHP);
					}
					else
					{
						if(inWorld)
							onMaxHPChanged(oldval_maxHP);
					}

					break;
					}
				case 37:
					{
					System.String oldval_nameA = nameA;
					// nameA and pos are variable-length Unicode reads, unlike the fixed-width
					// fields around them.
					nameA = stream.readUnicode();
				
					if(prop.isBase())
					{
						if(inited)
							onNameAChanged(oldval_nameA);
					}
					else
					{
						if(inWorld)
							onNameAChanged(oldval_nameA);
					}

					break;
					}
				case 54:
					{
					System.Byte oldval_playerID = playerID;
					playerID = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onPlayerIDChanged(oldval_playerID);
					}
					else
					{
						if(inWorld)
							onPlayerIDChanged(oldval_playerID);
					}

					break;
					}
				case 55:
					{
					System.String oldval_pos = pos;
					pos = stream.readUnicode();
				
					if(prop.isBase())
					{
						if(inited)
							onPosChanged(oldval_pos);
					}
					else
					{
						if(inWorld)
							onPosChanged(oldval_pos);
					}

					break;
					}
				case 40000:
					{
					UnityEngine.Vector3 oldval_position = position;
					// Position uses the same Vector3 read and the same notification gate as
					// direction.
					position = stream.readVector3();
				
					if(prop.isBase())
					{
						if(inited)
							onPositionChanged(oldval_position);
					}
					else
					{
						if(inWorld)
							onPositionChanged(oldval_position);
					}

					break;
					}
				case 33:
					{
					System.Byte oldval_roleType = roleType;
					roleType = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onRoleTypeChanged(oldval_roleType);
					}
					else
					{
						if(inWorld)
							onRoleTypeChanged(oldval_roleType);
					}

					break;
					}
				case 67:
					{
					System.Byte oldval_silent = silent;
					silent = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onSilentChanged(oldval_silent);
					}
					else
					{
						if(inWorld)
							onSilentChanged(oldval_silent);
					}

					break;
					}
				case 34:
					{
					System.Byte oldval_situation = situation;
					situation = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onSituationChanged(oldval_situation);
					}
					else
					{
						if(inWorld)
							onSituationChanged(oldval_situation);
					}

					break;
					}
				case 40002:
					{
					// The value is read only so that the stream moves past its four bytes; no
					// field or hook is involved.
					UInt32 spaceID = stream.readUint32();
				
					break;
					}
				case 35:
					{
					System.SByte oldval_spellPower = spellPower;
					// The read is signed, so a stored byte of 0xFF yields -1 rather than 255.
					spellPower = stream.readInt8();
				
					if(prop.isBase())
					{
						if(inited)
							onSpellPowerChanged(oldval_spellPower);
					}
					else
					{
						if(inWorld)
							onSpellPowerChanged(oldval_spellPower);
					}

					break;
					}
				case 53:
					{
					System.UInt16 oldval_type = type;
					type = stream.readUint16();
				
					if(prop.isBase())
					{
						if(inited)
							onTypeChanged(oldval_type);
					}
					else
					{
						if(inWorld)
							onTypeChanged(oldval_type);
					}

					break;
					}
				case 44:
					{
					System.Byte oldval_uesCardSumInRound = uesCardSumInRound;
					uesCardSumInRound = stream.readUint8();
				
					if(prop.isBase())
					{
						if(inited)
							onUesCardSumInRoundChanged(oldval_uesCardSumInRound);
					}
					else
					{
						if(inWorld)
							onUesCardSumInRoundChanged(oldval_uesCardSumInRound);
					}

					break;
					}
				case 66:
					{
					System.Int16 oldval_useSum = useSum;
					// useSum is a signed 16-bit read, like HP.
					useSum = stream.readInt16();
				
					if(prop.isBase())
					{
						if(inited)
							onUseSumChanged(oldval_useSum);
					}
					else
					{
						if(inWorld)
							onUseSumChanged(oldval_useSum);
					}

					break;
					}
				// An unknown property type reads no value bytes.
				default:
					break;
			};
		}
	}

	/// <summary>
	/// Calls every property hook once, using the current values and reading no stream, so each
	/// oldValue equals the field's present value. Base-side properties fire only when inited and
	/// not yet inWorld. All others fire only when inWorld, and owner-only ones fire only on the
	/// player's own entity.
	/// </summary>
	public override void callPropertysSetMethods()
	{
		ScriptModule module = EntityDef.moduledefs["Avatar"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		System.Byte oldval_CrystalAvaliable = CrystalAvaliable;
		// These lookups use fixed definition ids: 4 to 32 for the game fields, 2 for direction and
		// 1 for position. These are not the utype numbers switched on in onUpdatePropertys, and a
		// missing id throws.
		Property prop_CrystalAvaliable = pdatas[4];
		if(prop_CrystalAvaliable.isBase())
		{
			// The !inWorld check stops base hooks from firing through this path once the entity
			// has entered the world.
			if(inited && !inWorld)
				onCrystalAvaliableChanged(oldval_CrystalAvaliable);
		}
		else
		{
			if(inWorld)
			{
				// Example: an owner-only cell property on another client's avatar, where
				// isPlayer() is false, is skipped, while the same property on the local player
				// fires.
				if(!prop_CrystalAvaliable.isOwnerOnly() || isPlayer())
					onCrystalAvaliableChanged(oldval_CrystalAvaliable);
			}
		}

		System.Byte oldval_CrystalSum = CrystalSum;
		Property prop_CrystalSum = pdatas[5];
		if(prop_CrystalSum.isBase())
		{
			if(inited && !inWorld)
				onCrystalSumChanged(oldval_CrystalSum);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_CrystalSum.isOwnerOnly() || isPlayer())
					onCrystalSumChanged(oldval_CrystalSum);
			}
		}

		System.Int16 oldval_HP = HP;
		// HP uses definition id 6 here.
		Property prop_HP = pdatas[6];
		if(prop_HP.isBase())
		{
			if(inited && !inWorld)
				onHPChanged(oldval_HP);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_HP.isOwnerOnly() || isPlayer())
					onHPChanged(oldval_HP);
			}
		}

		System.Byte oldval_KZsum = KZsum;
		Property prop_KZsum = pdatas[7];
		if(prop_KZsum.isBase())
		{
			if(inited && !inWorld)
				onKZsumChanged(oldval_KZsum);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_KZsum.isOwnerOnly() || isPlayer())
					onKZsumChanged(oldval_KZsum);
			}
		}

		System.UInt64 oldval_afterTime = afterTime;
		Property prop_afterTime = pdatas[8];
		if(prop_afterTime.isBase())
		{
			if(inited && !inWorld)
				onAfterTimeChanged(oldval_afterTime);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_afterTime.isOwnerOnly() || isPlayer())
					onAfterTimeChanged(oldval_afterTime);
			}
		}

		System.UInt16 oldval_armor = armor;
		Property prop_armor = pdatas[9];
		if(prop_armor.isBase())
		{
			if(inited && !inWorld)
				onArmorChanged(oldval_armor);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_armor.isOwnerOnly() || isPlayer())
					onArmorChanged(oldval_armor);
			}
		}

		System.UInt16 oldval_att = att;
		Property prop_att = pdatas[10];
		if(prop_att.isBase())
		{
			if(inited && !inWorld)
				onAttChanged(oldval_att);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_att.isOwnerOnly() || isPlayer())
					onAttChanged(oldval_att);
			}
		}

		System.UInt16 oldval_attSum = attSum;
		Property prop_attSum = pdatas[11];
		if(prop_attSum.isBase())
		{
			if(inited && !inWorld)
				onAttSumChanged(oldval_attSum);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_attSum.isOwnerOnly() || isPlayer())
					onAttSumChanged(oldval_attSum);
			}
		}

		System.UInt32 oldval_cardID = cardID;
		Property prop_cardID = pdatas[12];
		if(prop_cardID.isBase())
		{
			if(inited && !inWorld)
				onCardIDChanged(oldval_cardID);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_cardID.isOwnerOnly() || isPlayer())
					onCardIDChanged(oldval_cardID);
			}
		}

		System.UInt16 oldval_cost = cost;
		Property prop_cost = pdatas[13];
		if(prop_cost.isBase())
		{
			if(inited && !inWorld)
				onCostChanged(oldval_cost);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_cost.isOwnerOnly() || isPlayer())
					onCostChanged(oldval_cost);
			}
		}

		UnityEngine.Vector3 oldval_direction = direction;
		// Direction falls between cost and frozen in this sequence but uses definition id 2.
		Property prop_direction = pdatas[2];
		if(prop_direction.isBase())
		{
			if(inited && !inWorld)
				onDirectionChanged(oldval_direction);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_direction.isOwnerOnly() || isPlayer())
					onDirectionChanged(oldval_direction);
			}
		}

		System.Byte oldval_frozen = frozen;
		Property prop_frozen = pdatas[14];
		if(prop_frozen.isBase())
		{
			if(inited && !inWorld)
				onFrozenChanged(oldval_frozen);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_frozen.isOwnerOnly() || isPlayer())
					onFrozenChanged(oldval_frozen);
			}
		}

		System.Byte oldval_immune = immune;
		Property prop_immune = pdatas[15];
		if(prop_immune.isBase())
		{
			if(inited && !inWorld)
				onImmuneChanged(oldval_immune);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_immune.isOwnerOnly() || isPlayer())
					onImmuneChanged(oldval_immune);
			}
		}

		System.Byte oldval_isAbled = isAbled;
		Property prop_isAbled = pdatas[16];
		if(prop_isAbled.isBase())
		{
			if(inited && !inWorld)
				onIsAbledChanged(oldval_isAbled);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isAbled.isOwnerOnly() || isPlayer())
					onIsAbledChanged(oldval_isAbled);
			}
		}

		System.Byte oldval_isDivineShield = isDivineShield;
		Property prop_isDivineShield = pdatas[17];
		if(prop_isDivineShield.isBase())
		{
			if(inited && !inWorld)
				onIsDivineShieldChanged(oldval_isDivineShield);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isDivineShield.isOwnerOnly() || isPlayer())
					onIsDivineShieldChanged(oldval_isDivineShield);
			}
		}

		System.Byte oldval_isRush = isRush;
		Property prop_isRush = pdatas[18];
		if(prop_isRush.isBase())
		{
			if(inited && !inWorld)
				onIsRushChanged(oldval_isRush);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isRush.isOwnerOnly() || isPlayer())
					onIsRushChanged(oldval_isRush);
			}
		}

		System.Byte oldval_isStealth = isStealth;
		Property prop_isStealth = pdatas[19];
		if(prop_isStealth.isBase())
		{
			if(inited && !inWorld)
				onIsStealthChanged(oldval_isStealth);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isStealth.isOwnerOnly() || isPlayer())
					onIsStealthChanged(oldval_isStealth);
			}
		}

		System.Byte oldval_isTaunt = isTaunt;
		Property prop_isTaunt = pdatas[20];
		if(prop_isTaunt.isBase())
		{
			if(inited && !inWorld)
				onIsTauntChanged(oldval_isTaunt);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isTaunt.isOwnerOnly() || isPlayer())
					onIsTauntChanged(oldval_isTaunt);
			}
		}

		System.Byte oldval_isWindfury = isWindfury;
		Property prop_isWindfury = pdatas[21];
		if(prop_isWindfury.isBase())
		{
			if(inited && !inWorld)
				onIsWindfuryChanged(oldval_isWindfury);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_isWindfury.isOwnerOnly() || isPlayer())
					onIsWindfuryChanged(oldval_isWindfury);
			}
		}

		System.Byte oldval_maxHP = maxHP;
		// maxHP uses definition id 22.
		Property prop_maxHP = pdatas[22];
		if(prop_maxHP.isBase())
		{
			if(inited && !inWorld)
				onMaxHPChanged(oldval_maxHP);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_maxHP.isOwnerOnly() || isPlayer())
					onMaxHPChanged(oldval_maxHP);
			}
		}

		System.String oldval_nameA = nameA;
		// nameA uses definition id 23, although its field is declared near the top of the class.
		Property prop_nameA = pdatas[23];
		if(prop_nameA.isBase())
		{
			if(inited && !inWorld)
				onNameAChanged(oldval_nameA);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_nameA.isOwnerOnly() || isPlayer())
					onNameAChanged(oldval_nameA);
			}
		}

		System.Byte oldval_playerID = playerID;
		Property prop_playerID = pdatas[24];
		if(prop_playerID.isBase())
		{
			if(inited && !inWorld)
				onPlayerIDChanged(oldval_playerID);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_playerID.isOwnerOnly() || isPlayer())
					onPlayerIDChanged(oldval_playerID);
			}
		}

		System.String oldval_pos = pos;
		Property prop_pos = pdatas[25];
		if(prop_pos.isBase())
		{
			if(inited && !inWorld)
				onPosChanged(oldval_pos);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_pos.isOwnerOnly() || isPlayer())
					onPosChanged(oldval_pos);
			}
		}

		UnityEngine.Vector3 oldval_position = position;
		// Position uses definition id 1.
		Property prop_position = pdatas[1];
		if(prop_position.isBase())
		{
			if(inited && !inWorld)
				onPositionChanged(oldval_position);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_position.isOwnerOnly() || isPlayer())
					onPositionChanged(oldval_position);
			}
		}

		System.Byte oldval_roleType = roleType;
		Property prop_roleType = pdatas[26];
		if(prop_roleType.isBase())
		{
			if(inited && !inWorld)
				onRoleTypeChanged(oldval_roleType);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_roleType.isOwnerOnly() || isPlayer())
					onRoleTypeChanged(oldval_roleType);
			}
		}

		System.Byte oldval_silent = silent;
		Property prop_silent = pdatas[27];
		if(prop_silent.isBase())
		{
			if(inited && !inWorld)
				onSilentChanged(oldval_silent);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_silent.isOwnerOnly() || isPlayer())
					onSilentChanged(oldval_silent);
			}
		}

		System.Byte oldval_situation = situation;
		Property prop_situation = pdatas[28];
		if(prop_situation.isBase())
		{
			if(inited && !inWorld)
				onSituationChanged(oldval_situation);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_situation.isOwnerOnly() || isPlayer())
					onSituationChanged(oldval_situation);
			}
		}

		System.SByte oldval_spellPower = spellPower;
		// spellPower uses definition id 29; its hook receives a signed value.
		Property prop_spellPower = pdatas[29];
		if(prop_spellPower.isBase())
		{
			if(inited && !inWorld)
				onSpellPowerChanged(oldval_spellPower);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_spellPower.isOwnerOnly() || isPlayer())
					onSpellPowerChanged(oldval_spellPower);
			}
		}

		System.UInt16 oldval_type = type;
		Property prop_type = pdatas[30];
		if(prop_type.isBase())
		{
			if(inited && !inWorld)
				onTypeChanged(oldval_type);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_type.isOwnerOnly() || isPlayer())
					onTypeChanged(oldval_type);
			}
		}

		System.Byte oldval_uesCardSumInRound = uesCardSumInRound;
		Property prop_uesCardSumInRound = pdatas[31];
		if(prop_uesCardSumInRound.isBase())
		{
			if(inited && !inWorld)
				onUesCardSumInRoundChanged(oldval_uesCardSumInRound);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_uesCardSumInRound.isOwnerOnly() || isPlayer())
					onUesCardSumInRoundChanged(oldval_uesCardSumInRound);
			}
		}

		System.Int16 oldval_useSum = useSum;
		// useSum is the last hook replayed, with definition id 32.
		Property prop_useSum = pdatas[32];
		if(prop_useSum.isBase())
		{
			if(inited && !inWorld)
				onUseSumChanged(oldval_useSum);
		}
		else
		{
			if(inWorld)
			{
				if(!prop_useSum.isOwnerOnly() || isPlayer())
					onUseSumChanged(oldval_useSum);
			}
		}

	}
} 
} 
