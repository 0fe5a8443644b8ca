/*
 * Client side of the Hall entity. onGetBase and onGetCell create the entity calls when the server
 * reports those parts, and onLoseCell drops the cell one. onUpdatePropertys reads a header for
 * each property entry and applies position and direction, firing change callbacks only when the
 * entity is ready for them. callPropertysSetMethods fires those callbacks with the current values.
 */
namespace KBEngine
{
  using System; 
  using System.Collections.Generic;
  using System.IO;
  using UnityEngine; 

  public abstract class  HallBase : KBEngine.Entity
  {
    public KBEngine.EntityBaseEntityCall_HallBase baseEntityCall = null;
    public KBEngine.EntityCellEntityCall_HallBase cellEntityCall = null;
    public HallBase()
    {
    }

    public override void onGetBase()
    {
      baseEntityCall = new KBEngine.EntityBaseEntityCall_HallBase(id, className);
    }

    public override void onGetCell()
    {
      cellEntityCall = new KBEngine.EntityCellEntityCall_HallBase(id, className);
    }

    public override void onLoseCell()
    {
      // After the cell is lost, getCellEntityCall returns null until onGetCell runs again.
      cellEntityCall = null;
    }

    public override EntityCall getBaseEntityCall()
    {
      return baseEntityCall;
    }

    public override EntityCall getCellEntityCall()
    {
      return cellEntityCall;
    }

    public override void attachComponents()
    {
    }

    public override void detachComponents()
    {
    }

    public override void onRemoteMethodCall(MemoryStream stream)
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Hall"];
      UInt16 methodUtype = 0;
      UInt16 componentPropertyUType = 0;

      // Aliases shrink each id in the header to one byte. Without them both ids are uint16.
      if(module.useMethodDescrAlias)
      {
          componentPropertyUType = (UInt16)stream.readUint8();
          methodUtype = (UInt16)stream.readUint8();
      }
      else
      {
          componentPropertyUType = stream.readUint16();
          methodUtype = stream.readUint16();
      }
      
      Method m = null;
      // A component id of 0 means the call targets the Hall itself. Any other value names a
      // component property, and the method returns without dispatching the call.
      if(componentPropertyUType == 0)
      {
          m = module.idmethods[methodUtype];
      }
      else
      {
          Property prop = module.idpropertys[(UInt16)componentPropertyUType];
          
          return;
      }

      // The switch has no cases, so every Hall method id falls to default and nothing is
      // dispatched.
      switch(m.methodUtype)
      {
        default:
          break;
      }
    }

    public override void onUpdatePropertys(MemoryStream stream)
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Hall"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

      // Each pass reads one header, a component id and then a property id, followed by that
      // property's value.
      while(stream.length() > 0)
      {
        UInt16 _t_ = 0;
        UInt16 _t__ = 0;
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
        
        Property prop = null;
        if(_t_ == 0)
        {
          prop = pdatas[_t__];
        }
        else
        {
          // A nonzero component id ends the whole update. Any entries still in the stream are left
          // unread.
          Property sd = pdatas[(UInt16)_t_];
          
          
          return;
        }

          switch(prop.properUtype)
        {
          case 40001:
            Vector3 old_direction = direction;
            direction = stream.readVector3();
            // A base property notifies only once inited is set. A cell property notifies only
            // while inWorld, and the handler receives the previous value.
            if(prop.isBase())
            {
              if(inited)
                onDirectionChanged(old_direction);
            }
            else
            {
              if(inWorld)
                onDirectionChanged(old_direction);
            }

            break;
          case 40000:
            Vector3 old_position = position;
            position = stream.readVector3();
            if(prop.isBase())
            {
              if(inited)
                onPositionChanged(old_position);
            }
            else
            {
              if(inWorld)
                onPositionChanged(old_position);
            }

            break;
          case 40002:
              // Property 40002 carries a uint32 that is read only to move the stream past it, so
              // the entries after it stay aligned.
              stream.readUint32();	// throwaway
            break;
          default:
            break;
        }
      }
    }

    public override void callPropertysSetMethods()
    {
      KBEngine.ScriptModule module = KBEngine.EntityDef.moduledefs["Hall"];
      Dictionary<UInt16, KBEngine.Property> pdatas = module.idpropertys;

      Vector3 v2 = direction;
      // The keys 2 and 1 index the direction and position entries in the property table.
      Property prop_direction = pdatas[2];
      if(prop_direction.isBase())
      {
        // A base property fires here only when inited is set and the entity is not yet in the
        // world.
        if(inited && !inWorld)
          onDirectionChanged(v2);
      }
      else
      {
        if(inWorld)
        {
          // An owner-only cell property is not announced for an entity that is not the player.
          // Every other cell property gets the callback.
          if(prop_direction.isOwnerOnly() && !isPlayer())
          {
          }
          else
            onDirectionChanged(v2);
        }
      }

      // As with direction, the current value is passed as the argument to the callback.
      Vector3 v1 = position;
      Property prop_position = pdatas[1];
      if(prop_position.isBase())
      {
        if(inited && !inWorld)
          onPositionChanged(v1);
      }
      else
      {
        if(inWorld)
        {
          if(prop_position.isOwnerOnly() && !isPlayer())
          {
          }
          else
            onPositionChanged(v1);
        }
      }

    }
  }
}
