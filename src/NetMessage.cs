/*
 * The base for network message handlers. Each subclass's MESSAGE_TYPE comes from its class name:
 * the part after the last dot, with "_CMD" removed, parsed case-insensitively. NetService
 * registers one instance per subclass and calls CreateMsg to send and ProcessRsp on replies.
 */
using UnityEngine;
using CoreFramework;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using LitJson;
/// <summary>
/// net message base class
/// have static generic helper function
/// </summary>
public class NetMessage : TMessage {

    public NetMessage() {
    }


    public virtual string CreateMsg(MESSAGE_TYPE msgType, params object[] args) {

        return string.Empty;
    }

    /// <summary>
    /// By default it broadcasts this handler through TMessage, so listeners for NetMessage hear
    /// every reply that a subclass does not override.
    /// </summary>
    public virtual void ProcessRsp(JsonData data) {
        Notify<NetMessage>(this);
    }


    /// <summary>
    /// Builds {wrapperName: {"Mark": "&lt;mark&gt;", "Data": data}}. For example, ("Cmd", 3) gives
    /// {"Cmd": {"Mark": "3", "Data": ...}}, and a null data becomes an empty JsonData.
    /// </summary>
    protected static JsonData GenJDWrapper(string wrapperName, int mark, JsonData data = null) {
        var jd_cmd = new JsonData();
        var jd_mark = new JsonData();
        jd_mark["Mark"] = mark.ToString();
        jd_mark["Data"] = data == null ? new JsonData() : data;
        jd_cmd[wrapperName] = jd_mark;

        return jd_cmd;
    }

    /// <summary>
    /// "Net.LOGIN_CMD" gives "LOGIN". Every "_CMD" in the name is removed, not just a trailing one.
    /// </summary>
    public static string GetName(string s) {
        string tmp = s;
        int idx = tmp.LastIndexOf('.') + 1;
        tmp = tmp.Substring(idx, tmp.Length - idx);
        tmp = tmp.Replace("_CMD", string.Empty);
        return tmp;
    }

    public virtual string GetName() {
        Type type = this.GetType();
        string typename = type.ToString();

        return GetName(typename);
    }

    public virtual MESSAGE_TYPE GetMessageType() {
        MESSAGE_TYPE msgType = GetMessageTypeByName(GetName());
        return msgType;
    }

    /// <summary>
    /// Enum.Parse throws when no MESSAGE_TYPE matches the name, so every subclass name must match
    /// one.
    /// </summary>
    public static MESSAGE_TYPE GetMessageTypeByName(string typename) {
        string tmp = GetName(typename);
        return (MESSAGE_TYPE)Enum.Parse(typeof(MESSAGE_TYPE), tmp, true);
    }
}
