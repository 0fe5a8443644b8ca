/*
 * Gives the Farm component its client side. createFromStream lets the base class read the
 * component first, then builds the base and cell entity calls from the component's property id and
 * owner id. onRemoteMethodCall maps a method id to a Farm method, reads that method's arguments
 * from the stream in declared order and passes them to an abstract handler that a subclass
 * supplies. onUpdatePropertys only walks property headers. callPropertysSetMethods fetches the
 * property table and notifies nothing.
 */
namespace KBEngine
{
  using System; 
  using System.Collections.Generic;
  using System.IO;
  using UnityEngine; 

  public abstract class  FarmBase : KBEngine.EntityComponent
  {
    public KBEngine.EntityBaseEntityCall_FarmBase baseEntityCall = null;
    public KBEngine.EntityCellEntityCall_FarmBase cellEntityCall = null;

    public abstract void onAllFarmInfo(UInt64 arg1, System.Collections.Generic.List<FARM_INFO> arg2, byte arg3); 
    public abstract void onBuyFarm(string arg1); 
    public abstract void onEatfodder(string arg1); 
    public abstract void onFarmInfo(string arg1, FARM_INFO arg2); 
    public abstract void onFeeding(string arg1); 
    public abstract void onGetAward(string arg1); 
    public abstract void onStroke(string arg1); 

    protected FarmBase()
    {
    }

    public override void createFromStream(MemoryStream stream)
    {
      // Runs before the entity calls are built, so they are given entityComponentPropertyID and
      // ownerID as they stand after the base read.
      base.createFromStream(stream);

      baseEntityCall = new KBEngine.EntityBaseEntityCall_FarmBase(entityComponentPropertyID, ownerID);
      cellEntityCall = new KBEngine.EntityCellEntityCall_FarmBase(entityComponentPropertyID, ownerID);

    }

    public override void onRemoteMethodCall(UInt16 methodUtype, MemoryStream stream)
    {
      // An id missing from idmethods makes the Dictionary indexer throw KeyNotFoundException, so
      // the method table must match what the server sends.
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Farm"];
      Method m = module.idmethods[methodUtype];

      switch(m.methodUtype)
      {
        case 161:	
			{
				UInt64 arg1 = stream.readUint64();
				// The list is decoded by the DATATYPE object held at this parameter's index in
				// m.args. Each read advances the stream, so the uint8 after it is only correct if
				// the list decoder consumes exactly its own bytes.
				System.Collections.Generic.List<FARM_INFO> arg2 = ((DATATYPE_AnonymousArray_96)m.args[1]).createFromStreamEx(stream);
				byte arg3 = stream.readUint8();
				onAllFarmInfo(arg1, arg2, arg3);
				break;
			}
        case 163:	
			{
				string arg1 = stream.readUnicode();
				onBuyFarm(arg1);
				break;
			}
        case 165:	
			{
				string arg1 = stream.readUnicode();
				onEatfodder(arg1);
				break;
			}
        case 162:	
			{
				string arg1 = stream.readUnicode();
				FARM_INFO arg2 = ((DATATYPE_FARM_INFO)m.args[1]).createFromStreamEx(stream);
				onFarmInfo(arg1, arg2);
				break;
			}
        case 164:	
			{
				string arg1 = stream.readUnicode();
				onFeeding(arg1);
				break;
			}
        case 167:	
			{
				string arg1 = stream.readUnicode();
				onGetAward(arg1);
				break;
			}
        case 166:	
			{
				string arg1 = stream.readUnicode();
				onStroke(arg1);
				break;
			}
        default:
          break;
      }
    }

    public override void onUpdatePropertys(UInt16 propUtype, MemoryStream stream, int maxCount)
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Farm"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

      // maxCount counts down once per entry. A value of 1 handles one entry and 0 handles none. A
      // negative value never reaches 0, so the loop then runs until the stream is empty.
      while(stream.length() > 0 && maxCount-- != 0)
      {
        UInt16 _t_ = 0;
        UInt16 _t__ = propUtype;
        // A propUtype of 0 means each entry carries its own header. With aliases that is a pair of
        // uint8 (2 bytes), otherwise a pair of uint16 (4 bytes).
        if(_t__ == 0)
        {
          if(module.usePropertyDescrAlias)
          {
            _t_ = (UInt16)stream.readUint8();
            _t__ = (UInt16)stream.readUint8();
          }
          else
          {
            _t_ = stream.readUint16();
            _t__ = stream.readUint16();
          }
        }
        
        Property prop = null;
        switch(_t__)
        {
          default:
            prop = pdatas[_t__];
            continue;
        }
      }
    }

    public override void callPropertysSetMethods()
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Farm"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

    }
  }
}
