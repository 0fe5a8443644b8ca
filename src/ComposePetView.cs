/*
 * Shows the four pet item counts needed for a compose, asks for confirmation, plays a 3.5-second
 * animation and then sends the compose request to the server. The static isComposePet flag is true
 * while idle. play sets it to false, and the UpdateShowPetViewMsg handler, which shows the success
 * panel, sets it back to true. Show and UpdateShow both copy the counts from the four ItemModel
 * entries into petItem and recompute isCanCompose. That value drives the overlay button and the
 * grey effect, and petItem must hold at least four elements.
 */
using System.Collections;
using CoreFramework;
using KBEngine;
using UnityEngine;
using UnityEngine.UI;

public class ComposePetView : UIViewController
{
    public Button closeBtn;

    public Button composeBtn;
    public Button sucessComposeConfirmBtn;

    public ComposePetItem[] petItem;
    public GameObject composeSuccess;
    public GameObject notCanComposeBtnShow;

    public SpriteAnimation spriteAnimation;
    public Image openKaiYuan;
    bool isCanCompose;
    /// <summary>
    /// Static, so the in-progress state is shared by every instance and survives the view being
    /// hidden.
    /// </summary>
    public static bool isComposePet = true ;
    public BeltEffect beltEffect;
    protected override void OnEnable()
    {
        base.OnEnable();
        AddListener<ShowComposePetViewMsg>(Show);
        AddListener<UpdateShowPetViewMsg>(UpdateShow);

        AddButtonListener(closeBtn, () =>
          {
              // Closing is blocked while a compose is running, from the start of play until the
              // server update arrives.
              if (isComposePet==false)
              {
                  return;
              }
              for (int i = 0; i < this.petItem.Length; i++)
              {
                  petItem[i].petNum = 0;
              }
              spriteAnimation.gameObject.SetActive(false);
              Hide();
          });

        AddButtonListener(composeBtn, Compose);

        AddButtonListener(sucessComposeConfirmBtn, () =>
          {
              composeSuccess.SetActive(false);
          });
        // Overlay button shown when the set is incomplete; clicking it only toasts that a full set
        // has not been collected yet.
        AddButtonListener(
            notCanComposeBtnShow.GetComponent<Button>(),
            () => { UIViewSingleton<ToastManager>.Instance.Show("尚未集齐一套宝宝", TOAST_TYPE.landscape,false); }
            );
    }

    protected override void OnDisable()
    {
        RemoveListener<ShowComposePetViewMsg>(Show);
        RemoveListener<UpdateShowPetViewMsg>(UpdateShow);

        // The handlers were added as lambdas, so every listener on each button is removed rather
        // than one specific delegate.
        RemoveButtonAllListeners(closeBtn);

        RemoveButtonAllListeners(composeBtn);

        RemoveButtonAllListeners(sucessComposeConfirmBtn);
        RemoveButtonAllListeners(notCanComposeBtnShow.GetComponent<Button>());
    }

    public void Compose()
    {
        // Trying to compose while a compose is running only toasts that composing is already under
        // way.
        if (isComposePet)
        {
            MonoSingleton<PromptManager>.Instance.Show("确定消耗一套宝宝合成\n1个开元通宝吗？", () =>
            {
                
                StartCoroutine(play());
                


            }, () =>
            {
            });
        }
        else
        {
           UIViewSingleton<ToastManager>.Instance.Show("正在合成", TOAST_TYPE.landscape,false);
        }
    }
    IEnumerator play()
    {
        // Set before the wait so that both close and compose reject input during the animation.
        isComposePet = false;
        spriteAnimation.gameObject.SetActive(true);
        spriteAnimation.play();
        yield return new WaitForSeconds(3.5f);
        spriteAnimation.gameObject.SetActive(false);
        // Sent only after the animation ends; isComposePet stays false until UpdateShow runs.
        Account.baseCall.Pet.reqPetCompound();
    }
    public void Show(ShowComposePetViewMsg msg)
    {

        petItem[0].petNum = ItemModel.KaiModel.num;
        petItem[1].petNum = ItemModel.YuanModel.num;
        petItem[2].petNum = ItemModel.TongModel.num;
        petItem[3].petNum = ItemModel.BaoModel.num;
        // A compose needs at least one of each of the four; e.g. counts 2, 1, 0, 3 leave
        // isCanCompose false.
        if (petItem[0].petNum > 0 &&
            petItem[1].petNum > 0 &&
            petItem[2].petNum > 0 &&
            petItem[3].petNum > 0)
        {
            isCanCompose = true;
        }
        else
        {
            isCanCompose = false;
        }
        for (int i = 0; i < this.petItem.Length; i++) petItem[i].UpdateShow();
        WeatherShowCanNotComposeBtn();
        Show();
    }
    private void UpdateShow(UpdateShowPetViewMsg msg)
    {
        isComposePet = true;
        petItem[0].petNum = ItemModel.KaiModel.num;
        petItem[1].petNum = ItemModel.YuanModel.num;
        petItem[2].petNum = ItemModel.TongModel.num;
        petItem[3].petNum = ItemModel.BaoModel.num;

        composeSuccess.SetActive(true);
        beltEffect.ShowEffect();

        for (int i = 0; i < this.petItem.Length; i++)
        {
            petItem[i].UpdateShow();
        }
        if (petItem[0].petNum > 0 &&
petItem[1].petNum > 0 &&
petItem[2].petNum > 0 &&
petItem[3].petNum > 0)
        {
            isCanCompose = true;
        }
        else
        {
            isCanCompose = false;
        }
        WeatherShowCanNotComposeBtn();

    }
    void WeatherShowCanNotComposeBtn()
    {
        notCanComposeBtnShow.SetActive(!isCanCompose);
        // Greys out openKaiYuan exactly when composing is not possible.
        Utils.SetFadeEffect(!isCanCompose, openKaiYuan.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
    }
}
