/*
 * Defines an abstract entity component that receives item and bag calls from the server and hands
 * them to abstract handlers that a subclass implements. createFromStream builds the base and cell
 * proxies from the component's property id and owner id after the inherited read.
 * onRemoteMethodCall looks up the method in the "bags" module and decodes its arguments in
 * declared order before dispatching on methodUtype.
 */
using System;
using System.Collections.Generic;
using KBEngine;
using System.IO;

namespace KBEngine
{
public abstract class bagsBase : KBEngine.EntityComponent
{
    public EntityBaseEntityCall_bagsBase baseEntityCall = null;
	public EntityCellEntityCall_bagsBase cellEntityCall = null;
	protected bagsBase() : base()
	{
	}

	/// <summary>
	/// The inherited read runs first so that entityComponentPropertyID and ownerID are set before
	/// the proxies are built from them.
	/// </summary>
	public override void createFromStream(KBEngine.MemoryStream stream)
	{
		base.createFromStream(stream);
		baseEntityCall = new EntityBaseEntityCall_bagsBase(this.entityComponentPropertyID, this.ownerID);
		cellEntityCall = new EntityCellEntityCall_bagsBase(this.entityComponentPropertyID, this.ownerID);
	}

						public abstract void onAddItem(KBEngine.ITEM_INFO  arg1);
	public abstract void onBags(System.UInt64  arg1, System.Collections.Generic.List<KBEngine.ITEM_INFO>  arg2, System.Byte  arg3);
	public abstract void onBuyItem(System.String  arg1, KBEngine.ITEM_INFO  arg2);
	public abstract void onDelItem(KBEngine.ITEM_INFO  arg1);
	public abstract void onGivingItem(System.String  arg1, System.Int32  arg2);
	public abstract void onItemInfo(KBEngine.ITEM_INFO  arg1);
	public abstract void onReadTtem(System.UInt32  arg1);
	public abstract void onRecharge(System.String  arg1, System.Int32  arg2, System.Int32  arg3);
	public abstract void onRechargeOrder(System.String  arg1);
	public abstract void onUseItem(System.String  arg1, System.Int64  arg2);
	/// <summary>
	/// Unlike the entity version, the method id arrives already read, as a parameter. An id missing
	/// from the module throws KeyNotFoundException.
	/// </summary>
	public override void onRemoteMethodCall(ushort methodUtype, KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["bags"];
		Method m = module.idmethods[methodUtype];

		switch (m.methodUtype)
		{
			case 74:
				KBEngine.ITEM_INFO  arg4 = ((DATATYPE_ITEM_INFO)m.args[0]).createFromStreamEx(stream);
				onAddItem(arg4);
				break;
			case 72:
				System.UInt64  arg5 = stream.readUint64();
				// The arguments are read in declared order: a uint64, then an item list decoded by
				// the second argument's datatype, then one byte.
				System.Collections.Generic.List<KBEngine.ITEM_INFO>  arg6 = ((DATATYPE_AnonymousArray_72)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg7 = stream.readUint8();
				onBags(arg5, arg6, arg7);
				break;
			case 73:
				System.String  arg8 = stream.readUnicode();
				KBEngine.ITEM_INFO  arg9 = ((DATATYPE_ITEM_INFO)m.args[1]).createFromStreamEx(stream);
				onBuyItem(arg8, arg9);
				break;
			case 75:
				KBEngine.ITEM_INFO  arg10 = ((DATATYPE_ITEM_INFO)m.args[0]).createFromStreamEx(stream);
				onDelItem(arg10);
				break;
			case 79:
				System.String  arg11 = stream.readUnicode();
				System.Int32  arg12 = stream.readInt32();
				onGivingItem(arg11, arg12);
				break;
			case 80:
				KBEngine.ITEM_INFO  arg13 = ((DATATYPE_ITEM_INFO)m.args[0]).createFromStreamEx(stream);
				onItemInfo(arg13);
				break;
			case 81:
				System.UInt32  arg14 = stream.readUint32();
				onReadTtem(arg14);
				break;
			case 77:
				System.String  arg15 = stream.readUnicode();
				System.Int32  arg16 = stream.readInt32();
				System.Int32  arg17 = stream.readInt32();
				onRecharge(arg15, arg16, arg17);
				break;
			case 76:
				System.String  arg18 = stream.readUnicode();
				onRechargeOrder(arg18);
				break;
			case 78:
				System.String  arg19 = stream.readUnicode();
				System.Int64  arg20 = stream.readInt64();
				onUseItem(arg19, arg20);
				break;
			default:
				break;
		}
	}

	public override void onUpdatePropertys(ushort propUtype, KBEngine.MemoryStream stream, int maxCount)
	{
		ScriptModule module = EntityDef.moduledefs["bags"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		// maxCount limits the number of entries. A value of 2 allows two passes (the checks see 2
		// and 1, then stop at 0), 0 allows none, and a negative value never reaches zero, so only
		// the stream length limits it.
		while(stream.length() > 0 && maxCount-- != 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_propUtype = propUtype;

			// A header is read only when no property id was passed in. In that case the second
			// value read becomes the lookup key.
			if(_t_propUtype == 0)
			{
				if(module.usePropertyDescrAlias)
				{
					_t_utype = stream.readUint8();
					_t_propUtype = stream.readUint8();
				}
				else
				{
					_t_utype = stream.readUint16();
					_t_propUtype = stream.readUint16();
				}
			}

			Property prop = null;
			prop = pdatas[_t_propUtype];
		}
	}

	public override void callPropertysSetMethods()
	{
		ScriptModule module = EntityDef.moduledefs["bags"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

	}
}
} 
