/*
 * Default remote-messaging service on the common service life cycle: every hook is an overridable
 * no-op, lookups return NONE or null, and sending only logs the command name.
 */
using UnityEngine;

public class RemoteServiceInterface : ServiceBase
{
	protected bool _bFirstInit = true;

	[HideInInspector]
	public virtual string _DeviceManifacture {
		get{return "Base";}
	}
	
	public virtual bool _NeedServerVersionAutoUpdate {
		get{return false;}
	}

	public virtual void     SendMsg(MESSAGE_TYPE cmd, params object[] inputparams)
	{
		ATrace.Log("RemoteServiceInterface Send Cmd: " + cmd.ToString ());
	}
	
	/// <summary>
	/// The base version returns null for every T, so callers must handle a missing message.
	/// </summary>
	public virtual T     GetCmd<T>() where T:NetMessage
	{
		return null;
	}
	
	public virtual MESSAGE_TYPE     GetCmdByName(string s)
	{
		return MESSAGE_TYPE.NONE;
	}
	
	public virtual MESSAGE_TYPE     GetCmdByRawCmdString(string s)
	{
		return MESSAGE_TYPE.NONE;
	}
	
	protected virtual void     InitConfig()
	{
	}
	
	
	public virtual void 	SetSeriviceWorkingStatus(bool isOffline)
	{
	}
	
	public virtual void 	SetCheckingSeriviceWorkingStatus(bool isChecking)
	{
	}
	
	/// <summary>
	/// Forces the screen to portrait; subclasses may override this to pick another orientation.
	/// </summary>
	public virtual void     SetDefaultPortraitOrientation()
	{
		Screen.orientation = ScreenOrientation.Portrait;
	}

	public virtual object CreateMsg(object rawCmd, params object[] inputparams){
		return null;
	}

}
