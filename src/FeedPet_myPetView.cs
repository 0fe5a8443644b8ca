/*
 * Lets the player start raising item 4050 on a chosen farm slot, or go catch pets using location
 * features. Show records the slot index from the message and fills in the owned count, the growth
 * time and a price range. It also greys the farm button when none are owned. The farm button asks
 * for confirmation, checks for a free slot, sends the feeding request and hides the view. The AR
 * button is refused for guest logins; otherwise it checks Android location permissions and the
 * location service before requesting the player's pet info.
 */
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

public class FeedPet_myPetView : UIViewControllerWithCloseBtn
{
    public Text txt_time;
    public Text txt_priceValue;
    public Text txt_num;
    public Text txt_Tlite;
    public Button btn_farm;
    public Button btn_Ar;
    /// <summary>
    /// Slot index set by Show and used by btnFarmClick; Hide resets it to 0.
    /// </summary>
    public int placeIndex;

    public void Show(ShowFeedMyPetViewMsg msg)
    {
        base.Show();

        if (msg != null)
        {
            placeIndex = msg.feetIndex;
        }
        else
        {
            placeIndex = 0;
        }
        Debuger.Log("金鸡num=" + ItemModel.All.Find(model => model.itemId == 4050).num);
        int JinJinum = ItemModel.All.Find(model => model.itemId == 4050).num;
        txt_num.text = JinJinum.ToString();

        txt_time.text = string.Format("{0}小时",FeedPetModel.FeetAniTime().ToString());
        txt_Tlite.text = string.Format("提示：\r\n养育金鸡分为7个阶段，每阶段需一定的成长时间");

        ItemDesc desc = GameService.data.itemDescList.Find(x => x.ID == 9001);
        // The stored values are divided by 100, e.g. property values 150 and 300 display as 1.5～3.
        txt_priceValue.text = string.Format("{0}～{1}", desc.property[0] / 100f, desc.property[1] / 100f);

        if (JinJinum==0)
        {
            // Color takes channels from 0 to 1, so byte values are divided by 255, e.g. 197/255 ≈
            // 0.77.
            txt_num.color = new Color(255f/255,19f/255,95f/255,255f/255);
            Utils.SetFadeEffect(true, btn_farm.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
        }
        else
        {
            Utils.SetFadeEffect(false, btn_farm.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
            txt_num.color = new Color(1f, 197f / 255, 19f / 255, 255f / 255);
        }
    }

    void btnFarmClick()
    {
        // The count is read again at click time instead of reusing the value from Show.
        if (ItemModel.All.Find(model => model.itemId == 4050).num<1)
        {
            UIViewSingleton<ToastManager>.Instance.ShowFormat("当前没有动物，请及时抓捕");
            return;
        }
        MonoSingleton<PromptManager>.Instance.Show("确定开始养殖一只<color=#FF4B14>金鸡</color>吗？", () =>
        {
            // Free-slot availability is checked only after the player confirms.
            if (!FeedPetModel.isHaveFreeFarm())
            {
                UIViewSingleton<ToastManager>.Instance.ShowFormat("无法养殖，没有空闲的饲养位");
                return;
            }
            Account.baseCall.Farm.reqFeeding(
                FeedPetModel.BuyPlaceId(placeIndex), 4050u);
            Hide();
        }, () =>
        {
           
        });
        
    }

    void btnArClick()
    {
        Debuger.Log("onarclick");
        // Guests get a prompt, and the view stays open.
        if (GameService.state.loginType == LoginType.guest)
        {
            MonoSingleton<PromptManager>.Instance.Show("绑定账号之后才能去抓宠物哦!", () =>
            {
            
            }, null);
            return;
        }
   
        Hide();
   
        int androidSDKVersion = Utils.currentActivity.Call<int>("getSDKVersion");
        Debuger.Log("AndroidVersion:" + androidSDKVersion);
        // Permission and service checks run only when the reported SDK version is above 23;
        // otherwise the request goes straight out.
        if (androidSDKVersion > 23)
        {
            bool goodLoc = Utils.currentActivity.Call<bool>("checkPermission", 1);
            bool bestLoc = Utils.currentActivity.Call<bool>("checkPermission", 2);
            bool gpsServivce = Utils.currentActivity.Call<bool>("checkGPSServic");
            Debuger.LogFormat("gpsServivce:{0} goodLoc:{1} bestLoc:{2}", gpsServivce, goodLoc, bestLoc);
            // Per the log lines, 1 is the coarse location permission and 2 the fine one; missing
            // ones are requested, and the flow continues without waiting for the result.
            if (!goodLoc)
            {
                Debug.Log("进行app ACCESS_COARSE_LOCATION 授权");
                Utils.currentActivity.Call("grantPermission", 1);
            }
            if (!bestLoc)
            {
                Debug.Log("进行app ACCESS_FINE_LOCATION 授权");
                Utils.currentActivity.Call("grantPermission", 2);
            }
            // Whether the request is sent depends only on the location service check, not on the
            // permission results.
            if (!gpsServivce)
            {
                MonoSingleton<PromptManager>.Instance.Show("定位失败，点击跳转设置界面\n请开启\"定位服务\"开关", () =>
                {
                    Utils.currentActivity.Call("openSysLocaltionSetting");
                }, null);
            }
            else
            {
                // Shows a communication spinner before sending the pet info request.
                TMessage.Notify<ShowComunicationSpinMsg>(null, true);
                Account.baseCall.Pet.reqPetSelfInfo();
            }
        }
        else
        {
            TMessage.Notify<ShowComunicationSpinMsg>(null, true);
            Account.baseCall.Pet.reqPetSelfInfo();
        }
    }

    public override void Hide()
    {
        placeIndex = 0;// 恢复默认
        base.Hide();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowFeedMyPetViewMsg>(Show);
        AddButtonListener(btn_farm, btnFarmClick);
        AddButtonListener(btn_Ar, btnArClick);

    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowFeedMyPetViewMsg>(Show);
        RemoveButtonListener(btn_farm, btnFarmClick);
        RemoveButtonListener(btn_Ar, btnArClick);
    }
}
