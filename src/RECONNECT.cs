/*
 * Handles the RECONNECT message type, which it gets from its class name. CreateMsg returns the
 * base empty string, and ProcessRsp drops replies without the base class's notification.
 */
using UnityEngine;
using CoreFramework;
using LitJson;

/// <summary>
/// reconnect service
/// </summary>
public class RECONNECT : NetMessage {


    public RECONNECT() {
    }

    public override string CreateMsg(MESSAGE_TYPE msgType, object[] args) {
        return base.CreateMsg (msgType, args);
    }

    /// <summary>
    /// Overrides the base broadcast, so reconnect replies reach no listeners.
    /// </summary>
    public override void ProcessRsp(JsonData data) {
      
    }

}
