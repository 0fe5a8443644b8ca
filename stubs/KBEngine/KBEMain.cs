// Stand-in for the KBEngine client plugin (KBEMain): the MonoBehaviour that holds the client settings,
// makes the app and pumps it from FixedUpdate (KBEUpdate), which also delivers the out-events on the main thread.
using UnityEngine;
using KBEngine;

public class KBEMain : MonoBehaviour
{
    public KBEngineApp gameapp = null;
    public DEBUGLEVEL debugLevel = DEBUGLEVEL.DEBUG;
    public int port = 20013;
    public KBEngineApp.CLIENT_TYPE clientType = KBEngineApp.CLIENT_TYPE.CLIENT_TYPE_MINI;
    public int syncPlayerMS = 100, threadUpdateHZ = 20, serverHeartbeatTick = 60;
    public bool useAliasEntityID = true, isOnInitCallPropertysSetMethods = true, isMultiThreads = false;
    public int TCP_SEND_BUFFER_MAX = 1460, TCP_RECV_BUFFER_MAX = 1460, UDP_SEND_BUFFER_MAX = 128, UDP_RECV_BUFFER_MAX = 128;

    protected virtual void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    protected virtual void Start()
    {
        installEvents();
        initKBEngine();
    }

    public virtual void installEvents() { }

    public virtual void initKBEngine()
    {
        Dbg.debugLevel = debugLevel;
        gameapp = new KBEngineApp(new KBEngineArgs { port = port, isOnInitCallPropertysSetMethods = isOnInitCallPropertysSetMethods });
    }

    void FixedUpdate()
    {
        KBEUpdate();
    }

    public virtual void KBEUpdate()
    {
        if (gameapp != null) gameapp.process();
        KBEngine.Event.processOutEvents();
    }

    void OnDestroy()
    {
        if (gameapp != null) gameapp.destroy();
    }
}
