/*
 * Configures and drives the KBEngine client. Awake publishes the static instance, Start only
 * installs events, initKBEngine creates the game app once from inspector settings, and KBEUpdate
 * pumps it on each call.
 */
using UnityEngine;
using KBEngine;
using System;
using System.Diagnostics;

using Debug = UnityEngine.Debug;
using Debugger = Debuger;

public class MyKBEMain : KBEMain
{
	public static MyKBEMain Instance;
	[HideInInspector]
	public bool usePublicIp=false;
	public string publicIp="203.0.113.10";
	public string testIp="192.168.1.200";
    protected override  void  Awake ()
	{
		base.Awake ();
        Debuger.Log("new kbeMain");
		Instance = this;

	}

	protected override  void  Start ()
	{
		MonoBehaviour.print ("clientapp::start()");
		installEvents();
	}

    public override void initKBEngine()
	{
         Debuger.Log(" initKBEngine ()");

        // The spinner notice is sent on every call, even when the app already exists and the
        // method returns early.
        CoreFramework.TMessage.Notify<ShowComunicationSpinMsg>(null,true);

        if(gameapp != null)
		return;

		KBEngine.Dbg.debugLevel = debugLevel;
		KBEngine.KBEngineArgs args = new KBEngine.KBEngineArgs();
        // With usePublicIp set, the address comes from AppConst.gameServerUrl; otherwise testIp is
        // used.
        if (usePublicIp)
        {
            args.ip = LuaFramework.AppConst.gameServerUrl;
        }
        else
        {
            args.ip = testIp;
        }
        Debuger.LogFormat("usePublicIp:{0} ip:{1}",usePublicIp, args.ip);
        args.port = port;
		args.clientType = clientType;
		args.syncPlayerMS = syncPlayerMS;
		args.threadUpdateHZ = threadUpdateHZ;
		args.serverHeartbeatTick = serverHeartbeatTick;
		args.useAliasEntityID = useAliasEntityID;
		args.isOnInitCallPropertysSetMethods = isOnInitCallPropertysSetMethods;
		args.TCP_SEND_BUFFER_MAX = (UInt32)TCP_SEND_BUFFER_MAX;
		args.TCP_RECV_BUFFER_MAX = (UInt32)TCP_RECV_BUFFER_MAX;
		args.UDP_SEND_BUFFER_MAX = (UInt32)UDP_SEND_BUFFER_MAX;
		args.UDP_RECV_BUFFER_MAX = (UInt32)UDP_RECV_BUFFER_MAX;
		args.isMultiThreads = isMultiThreads;

        // In multi-thread mode the threaded app class is used; otherwise KBEUpdate must call
        // process on the app.
        if (isMultiThreads)
			gameapp = new KBEngine.KBEngineAppThread(args);
		else
			gameapp = new KBEngine.KBEngineApp(args);

	}

	public override void KBEUpdate()
	{
        // Only the single-threaded app is pumped here. Outgoing events are processed in both
        // modes, on whatever thread calls KBEUpdate.
        if (!isMultiThreads)
        {
            if (gameapp != null)
                gameapp.process();
        }
		



        KBEngine.Event.processOutEvents();
    }
}
