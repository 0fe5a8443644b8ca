/*
 * Pairs a server timestamp with the text that one message row displays.
 */
using System;

[Serializable]
public class ActiveMsgRowInfo {
    public int serverTimeStamp;
    public string payload;
    public ActiveMsgRowInfo(int timeStamp, string payload) {
        this.serverTimeStamp = timeStamp;
        this.payload = payload;
    }
}
