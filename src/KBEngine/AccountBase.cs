/*
 * Client-side base of the server's "Account" entity. It holds the entity's own properties and its
 * six components, and it turns the server's byte stream into method calls and property values.
 * onRemoteMethodCall and onUpdatePropertys both read a component id and a method or property id,
 * one byte each when the module uses description aliases and two otherwise. A non-zero component
 * id sends the rest of the record to that component; a zero id is handled here.
 * callPropertysSetMethods fires the change hooks for values already held. A concrete subclass
 * supplies the abstract handlers and may override the change hooks.
 */
namespace KBEngine
{
  using UnityEngine; 
  using System;
  using System.Collections.Generic;

abstract public class AccountBase : KBEngine.Entity
{
	/// <summary>
	/// Null until onGetBase or onGetCell builds it from the entity's id and className; onLoseCell
	/// sets the cell one back to null.
	/// </summary>
	public EntityBaseEntityCall_AccountBase baseEntityCall = null;
	public EntityCellEntityCall_AccountBase cellEntityCall = null;
	/// <summary>
	/// Start as empty lists and are replaced whole by each property update, never edited in place.
	/// </summary>
	public AVATAR_INFOS_LIST Avatar_List = new AVATAR_INFOS_LIST();
	public CARD_INFOS_LIST Card_Data = new CARD_INFOS_LIST();
	/// <summary>
	/// Null only until the constructor creates them.
	/// </summary>
	public Farm Farm = null;
	public Friends Friends = null;
	public Land Land = null;
	public Pet Pet = null;
	public Task Task = null;
	public bags bags = null;

	/// <summary>
	/// Server-to-client methods. onRemoteMethodCall calls each one with its arguments decoded from
	/// the stream in declared order.
	/// </summary>
	public abstract void OnAddCardGroup(System.String  arg1);
	public abstract void OnBattleResult(System.SByte  arg1);
	public abstract void OnDelCarErr(System.Byte  arg1);
	public abstract void OnGetKz(KBEngine.CARD_GROUP  arg1);
	public abstract void OnMarcherSum(System.Int64  arg1);
	public abstract void battleResultClientDisplay(System.Int32  arg1, System.Int32  arg2);
	public abstract void gotoMain();
	public abstract void onATM(System.UInt64  arg1);
	public abstract void onATMRecharge(System.String  arg1);
	public abstract void onAccountCardData(KBEngine.CARD_INFOS_LIST  arg1);
	public abstract void onAddCardGroup(System.String  arg1);
	public abstract void onBindAccount(System.String  arg1);
	public abstract void onChangeAvatar(System.String  arg1);
	public abstract void onChangeData(System.String  arg1, KBEngine.ACCOUNT_DATA  arg2, System.Byte  arg3);
	public abstract void onChangeName(System.String  arg1, System.String  arg2);
	public abstract void onData(KBEngine.ACCOUNT_DATA  arg1, System.UInt64  arg2);
	public abstract void onDiamond(System.UInt64  arg1);
	public abstract void onEglod(System.UInt64  arg1);
	public abstract void onGetPlayerSum(System.Int64  arg1);
	public abstract void onInf(System.String  arg1);
	public abstract void onInitBattleField();
	public abstract void onJiDang(System.UInt64  arg1);
	public abstract void onJiDangRecharge(System.String  arg1);
	public abstract void onKglod(System.UInt64  arg1);
	public abstract void onMarchMsg(System.String  arg1);
	public abstract void onMoney(System.UInt64  arg1);
	public abstract void onOpeningPackResult(KBEngine.OPEN_PACK_DATA  arg1, KBEngine.OPEN_PACK_NAME_DATA  arg2);
	public abstract void onRankAward(System.Collections.Generic.List<KBEngine.RANK_AWARD>  arg1, System.Byte  arg2);
	public abstract void onRemoveAvatar(System.String  arg1);
	public abstract void onReqAvatarList(KBEngine.AVATAR_INFOS_LIST  arg1);
	public abstract void onTotalRank(System.String  arg1, System.Collections.Generic.List<KBEngine.RANK_INFO>  arg2, System.Byte  arg3);
	public abstract void onTotalself(System.String  arg1, System.UInt32  arg2, System.UInt32  arg3, System.String  arg4, System.UInt32  arg5);
	public abstract void onWeekRank(System.String  arg1, System.Collections.Generic.List<KBEngine.RANK_INFO>  arg2, System.Byte  arg3);
	public abstract void onWeekself(System.String  arg1, System.Collections.Generic.List<KBEngine.RANK_RECORD>  arg2);
	public abstract void onbuycard(System.Byte  arg1);

	/// <summary>
	/// Change hooks that do nothing by default. Each receives the value the property held before it
	/// was replaced.
	/// </summary>
	public virtual void onAvatar_ListChanged(AVATAR_INFOS_LIST oldValue){}
	public virtual void onCard_DataChanged(CARD_INFOS_LIST oldValue){}

	/// <summary>
	/// Each component gets this entity as owner and a property id. These ids (28, 11, 8, 25, 30, 5)
	/// are the same numbers the switches below match on properUtype to route a record to that
	/// component.
	/// </summary>
	public AccountBase() : base()
	{
		Farm = new Farm();
		Farm.owner = this;
		Farm.entityComponentPropertyID = 28;
		Friends = new Friends();
		Friends.owner = this;
		Friends.entityComponentPropertyID = 11;
		Land = new Land();
		Land.owner = this;
		Land.entityComponentPropertyID = 8;
		Pet = new Pet();
		Pet.owner = this;
		Pet.entityComponentPropertyID = 25;
		Task = new Task();
		Task.owner = this;
		Task.entityComponentPropertyID = 30;
		bags = new bags();
		bags.owner = this;
		bags.entityComponentPropertyID = 5;
	}

	/// <summary>
	/// Recreated on every call, so the entity call always carries the current id and className.
	/// </summary>
	public override void onGetBase()
	{
		baseEntityCall = new EntityBaseEntityCall_AccountBase(id, className);
	}

	public override void onGetCell()
	{
		cellEntityCall = new EntityCellEntityCall_AccountBase(id, className);
	}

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
	/// Attach and detach visit the components in the same order as the constructor creates them.
	/// </summary>
	public override void attachComponents()
	{
		Farm.onAttached(this);
		Friends.onAttached(this);
		Land.onAttached(this);
		Pet.onAttached(this);
		Task.onAttached(this);
		bags.onAttached(this);
	}

	public override void detachComponents()
	{
		Farm.onDetached(this);
		Friends.onDetached(this);
		Land.onDetached(this);
		Pet.onDetached(this);
		Task.onDetached(this);
		bags.onDetached(this);
	}

	public override void onRemoteMethodCall(KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["Account"];
		UInt16 methodUtype = 0;
		UInt16 componentPropertyUType = 0;

		// Both ids must be read with the same width the server wrote, or every following read in
		// the stream is misaligned.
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

		// Worked case: with aliases on, the bytes 0 and 57 give component id 0, so method 57 is
		// looked up in idmethods and the call is handled here. A first byte such as 3 instead
		// names a component property, and the method belongs to that component.
		if(componentPropertyUType == 0)
		{
			m = module.idmethods[methodUtype];
		}
		else
		{
			// The component id is a key of idpropertys. Its properUtype, not the key itself,
			// selects the component. An unmatched properUtype reads nothing further.
			Property pComponentPropertyDescription = module.idpropertys[componentPropertyUType];
			switch(pComponentPropertyDescription.properUtype)
			{
				case 28:
					Farm.onRemoteMethodCall(methodUtype, stream);
					break;
				case 11:
					Friends.onRemoteMethodCall(methodUtype, stream);
					break;
				case 8:
					Land.onRemoteMethodCall(methodUtype, stream);
					break;
				case 25:
					Pet.onRemoteMethodCall(methodUtype, stream);
					break;
				case 30:
					Task.onRemoteMethodCall(methodUtype, stream);
					break;
				case 5:
					bags.onRemoteMethodCall(methodUtype, stream);
					break;
				default:
					break;
			}
			return;
		}

		// Each case reads its arguments in the order the handler declares them. Simple values come
		// straight from the stream. Structured ones are decoded by the datatype at the same index
		// in m.args. For example, case 56 reads a string, then ACCOUNT_DATA through m.args[1],
		// then a byte.
		switch (m.methodUtype)
		{
			case 44:
				System.String  arg1 = stream.readUnicode();
				OnAddCardGroup(arg1);
				break;
			case 38:
				System.SByte  arg2 = stream.readInt8();
				OnBattleResult(arg2);
				break;
			case 42:
				System.Byte  arg3 = stream.readUint8();
				OnDelCarErr(arg3);
				break;
			case 43:
				KBEngine.CARD_GROUP  arg4 = ((DATATYPE_CARD_GROUP)m.args[0]).createFromStreamEx(stream);
				OnGetKz(arg4);
				break;
			case 40:
				System.Int64  arg5 = stream.readInt64();
				OnMarcherSum(arg5);
				break;
			case 31:
				System.Int32  arg6 = stream.readInt32();
				System.Int32  arg7 = stream.readInt32();
				battleResultClientDisplay(arg6, arg7);
				break;
			case 32:
				gotoMain();
				break;
			case 51:
				System.UInt64  arg8 = stream.readUint64();
				onATM(arg8);
				break;
			case 65:
				System.String  arg9 = stream.readUnicode();
				onATMRecharge(arg9);
				break;
			case 52:
				KBEngine.CARD_INFOS_LIST  arg10 = ((DATATYPE_CARD_INFOS_LIST)m.args[0]).createFromStreamEx(stream);
				onAccountCardData(arg10);
				break;
			case 36:
				System.String  arg11 = stream.readUnicode();
				onAddCardGroup(arg11);
				break;
			case 58:
				System.String  arg12 = stream.readUnicode();
				onBindAccount(arg12);
				break;
			case 35:
				System.String  arg13 = stream.readUnicode();
				onChangeAvatar(arg13);
				break;
			case 56:
				System.String  arg14 = stream.readUnicode();
				// Index 1 because the string before it is argument 0.
				KBEngine.ACCOUNT_DATA  arg15 = ((DATATYPE_ACCOUNT_DATA)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg16 = stream.readUint8();
				onChangeData(arg14, arg15, arg16);
				break;
			case 57:
				System.String  arg17 = stream.readUnicode();
				System.String  arg18 = stream.readUnicode();
				onChangeName(arg17, arg18);
				break;
			case 55:
				KBEngine.ACCOUNT_DATA  arg19 = ((DATATYPE_ACCOUNT_DATA)m.args[0]).createFromStreamEx(stream);
				System.UInt64  arg20 = stream.readUint64();
				onData(arg19, arg20);
				break;
			case 47:
				System.UInt64  arg21 = stream.readUint64();
				onDiamond(arg21);
				break;
			case 49:
				System.UInt64  arg22 = stream.readUint64();
				onEglod(arg22);
				break;
			case 41:
				System.Int64  arg23 = stream.readInt64();
				onGetPlayerSum(arg23);
				break;
			case 45:
				System.String  arg24 = stream.readUnicode();
				onInf(arg24);
				break;
			case 37:
				onInitBattleField();
				break;
			case 50:
				System.UInt64  arg25 = stream.readUint64();
				onJiDang(arg25);
				break;
			case 64:
				System.String  arg26 = stream.readUnicode();
				onJiDangRecharge(arg26);
				break;
			case 48:
				System.UInt64  arg27 = stream.readUint64();
				onKglod(arg27);
				break;
			case 39:
				System.String  arg28 = stream.readUnicode();
				onMarchMsg(arg28);
				break;
			case 46:
				System.UInt64  arg29 = stream.readUint64();
				onMoney(arg29);
				break;
			case 54:
				KBEngine.OPEN_PACK_DATA  arg30 = ((DATATYPE_OPEN_PACK_DATA)m.args[0]).createFromStreamEx(stream);
				KBEngine.OPEN_PACK_NAME_DATA  arg31 = ((DATATYPE_OPEN_PACK_NAME_DATA)m.args[1]).createFromStreamEx(stream);
				onOpeningPackResult(arg30, arg31);
				break;
			case 63:
				System.Collections.Generic.List<KBEngine.RANK_AWARD>  arg32 = ((DATATYPE_AnonymousArray_70)m.args[0]).createFromStreamEx(stream);
				System.Byte  arg33 = stream.readUint8();
				onRankAward(arg32, arg33);
				break;
			case 34:
				System.String  arg34 = stream.readUnicode();
				onRemoveAvatar(arg34);
				break;
			case 33:
				KBEngine.AVATAR_INFOS_LIST  arg35 = ((DATATYPE_AVATAR_INFOS_LIST)m.args[0]).createFromStreamEx(stream);
				onReqAvatarList(arg35);
				break;
			case 59:
				System.String  arg36 = stream.readUnicode();
				System.Collections.Generic.List<KBEngine.RANK_INFO>  arg37 = ((DATATYPE_AnonymousArray_67)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg38 = stream.readUint8();
				onTotalRank(arg36, arg37, arg38);
				break;
			case 61:
				System.String  arg39 = stream.readUnicode();
				System.UInt32  arg40 = stream.readUint32();
				System.UInt32  arg41 = stream.readUint32();
				System.String  arg42 = stream.readUnicode();
				System.UInt32  arg43 = stream.readUint32();
				onTotalself(arg39, arg40, arg41, arg42, arg43);
				break;
			case 60:
				System.String  arg44 = stream.readUnicode();
				System.Collections.Generic.List<KBEngine.RANK_INFO>  arg45 = ((DATATYPE_AnonymousArray_68)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg46 = stream.readUint8();
				onWeekRank(arg44, arg45, arg46);
				break;
			case 62:
				System.String  arg47 = stream.readUnicode();
				System.Collections.Generic.List<KBEngine.RANK_RECORD>  arg48 = ((DATATYPE_AnonymousArray_69)m.args[1]).createFromStreamEx(stream);
				onWeekself(arg47, arg48);
				break;
			case 53:
				System.Byte  arg49 = stream.readUint8();
				onbuycard(arg49);
				break;
			// An unknown method id reads nothing and calls no handler.
			default:
				break;
		}
	}

	public override void onUpdatePropertys(KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["Account"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		// Each loop reads one property record, continuing while bytes remain.
		while(stream.length() > 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_componentPropertyUType = 0;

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
			if(_t_componentPropertyUType == 0)
			{
				prop = pdatas[_t_utype];
			}
			else
			{
				// After the component has consumed its record, the return leaves the whole method.
				// Any records after it in the same stream are not read by this call.
				Property pComponentPropertyDescription = pdatas[_t_componentPropertyUType];
				switch(pComponentPropertyDescription.properUtype)
				{
					case 28:
						Farm.onUpdatePropertys(_t_utype, stream, -1);
						break;
					case 11:
						Friends.onUpdatePropertys(_t_utype, stream, -1);
						break;
					case 8:
						Land.onUpdatePropertys(_t_utype, stream, -1);
						break;
					case 25:
						Pet.onUpdatePropertys(_t_utype, stream, -1);
						break;
					case 30:
						Task.onUpdatePropertys(_t_utype, stream, -1);
						break;
					case 5:
						bags.onUpdatePropertys(_t_utype, stream, -1);
						break;
					default:
						break;
				}
				return;
			}

			// The matching datatype decodes the value. The stored value is replaced first, and the
			// hook runs only afterwards. A base property's hook runs only once the entity is
			// inited; any other property's hook runs only while the entity is in the world.
			switch(prop.properUtype)
			{
				case 4:
					{
					AVATAR_INFOS_LIST oldval_Avatar_List = Avatar_List;
					Avatar_List = ((DATATYPE_AVATAR_INFOS_LIST)EntityDef.id2datatypes[(UInt16)61]).createFromStreamEx(stream);
					if(prop.isBase() ? inited : inWorld)
						onAvatar_ListChanged(oldval_Avatar_List);
					break;
					}
				case 3:
					{
					CARD_INFOS_LIST oldval_Card_Data = Card_Data;
					Card_Data = ((DATATYPE_CARD_INFOS_LIST)EntityDef.id2datatypes[(UInt16)55]).createFromStreamEx(stream);
					if(prop.isBase() ? inited : inWorld)
						onCard_DataChanged(oldval_Card_Data);
					break;
					}
				// A component property carried as a whole record is decoded by the component
				// itself.
				case 28:
					Farm.createFromStream(stream);
					break;
				case 11:
					Friends.createFromStream(stream);
					break;
				case 8:
					Land.createFromStream(stream);
					break;
				case 25:
					Pet.createFromStream(stream);
					break;
				case 30:
					Task.createFromStream(stream);
					break;
				case 5:
					bags.createFromStream(stream);
					break;
				// Ids from 40000 up are the built-in position, direction and space properties.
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
					// The space id is read so the stream moves past it; the value is not kept.
					UInt32 spaceID = stream.readUint32();
					break;
					}
				default:
					break;
			};
		}
	}

	/// <summary>
	/// Components fire their own hooks first, then position, direction, Avatar_List and Card_Data
	/// fire theirs. Properties are looked up by the idpropertys keys 1, 2, 4 and 5.
	/// </summary>
	public override void callPropertysSetMethods()
	{
		ScriptModule module = EntityDef.moduledefs["Account"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		Farm.callPropertysSetMethods();
		Friends.callPropertysSetMethods();
		Land.callPropertysSetMethods();
		Pet.callPropertysSetMethods();
		Task.callPropertysSetMethods();
		bags.callPropertysSetMethods();

		// The "old" value is read just before the hook, so the hook receives the current value.
		UnityEngine.Vector3 oldval_position = position;
		Property prop_position = pdatas[1];
		// A base property fires only when the entity is inited but not yet in the world. Any other
		// property fires only in the world, and, if it is owner-only, only when this entity is the
		// player.
		if(prop_position.isBase() ? inited && !inWorld : inWorld && (!prop_position.isOwnerOnly() || isPlayer()))
			onPositionChanged(oldval_position);

		UnityEngine.Vector3 oldval_direction = direction;
		Property prop_direction = pdatas[2];
		if(prop_direction.isBase() ? inited && !inWorld : inWorld && (!prop_direction.isOwnerOnly() || isPlayer()))
			onDirectionChanged(oldval_direction);

		AVATAR_INFOS_LIST oldval_Avatar_List = Avatar_List;
		Property prop_Avatar_List = pdatas[4];
		if(prop_Avatar_List.isBase() ? inited && !inWorld : inWorld && (!prop_Avatar_List.isOwnerOnly() || isPlayer()))
			onAvatar_ListChanged(oldval_Avatar_List);

		CARD_INFOS_LIST oldval_Card_Data = Card_Data;
		Property prop_Card_Data = pdatas[5];
		if(prop_Card_Data.isBase() ? inited && !inWorld : inWorld && (!prop_Card_Data.isOwnerOnly() || isPlayer()))
			onCard_DataChanged(oldval_Card_Data);
	}
}
}
