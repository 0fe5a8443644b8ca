/*
 * Client-side handler for an entity's "Land" component. It decodes each server call to the
 * component and passes it, with typed arguments, to an abstract callback that a subclass
 * implements. createFromStream first lets the base read the component, then builds the base and
 * cell entity calls from the component property id and the owner id. onRemoteMethodCall and
 * onUpdatePropertys both look up their descriptors in the "Land" module of EntityDef.
 */
using System;
using System.Collections.Generic;

namespace KBEngine
{
public abstract class LandBase : KBEngine.EntityComponent
{
	/// <summary>
	/// Both stay null until createFromStream runs.
	/// </summary>
	public EntityBaseEntityCall_LandBase baseEntityCall = null;
	public EntityCellEntityCall_LandBase cellEntityCall = null;
	protected LandBase() : base()
	{
	}

	public override void createFromStream(KBEngine.MemoryStream stream)
	{
		base.createFromStream(stream);
		baseEntityCall = new EntityBaseEntityCall_LandBase(this.entityComponentPropertyID, this.ownerID);
		cellEntityCall = new EntityCellEntityCall_LandBase(this.entityComponentPropertyID, this.ownerID);
	}

	public abstract void onAllLandInfo(System.UInt64  arg1, KBEngine.LAND_LIST  arg2, System.Byte  arg3);
	public abstract void onBuyLand(System.String  arg1);
	public abstract void onFriendBuyLand(System.UInt64  arg1);
	public abstract void onGJInfo(System.UInt64  arg1, KBEngine.GJ_INFO  arg2, System.Byte  arg3);
	public abstract void onGiveLand(System.String  arg1);
	public abstract void onLandInfo(System.String  arg1, KBEngine.LAND_INFO  arg2);
	public abstract void onPlant(System.String  arg1);
	public abstract void onServerTime(System.UInt64  arg1);
	public abstract void onfertilization(System.String  arg1);

	public override void onRemoteMethodCall(ushort methodUtype, KBEngine.MemoryStream stream)
	{
		ScriptModule module = EntityDef.moduledefs["Land"];
		Method m = module.idmethods[methodUtype];

		// In C# all switch sections share one declaration space, so each case gives its locals a
		// new number (arg4, arg5, …) instead of reusing arg1. An id with no case reads nothing
		// from the stream.
		switch (m.methodUtype)
		{
			case 91:
				System.UInt64  arg1 = stream.readUint64();
				// A composite argument is decoded by the type descriptor at its own position in
				// m.args. The list is the second argument, so the code uses m.args[1].
				KBEngine.LAND_LIST  arg2 = ((DATATYPE_LAND_LIST)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg3 = stream.readUint8();
				onAllLandInfo(arg1, arg2, arg3);
				break;
			case 94:
				System.String  arg4 = stream.readUnicode();
				onBuyLand(arg4);
				break;
			case 95:
				System.UInt64  arg5 = stream.readUint64();
				onFriendBuyLand(arg5);
				break;
			case 93:
				System.UInt64  arg6 = stream.readUint64();
				KBEngine.GJ_INFO  arg7 = ((DATATYPE_GJ_INFO)m.args[1]).createFromStreamEx(stream);
				System.Byte  arg8 = stream.readUint8();
				onGJInfo(arg6, arg7, arg8);
				break;
			case 96:
				System.String  arg9 = stream.readUnicode();
				onGiveLand(arg9);
				break;
			case 92:
				System.String  arg10 = stream.readUnicode();
				KBEngine.LAND_INFO  arg11 = ((DATATYPE_LAND_INFO)m.args[1]).createFromStreamEx(stream);
				onLandInfo(arg10, arg11);
				break;
			case 97:
				System.String  arg12 = stream.readUnicode();
				onPlant(arg12);
				break;
			case 90:
				System.UInt64  arg13 = stream.readUint64();
				onServerTime(arg13);
				break;
			case 98:
				System.String  arg14 = stream.readUnicode();
				onfertilization(arg14);
				break;
			default:
				break;
		}
	}

	public override void onUpdatePropertys(ushort propUtype, KBEngine.MemoryStream stream, int maxCount)
	{
		ScriptModule module = EntityDef.moduledefs["Land"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

		// maxCount-- tests the value before it decrements it. A maxCount of 2 therefore allows two
		// passes, and a negative one never reaches 0, so only the empty stream ends the loop.
		while(stream.length() > 0 && maxCount-- != 0)
		{
			UInt16 _t_utype = 0;
			UInt16 _t_propUtype = propUtype;

			// A non-zero propUtype names the property for the whole call. Only a zero one makes
			// each pass read a component type and a property id: 8-bit each when the module uses
			// aliases, 16-bit otherwise.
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
		ScriptModule module = EntityDef.moduledefs["Land"];
		Dictionary<ushort, Property> pdatas = module.idpropertys;

	}
}
}
