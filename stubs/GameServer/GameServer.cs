// Stand-in for the KBEngine game server (loginapp + baseapp), in process: decodes and prints each call the client
// sends, logs in registered accounts and guests, and sends only the replies it is given (Reply), encoded by EntityDef.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using KBEngine;
using UnityEngine;

public static class GameServer
{
    /// <summary>A call the client sent: module (the entity or component module name), method and decoded arguments.</summary>
    public record Call(string Module, string Method, object[] Args)
    {
        public override string ToString() => Module + "." + Method + " " + JsonSerializer.Serialize(Args, Json);
    }

    // Login failure codes, as in KBEngine's server errors.
    public const UInt16 SERVER_ERR_NAME_PASSWORD = 4, SERVER_ERR_NOT_FOUND_ACCOUNT = 23;

    public static readonly List<Call> Received = new List<Call>();
    /// <summary>Connected: a client session is up. Down: the server cannot be reached (reloginBaseapp fails).</summary>
    public static bool Connected, Down;

    static readonly Dictionary<string, string> accounts = new Dictionary<string, string>();
    static readonly Dictionary<Int32, string> entityTypes = new Dictionary<Int32, string>();
    static Int32 lastEntityId;
    static readonly JsonSerializerOptions Json = new JsonSerializerOptions
    {
        IncludeFields = true,
        PropertyNameCaseInsensitive = true,
        NumberHandling = JsonNumberHandling.AllowReadingFromString,
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    /// <summary>Registers an account or sets its new password (the web backend stand-in calls this).</summary>
    public static void RegisterAccount(string name, string password) { lock (accounts) accounts[name] = password; }
    public static void SetPassword(string name, string password) => RegisterAccount(name, password);

    static void Log(string module, string method, params object[] args)
    {
        var call = new Call(module, method, args);
        Received.Add(call);
        Debug.Log("[server] <- " + call);
    }

    /// <summary>Accepts a registered account with its password or a guest ("yk" + digits), then creates the Account
    /// with its components; otherwise the client gets onLoginFailed(code).</summary>
    public static void Login(string username, string password)
    {
        Log("Loginapp", "login", username);
        string known;
        lock (accounts) accounts.TryGetValue(username, out known);
        if (!Regex.IsMatch(username, @"^yk\d+$") && (known == null || known != password))
        {
            KBEngine.Event.fireOut("onLoginFailed", known == null ? SERVER_ERR_NOT_FOUND_ACCOUNT : SERVER_ERR_NAME_PASSWORD);
            return;
        }
        Connected = true;
        Int32 eid = ++lastEntityId;
        entityTypes[eid] = "Account";
        // The Account's component properties, each as (component 0, property alias) then the component's own data.
        var module = EntityDef.moduledefs["Account"];
        var props = new MemoryStream();
        foreach (var p in module.propertys.Values.Where(p => EntityDef.moduledefs.ContainsKey(p.name)))
        {
            WriteHeader(props, module.usePropertyDescrAlias, 0, p.aliasID);
            props.writeUint16(EntityDef.idmoduledefs.First(kv => kv.Value.name == p.name).Key);
            props.writeInt32(eid);
            props.writeUint16(0);
        }
        KBEngineApp.app.onCreatedProxies((UInt64)(100000 + eid), eid, "Account", props);
    }

    public static void Relogin()
    {
        if (Connected) return;
        Log("Baseapp", "reloginBaseapp");
        if (Down)
        {
            KBEngine.Event.fireOut("onConnectionState", false);
            return;
        }
        Connected = true;
        KBEngine.Event.fireOut("onConnectionState", true);
        KBEngine.Event.fireOut("onReloginBaseappSuccessfully");
    }

    public static void Logout()
    {
        Log("Baseapp", "logout");
        Connected = false;
    }

    /// <summary>The connection drops: the client gets onDisconnected.</summary>
    public static void Disconnect()
    {
        Debug.Log("[server] disconnect");
        Connected = false;
        KBEngine.Event.fireOut("onDisconnected");
    }

    /// <summary>The server kicks the client (onKicked(code)) and closes the connection.</summary>
    public static void Kick(UInt16 code)
    {
        Debug.Log("[server] kick " + code);
        KBEngine.Event.fireOut("onKicked", code);
        Disconnect();
    }

    /// <summary>A call from EntityCall.sendCall: uint8 call type, int32 entity id, uint16 component property utype,
    /// uint16 method utype, then the arguments.</summary>
    public static void Receive(byte[] data)
    {
        var stream = new MemoryStream(data);
        bool isBase = stream.readUint8() == (byte)EntityCall.ENTITYCALL_TYPE.ENTITYCALL_TYPE_BASE;
        Int32 eid = stream.readInt32();
        UInt16 component = stream.readUint16(), utype = stream.readUint16();
        var module = EntityDef.moduledefs[entityTypes[eid]];
        if (component != 0) module = EntityDef.moduledefs[module.propertys.Values.First(p => p.properUtype == component).name];
        var method = (isBase ? module.idbase_methods : module.idcell_methods)[utype];
        var args = method.args.Select(t => t.GetType().GetMethod("createFromStreamEx").Invoke(t, new object[] { stream })).ToArray();
        if (Connected) Log(module.name, method.name, args);
        else Debug.Log("[server] not connected, lost " + module.name + "." + method.name);
    }

    /// <summary>Sends the player's Account a client method call: "Account.onData" or "Component.method" (e.g.
    /// "Land.onAllLandInfo") with a JSON array of its arguments, each encoded by the method's own DATATYPE.</summary>
    public static void Reply(string moduleDotMethod, string jsonArgsArray)
    {
        Debug.Log("[server] -> " + moduleDotMethod + " " + jsonArgsArray);
        var entity = KBEngineApp.app.player();
        var module = EntityDef.moduledefs[entity.className];
        string[] name = moduleDotMethod.Split('.');
        int component = name[0] == entity.className ? 0 : module.propertys[name[0]].aliasID;
        var method = EntityDef.moduledefs[name[0]].idmethods.Values.First(m => m.name == name[1]);
        var values = JsonDocument.Parse(jsonArgsArray).RootElement.EnumerateArray().ToArray();
        // a bind the server accepts: the phone and password the client last asked to bind log in from now on
        if (moduleDotMethod == "Account.onBindAccount" && values[0].GetString() == "成功"
            && Received.LastOrDefault(c => c.Method == "reqBindAccount") is Call bind) RegisterAccount((string)bind.Args[0], (string)bind.Args[1]);
        var bundle = new Bundle();
        WriteHeader(bundle, module.useMethodDescrAlias, component, method.aliasID);
        for (int i = 0; i < method.args.Count; i++)
        {
            var add = method.args[i].GetType().GetMethod("addToStreamEx");
            add.Invoke(method.args[i], new[] { bundle, values[i].Deserialize(add.GetParameters()[1].ParameterType, Json) });
        }
        entity.onRemoteMethodCall(bundle);
    }

    static void WriteHeader(MemoryStream s, bool alias, int component, int utype)
    {
        if (alias) { s.writeUint8((byte)component); s.writeUint8((byte)utype); }
        else { s.writeUint16((UInt16)component); s.writeUint16((UInt16)utype); }
    }
}
