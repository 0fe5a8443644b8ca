// Stand-in for the KBEngine client plugin (Entity, EntityComponent, EntityCall, ScriptModule, Property, Method):
// the bases the generated entity code derives from; EntityCall encodes each call and hands it to the GameServer stand-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace KBEngine
{
    public abstract class Entity
    {
        public Int32 id;
        public string className;
        public Vector3 position, direction;
        public bool inited, inWorld;

        public bool isPlayer() => id == KBEngineApp.app.entity_id;

        public virtual void __init__() { }
        public virtual void onGetBase() { }
        public virtual void onGetCell() { }
        public virtual void onLoseCell() { }
        public virtual EntityCall getBaseEntityCall() => null;
        public virtual EntityCall getCellEntityCall() => null;
        public virtual void attachComponents() { }
        public virtual void detachComponents() { }
        public virtual void onRemoteMethodCall(MemoryStream stream) { }
        public virtual void onUpdatePropertys(MemoryStream stream) { }
        public virtual void callPropertysSetMethods() { }
        public virtual void onPositionChanged(Vector3 oldValue) { }
        public virtual void onDirectionChanged(Vector3 oldValue) { }
    }

    public abstract class EntityComponent
    {
        public UInt16 entityComponentPropertyID, componentType;
        public Int32 ownerID;
        public Entity owner;

        public virtual void onAttached(Entity ownerEntity) { }
        public virtual void onDetached(Entity ownerEntity) { }

        /// <summary>Reads the component as the server sends it: uint16 component module id, int32 owner id,
        /// uint16 count of property entries that follow.</summary>
        public virtual void createFromStream(MemoryStream stream)
        {
            componentType = stream.readUint16();
            ownerID = stream.readInt32();
            UInt16 count = stream.readUint16();
            if (count > 0) onUpdatePropertys(0, stream, count);
        }

        public virtual void onRemoteMethodCall(UInt16 methodUtype, MemoryStream stream) { }
        public virtual void onUpdatePropertys(UInt16 propUtype, MemoryStream stream, int maxCount) { }
        public virtual void callPropertysSetMethods() { }
    }

    public class EntityCall
    {
        public enum ENTITYCALL_TYPE { ENTITYCALL_TYPE_CELL = 0, ENTITYCALL_TYPE_BASE = 1 }

        public Int32 id;
        public string className;
        public ENTITYCALL_TYPE type;
        public Bundle bundle;

        public EntityCall(Int32 eid, string ename) { id = eid; className = ename; }

        /// <summary>Starts a call: uint8 call type, int32 entity id, uint16 component property utype, uint16 method utype;
        /// the caller then writes the arguments into bundle.</summary>
        public Bundle newCall(string methodname, UInt16 entitycomponentPropertyID)
        {
            var module = EntityDef.moduledefs[className];
            var methods = type == ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE ? module.base_methods : module.cell_methods;
            if (!methods.TryGetValue(methodname, out var method))
            {
                Dbg.ERROR_MSG("EntityCall::newCall: " + className + " has no method " + methodname);
                return null;
            }
            bundle = new Bundle();
            // Where the plugin opens the bundle with a message header picked by call type (cell
            // calls go through the baseapp) and then writes the entity id, this stub writes the
            // call type as a single byte in its place. The bytes therefore differ from what a real
            // client sends.
            bundle.writeUint8((byte)type);
            bundle.writeInt32(id);
            bundle.writeUint16(entitycomponentPropertyID);
            bundle.writeUint16(method.methodUtype);
            return bundle;
        }

        public void sendCall(Bundle inBundle)
        {
            GameServer.Receive((inBundle ?? bundle).getbuffer());
            bundle = null;
        }
    }

    public class ScriptModule
    {
        public string name;
        public Type entityScript;
        public bool usePropertyDescrAlias, useMethodDescrAlias;
        public Dictionary<string, Property> propertys = new Dictionary<string, Property>();
        public Dictionary<UInt16, Property> idpropertys = new Dictionary<UInt16, Property>();
        public Dictionary<string, Method> methods = new Dictionary<string, Method>(), base_methods = new Dictionary<string, Method>(), cell_methods = new Dictionary<string, Method>();
        public Dictionary<UInt16, Method> idmethods = new Dictionary<UInt16, Method>(), idbase_methods = new Dictionary<UInt16, Method>(), idcell_methods = new Dictionary<UInt16, Method>();

        public ScriptModule(string modulename)
        {
            name = modulename;
            entityScript = Type.GetType("KBEngine." + modulename);
        }
    }

    public class Property
    {
        public string name;
        public UInt16 properUtype;
        public UInt32 properFlags;
        public Int16 aliasID;
        public object defaultVal;

        // Flags as in KBEngine's entity defs: 32 BASE_AND_CLIENT, 64 BASE; 8 CELL_PUBLIC_AND_OWN, 16 OWN_CLIENT.
        public bool isBase() => properFlags == 32 || properFlags == 64;
        public bool isOwnerOnly() => properFlags == 8 || properFlags == 16;
    }

    public class Method
    {
        public string name;
        public UInt16 methodUtype;
        public Int16 aliasID;
        public List<DATATYPE_BASE> args;
    }
}
