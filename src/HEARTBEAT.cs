/*
 * Handles the HEARTBEAT message type, which it gets from its class name. CreateMsg returns the
 * base result, an empty string, and ProcessRsp overrides the base, so replies are dropped without
 * any notification.
 */
using UnityEngine;
using CoreFramework;
using LitJson;
/// <summary>
/// deviceserver hearbeat
/// </summary>
public class HEARTBEAT : NetMessage {


    public HEARTBEAT() {  
    }

    public override string CreateMsg(MESSAGE_TYPE msgType, object[] args) {
        return base.CreateMsg ( msgType,  args);
    }

    /// <summary>
    /// Overrides the base broadcast, so heartbeat replies reach no listeners.
    /// </summary>
    public override void ProcessRsp(JsonData data) {
       
    }
}
