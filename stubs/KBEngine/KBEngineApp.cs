// Stand-in for the KBEngine client plugin (KBEngineApp, KBEngineAppThread, KBEngineArgs): no socket; the
// login/logout/reloginBaseapp in-events go to the in-process GameServer stand-in, which creates the player's entity here.
using System;
using System.Collections.Generic;

namespace KBEngine
{
    public class KBEngineArgs
    {
        public string ip = "127.0.0.1";
        public int port = 20013;
        public KBEngineApp.CLIENT_TYPE clientType = KBEngineApp.CLIENT_TYPE.CLIENT_TYPE_MINI;
        public int syncPlayerMS = 100, threadUpdateHZ = 20, serverHeartbeatTick = 60;
        public bool useAliasEntityID = true, isOnInitCallPropertysSetMethods = true, isMultiThreads;
        public UInt32 TCP_SEND_BUFFER_MAX, TCP_RECV_BUFFER_MAX, UDP_SEND_BUFFER_MAX, UDP_RECV_BUFFER_MAX;
    }

    public class KBEngineApp
    {
        public enum CLIENT_TYPE { CLIENT_TYPE_UNKNOWN, CLIENT_TYPE_MOBILE, CLIENT_TYPE_WIN, CLIENT_TYPE_LINUX, CLIENT_TYPE_MAC, CLIENT_TYPE_BROWSER, CLIENT_TYPE_BOTS, CLIENT_TYPE_MINI }

        public static KBEngineApp app;
        public KBEngineArgs args;
        public string username = "", password = "";
        public UInt64 entity_uuid;
        public Int32 entity_id;
        public Dictionary<Int32, Entity> entities = new Dictionary<Int32, Entity>();

        public KBEngineApp(KBEngineArgs args)
        {
            app = this;
            this.args = args;
            EntityDef.reset();
            Event.registerIn("login", this, "login");
            Event.registerIn("logout", this, "logout");
            Event.registerIn("reloginBaseapp", this, "reloginBaseapp");
        }

        /// <summary>The in-event: Event.fireIn("login", username, password, datas).</summary>
        public void login(string username, string password, byte[] datas)
        {
            this.username = username;
            this.password = password;
            GameServer.Login(username, password);
        }

        public void logout() => GameServer.Logout();
        public void reloginBaseapp() => GameServer.Relogin();

        /// <summary>Handles the queued in-events (the stand-in has no network to pump).</summary>
        public virtual void process() => Event.processInEvents();

        /// <summary>Drops the entities and the connection, as after a logout.</summary>
        public virtual void reset()
        {
            entities.Clear();
            entity_uuid = 0;
            entity_id = 0;
            GameServer.Connected = false;
        }

        public void destroy()
        {
            reset();
            Event.deregisterIn(this);
        }

        public Entity player() => findEntity(entity_id);
        public Entity findEntity(Int32 eid) => entities.TryGetValue(eid, out var e) ? e : null;

        /// <summary>The server created the player's proxy entity: build it from its module's script class,
        /// apply the property data that came with it, then run it up as the plugin does.</summary>
        public void onCreatedProxies(UInt64 rndUUID, Int32 eid, string entityType, MemoryStream propertys)
        {
            entity_uuid = rndUUID;
            entity_id = eid;
            var entity = (Entity)Activator.CreateInstance(EntityDef.moduledefs[entityType].entityScript);
            entity.id = eid;
            entity.className = entityType;
            entities[eid] = entity;
            entity.onGetBase();
            entity.onUpdatePropertys(propertys);
            entity.__init__();
            entity.attachComponents();
            entity.inited = true;
            if (args.isOnInitCallPropertysSetMethods) entity.callPropertysSetMethods();
        }
    }

    /// <summary>The stand-in runs no thread: in-events are handled only when process() is called, which
    /// MyKBEMain.KBEUpdate does only with isMultiThreads off (KBEMain's default).</summary>
    public class KBEngineAppThread : KBEngineApp
    {
        public KBEngineAppThread(KBEngineArgs args) : base(args) { }
    }
}
