/*
 * Keeps two-way maps between each MESSAGE_TYPE and one handler instance of the matching NetMessage
 * subclass. RegisterAllHandler finds those subclasses in the executing assembly by reflection.
 * SendMsg asks the mapped handler to build a message, and ProcessPackage passes a reply to its
 * handler. Deinit and OnDestroy clear both maps, so handlers must be registered again after a
 * Deinit.
 */
using UnityEngine;
using System.Collections;
using System;
using CoreFramework;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

public class NetService : RemoteServiceInterface {

    private int iSendLen;

    /// <summary>
    /// command to message dictionary
    /// </summary>
    public Dictionary<MESSAGE_TYPE, NetMessage> Cmd2DefDic = new Dictionary<MESSAGE_TYPE, NetMessage>();


    /// <summary>
    /// The reverse of Cmd2DefDic, keyed by handler instance.
    /// </summary>
    public Dictionary<NetMessage, MESSAGE_TYPE> Def2CmdDic = new Dictionary<NetMessage, MESSAGE_TYPE>();

    /// <summary>
    /// Collects every subclass at any depth, then registers only the types whose MESSAGE_TYPE is
    /// not mapped yet. Each name is parsed with GetMessageTypeByName, so a subclass whose name
    /// matches no enum value makes this throw.
    /// </summary>
    protected virtual void RegisterAllHandler() {
        List<Type> coreTypeList = new List<Type>();
        System.Reflection.Assembly execAssembly = System.Reflection.Assembly.GetExecutingAssembly();
        Type[] types = execAssembly.GetTypes();
        foreach (Type type in types) {
            if (IsSubClassOf(type, typeof(NetMessage))) {
                // Skips the open generic type NetworkCommand<T>, which cannot be instantiated
                // without a type argument.
                if (type.ToString() == "NetworkCommand`1[T]")
                    continue;

                coreTypeList.Add(type);
            }
        }

        int count = 0;
        foreach (Type type in coreTypeList) {

            MESSAGE_TYPE cmd = NetMessage.GetMessageTypeByName(type.ToString());
            if (!Cmd2DefDic.ContainsKey(cmd))
                RegisterHandler(type);
        }
    }

    /// <summary>
    /// Walks only the base chain, so a type is not a subclass of itself, and NetMessage itself
    /// never matches.
    /// </summary>
    protected bool IsSubClassOf(Type type, Type baseType) {
        for (Type t = type.BaseType; t != null; t = t.BaseType) {
            if (t.Equals(baseType)) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Creates the handler with its parameterless constructor. If two types map to the same
    /// MESSAGE_TYPE, the first one registered is kept.
    /// </summary>
    protected void RegisterHandler(Type cmdType) {
        MESSAGE_TYPE cmd = NetMessage.GetMessageTypeByName(cmdType.ToString());
        NetMessage def = (NetMessage)System.Activator.CreateInstance(cmdType);

        if (!Cmd2DefDic.ContainsKey(cmd))
            Cmd2DefDic.Add(cmd, def);
        if (!Def2CmdDic.ContainsKey(def))
            Def2CmdDic.Add(def, cmd);
    }

    public override void Init() {
        base.Init();
        InitConfig();
        MonoSingleton<MonoHelper>.Instance.StartCoroutine(SendInitComplete());
    }

    public override void Deinit() {

        Cmd2DefDic.Clear();
        Def2CmdDic.Clear();
        base.Deinit();
    }

    /// <summary>
    /// send command with args
    /// </summary>
    /// <param name="msgType">command</param>
    /// <param name="args">optional para</param>
    public override void SendMsg(MESSAGE_TYPE msgType, object[] args) {
        // An unmapped type is ignored. The built string is only logged here.
        if (Cmd2DefDic.ContainsKey(msgType)) {
            NetMessage thisTarget = Cmd2DefDic[msgType];
            string str = thisTarget.CreateMsg(msgType, args);
            Debuger.LogFormat("--> {0}", str);
        }

    }

    /// <summary>
    /// process the package of message
    /// find the message and invoke ProcessRsp
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="data"></param>
    protected void ProcessPackage(MESSAGE_TYPE cmd, JsonData data) {
        // The indexer throws for a type that has no registered handler.
        NetMessage target = Cmd2DefDic[cmd];
        target.ProcessRsp(data);
    }

    private IEnumerator SendInitComplete() {
        yield return 0;
        yield return 0;
        yield return 0;
    }

    /// <summary>
    /// Looks up the handler by T's class name and casts it to T. It logs and returns null when
    /// nothing is registered for that name.
    /// </summary>
    public override T GetCmd<T>() {
        MESSAGE_TYPE msg_type = NetMessage.GetMessageTypeByName(typeof(T).ToString());
        if (Cmd2DefDic.ContainsKey(msg_type))
        {
            object cmd = Cmd2DefDic[msg_type];
            return (T)cmd;
        }
        Debuger.LogFormat("GetCMD not match：{0}", msg_type);
        return (T)(object)null;
    }

    /// <summary>
    /// Case-insensitive, so "heartbeat" matches HEARTBEAT. Enum.Parse also accepts numeric text,
    /// such as "3". Any parse failure gives MESSAGE_TYPE.NONE.
    /// </summary>
    public override MESSAGE_TYPE GetCmdByName(string s) {
        try {
            MESSAGE_TYPE cmd_type = (MESSAGE_TYPE)Enum.Parse(typeof(MESSAGE_TYPE), s, true);
            return cmd_type;
            
        } catch (Exception ) {
            ATrace.Log("RemoteDeviceService GetCmdByRawCmdString Parse Error");
        }

        return MESSAGE_TYPE.NONE;
    }

    void OnDestroy() {
        Cmd2DefDic.Clear();
        Def2CmdDic.Clear();
    }

}
