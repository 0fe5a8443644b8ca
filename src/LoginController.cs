/*
 * Connects the login screen to KBEngine. When enabled it listens for ShowLoginViewMsg and
 * registers for the login success and failure events, and it forwards both results to LoginView.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using CoreFramework;
using System;
using UnityEngine.UI;
using DG.Tweening;
using KBEngine;
using LitJson;

public class LoginController : Controller
{
    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowLoginViewMsg>((msg) => OnShowLoginViewMsg(msg));
        // KBEngine finds the handler by this method-name string on this object, so renaming
        // onLoginSuccessfully or onLoginFailed breaks the callback.
        KBEngine.Event.registerOut("onLoginSuccessfully", this, "onLoginSuccessfully");
        KBEngine.Event.registerOut("onLoginFailed", this, "onLoginFailed");
        Debuger.Log("LoginController==>Start");
    }

    private void OnShowLoginViewMsg(ShowLoginViewMsg msg)
    {
        // Clears the password field unless the player chose to remember it.
        if (!GameService.data.rememberPwd)
        {
            ViewInstance<LoginView>().passWord.text = string.Empty;
        }
    }

    public void onLoginSuccessfully(UInt64 rndUUID, Int32 eid, Account accountEntity) {
        Debuger.Log("LoginController onLoginSuccessfully");
        ViewInstance<LoginView>().onLoginSuccessfully(rndUUID, eid, accountEntity);
    }

    public void onLoginFailed(UInt16 errorCode) {
        // Hides the communication spinner before the view reports the error code.
        TMessage.Notify<HideComunicationSpinMsg>(null,true);
        ViewInstance<LoginView>().onLoginFailed(errorCode);
        Debuger.Log("onLoginFailed===>>>>执行");
    }
}
