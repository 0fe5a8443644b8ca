/*
 * Drives the AR capture HUD as a state machine over AR_STATE. The Refresh coroutine polls every
 * 0.1s while the AR camera runs; pet visibility and CheckCapture move the state between searching,
 * scanning and capturing. Each assignment to arState goes through its setter into RefreshState,
 * which shows the arrows or the scan ring, stops the pet, starts the progress coroutine or times
 * the capture. Capture succeeds once the elapsed time passes CAPTURE_SUCCESS_DRUATION, which sends
 * a catch request. The prop button pauses the timer, then either resumes in phoenixCapturing or
 * offers a purchase whose response returns the state to none.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using KBEngine;
using UnityEngine.Assertions;
using CoreFramework;

public class AR_UI_View : UIViewController {
    public ARView arView;
    public Slider captureProgressBar;
    public Text progressText;
    public Text propCountText;
    public Text arrowTipTxt;
    public Image scanCircle;
    public Image scanLine;
    public GameObject usePropDesc;
    public GameObject usePropEffect;
    public GameObject arrowRoot;
    public GameObject scanRoot;
    public GameObject usePropTipAniGo;

    public Button usePropBtn;
    public RectTransform leftArrow;
    public RectTransform rightArrow;
    public SpriteAnimation propSpriteAnim_Bottom;
    public SpriteAnimation propSpriteAnim_Top;

    public Coroutine refreshCoroutine;
    private float captureTotalTime = 0;
    /// <summary>
    /// Capture needs 5 seconds for pets where GameTool.IsKYTB is true and 3.5 seconds for the rest.
    /// The value is read on every use, so it follows the current pet.
    /// </summary>
    private float CAPTURE_SUCCESS_DRUATION => GameTool.IsKYTB(arView.petModel.petType) ? 5.0f : 3.5f;

    private float captureCheckTotalTime;
    private bool needCapture;
    private Tweener petCaptTweener;
    public ARSpotInfo spot => arView.spot;
    private GameObject pet => arView.pet;
    private PetModel petModel => arView.petModel;

    private Transform petTrans => pet.transform;

    private Renderer petRenderer => pet.GetComponentInChildren<SkinnedMeshRenderer>();
    private Camera perspectiveCam => arView.perspectiveCam;

    private Animation petAnimation => pet.GetComponent<Animation>();

    private AR_STATE oldState;
    private AR_STATE _arState;

    public AR_STATE arState
    {
        get => _arState;
        // Every assignment, even of the same value, records the previous state, mirrors it to the
        // static copy and runs RefreshState. The polling loop relies on this to re-time capturing
        // on each tick.
        set
        {
            oldState = this._arState;
            this._arState = value;
            aR_STATE_static = value;
            this.RefreshState(this._arState);
        }
    }
    public static AR_STATE aR_STATE_static;
    
    private bool hasUseProp;
    private string usePropErrorStr;
    /// <summary>
    /// The getter fills usePropErrorStr before returning, and OnUsePropBtnClick shows that text as
    /// a toast when the getter returns false.
    /// </summary>
    private bool canUseProp
    {
        get
        {
            usePropErrorStr = "道具尚未上架";
            return false;
        }
    }
    
    // ui refresh. refresh per 0.1f
    public IEnumerator Refresh()
    {
        // Starting at none runs RefreshState, which hides the scan ring, resets the capture time
        // and sends StartWander to the pet.
        arState = AR_STATE.none;
        captureProgressBar.gameObject.SetActive(false);
        hasUseProp = false;
        while (ARView.isCamWorking)
        {
            var isPetVisible = petRenderer.IsVisibleFrom(perspectiveCam);
            if (isPetVisible)
            {
                // 宝宝出现在镜头，切换到扫描状态
                if (Utils.CheckInBitEnums(arState, AR_STATE.searching) || (arState == AR_STATE.capturing && !CheckCapture()))
                {
                    PrintARState();
                    arState = AR_STATE.scanning;
                }

                //当宝宝扫描结束后，检查其状态，如果很靠近屏幕中心，则进入捕捉状态
                if (Utils.CheckInBitEnums(arState, AR_STATE.scanning | AR_STATE.capturing) && CheckCapture())
                {
                    if (Utils.CheckInBitEnums(arState, AR_STATE.scanning))
                    {
                        InitCapturingState();
                    }

                    arState = AR_STATE.capturing;
                }

                // This self-assignment still runs the setter, so the phoenix capture keeps being
                // timed while the pet is visible.
                if (arState == AR_STATE.phoenixCapturing)
                {
                    arState = AR_STATE.phoenixCapturing;
                }
            }
            else
            {
                // 宝宝消失在镜头，切换到寻找状态
                if (Utils.CheckInBitEnums(arState, AR_STATE.searching | AR_STATE.scanning) || (arState == AR_STATE.capturing && !CheckCapture()))
                {
                    if(arState != AR_STATE.searching)
                        PrintARState();
                    arState = AR_STATE.searching;
                }
            }

            yield return Utils.Yield.GetYieldForSeconds(0.1f);
        }
    }

    private void RefreshState(AR_STATE state)
    {
        switch (state)
        {
            case AR_STATE.none:
            case AR_STATE.searching:
                HideScan();
                captureTotalTime = 0;
                // The sign of the pet-to-camera angle picks the arrow side: positive shows the
                // right arrow, negative the left, and exactly 0 leaves the arrows as they were.
                float a = arView.GetAngleBetweenPetAndCam();
                if (a > 0)
                {
                    ShowArrows(ArrowDirection.right);
                }
                else if (a < 0)
                {
                    ShowArrows(ArrowDirection.left);
                }
                break;
            case AR_STATE.scanning:
                arView.petModel.NotifyChange(NotifyViewType.show);
                captureTotalTime = 0;
                captureProgressBar.gameObject.SetActive(false);
                ShowScan();
                ShowArrows(ArrowDirection.none);
                break;
            case AR_STATE.capturing:
            case AR_STATE.phoenixCapturing:
                RefreshCapturingState();
                break;
            case AR_STATE.capturePause:
                // The pause time is kept so InitPhoenixCapturingState can shift captureStartTime
                // by the length of the pause.
                capturePauseTime = Time.time;
                StopCoroutine(captureProgressCoroutine);
                break;
            case AR_STATE.captured:
                // The pet goes back to its default scale and progress updates stop before the
                // catch request is sent.
                petCaptTweener.Kill();
                petCaptTweener = null;
                pet.transform.localScale = arView.PetDefaultScale;
                captureProgressBar.gameObject.SetActive(false);
                StopCoroutine(captureProgressCoroutine);
                break;
        }

        if (state == AR_STATE.none)
        {
            //当进入none时，开始继续进行游荡
            pet.SendMessage("StartWander");
        }
    }

    private void InitCapturingState()
    {
        //初始化记录抓捕时间
        captureStartTime = Time.time;
        // Any running progress coroutine is stopped before a new one starts, since both would
        // write to the same bar and text.
        captureTotalTime = 0;
        arView.StopPet();
        if (captureProgressCoroutine != null)
        {
            StopCoroutine(captureProgressCoroutine);
        }
        captureProgressCoroutine = StartCoroutine(CaptureProgressEffect());
    }

    private void InitPhoenixCapturingState()
    {
        //Note:使用道具 刷新开始计时
        captureResumeTime = Time.time;
        // The start moves forward by the pause length so time spent in the prompt does not count.
        // For example, a pause at 10s and a resume at 14s move a start of 8s to 12s, keeping the
        // 2s already earned.
        captureStartTime += captureResumeTime - capturePauseTime;
        
        // The animation sets isShowPropAni, which stops RefreshCapturingState from declaring
        // success until the animation ends. hasUseProp blocks a second use and makes the catch
        // request carry item 6001.
        StartCoroutine(ShowUsePropAni());
        
        hasUseProp = true;
        
        arView.StopPet();
        captureProgressCoroutine = StartCoroutine(CaptureProgressEffect());
    }

    private void RefreshCapturingState()
    {
        captureTotalTime = Time.time - captureStartTime;
        // With a 3.5s duration, a capture started at 20s reaches 3.6s on the 23.6s tick. If no
        // prop animation is running, that tick switches to captured.
        if (captureTotalTime > CAPTURE_SUCCESS_DRUATION && !isShowPropAni)
        {
            Debuger.Log("captured!!");
            arState = AR_STATE.captured;

            // In the macOS editor the server is skipped and the success handler runs with a null
            // response.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                Debuger.Log("测试，直接显示抓捕成功");
                arView.OnCapturePetRespMsg(null);
            }
            else
            {
                // Item 6001 is sent only when the prop was used in this capture; otherwise 0 is
                // sent.
                var item_id = hasUseProp ? (uint) 6001 : 0;
                Debuger.LogFormat("reqCatchPet: petType:{0}  hasUseProp:{1}", spot.petType, item_id);
                Account.baseCall.Pet.reqCatchPet(spot.position, (uint) spot.petType, item_id);
                TMessage.Notify((ShowComunicationSpinMsg)null, true);
            }
        }
    }

    public IEnumerator RefreshUsePropBtn()
    {
        while (true)
        {
            // Every 0.5s the count label, the grey material and the effect objects are updated to
            // match canUseProp. Effects switch only when their active state differs, so running
            // animations are not restarted.
            var phoenix = ItemModel.PhoenixModel.num;
            propCountText.text = string.Format("X{0}", phoenix);
            // 道具不可用时，使用按钮置灰
            Utils.SetFadeEffect(!canUseProp, usePropBtn.gameObject, MonoSingleton<ResMgr>.Instance.greyMaterial);
            usePropDesc.gameObject.SetActive(canUseProp);
            if (canUseProp)
            {
                if (!usePropEffect.activeInHierarchy)
                {
                    usePropEffect.SetActive(true);
                    usePropTipAniGo.SetActive(true);
                }
            } else if (usePropEffect.activeInHierarchy)
            {
                usePropEffect.SetActive(false);
                usePropTipAniGo.SetActive(false);
            }

            yield return Utils.Yield.GetYieldForSeconds(0.5f);
        }
    }

    private void OnUsePropBtnClick()
    {
        Debuger.Log(usePropErrorStr);
        if (!canUseProp)
        {
            // 弹出提示面板
            ToastManager.Instance.Show(usePropErrorStr);
            return;
        }

        // This allows one prop per capture; hasUseProp is reset only when Refresh starts over.
        if (hasUseProp)
        {
            return;
        }
        
        // Pausing first stops the progress coroutine and records the time, so the capture cannot
        // complete while the prompt is open.
        arState = AR_STATE.capturePause;
        
        Debuger.Log("Use Prop action!");
        
        // 道具数量充足
        if (ItemModel.PhoenixModel.num > 0)
        {
            MonoSingleton<PromptManager>.Instance.Show("确定要使用凤凰链进行抓捕吗？", () =>
            {
                Debug.Break();
                InitPhoenixCapturingState();
                arState = AR_STATE.phoenixCapturing;
            }, ()=>
            {
                // Cancelling returns to none, which hides the scan ring and lets the polling loop
                // rebuild the state from what the camera sees.
                arState = AR_STATE.none;
            });
        }
        else
        {
            // 道具数量不足，引导购买
            ToastManager.Instance.Show("道具不足，请及时购买", TOAST_TYPE.landscape, false);
            
            // 计算购买价格
            var price = ItemModel.PhoenixModel.productDesc.Value;
            
            MonoSingleton<PromptManager>.Instance.Show($"确定花费{price}个钻石购买一个凤凰链抓宝宝吗?", () =>
            {
                Debuger.Log("reqBuyItem phoenix");
                // 显示loading
                TMessage.Notify((ShowComunicationSpinMsg)null, true);
                // This requires productDescList to hold an entry with ItemID 6001; that entry's
                // product ID, not the item ID, goes into the buy request.
                var productId = GameService.data.productDescList.Find(x => x.ItemID == 6001).ID;
                Account.baseCall.bags.reqBuyItem(productId, 1);
            }, ()=>
            {
                arState = AR_STATE.none;
            });
        }
    }

    private bool isShowPropAni;
    private IEnumerator ShowUsePropAni ()
    {
        Debuger.Log("ShowUsePropAni");        
        isShowPropAni = true;
        propSpriteAnim_Bottom.gameObject.SetActive(true);
        propSpriteAnim_Top.gameObject.SetActive(true);
        // The bottom animation runs alongside the top one; only the top one is awaited, followed
        // by a 0.3s hold before both are hidden.
        StartCoroutine(propSpriteAnim_Bottom.PlaySingleLoop(0.1f));
        yield return StartCoroutine(propSpriteAnim_Top.PlaySingleLoop(0.1f));
        yield return Utils.Yield.GetYieldForSeconds(0.3f);
        propSpriteAnim_Bottom.gameObject.SetActive(false);
        propSpriteAnim_Top.gameObject.SetActive(false);
        isShowPropAni = false;
        Debuger.Log("showUserPropAni finish. ARState:"+arState);
    }
    
    private void OnBuyProductSuccessRespMsg(BuyProductSuccessRespMsg msg)
    {
        // The server reply text is compared with the success string, and any other text is shown
        // as the toast. In both cases the spinner is hidden and the state returns to none.
        if (msg.ret == "成功")
        {
            ToastManager.Instance.Show("购买道具成功!");
        }
        else
        {
            ToastManager.Instance.Show(msg.ret);
        }

        TMessage.Notify((HideComunicationSpinMsg)null, true);
        arState = AR_STATE.none;
    }

    private float captureAngle;

    private bool CheckCapture()
    {
        // Snake pets get a 22 degree aim cone and other pets 11 degrees; rays are cast only inside
        // that cone.
        captureAngle = petModel.petType == PetType.snake ? 22 : 11;
        bool isAngle = false;
        if (Mathf.Abs(arView.GetAngleBetweenPetAndCam()) < captureAngle)
        {
            // 判断准心射线是否碰撞到pet
            if (hitList.Count > 0)
            {
                hitList.Clear();
            }

            GetAllCenterHit(hitList);
            // Any hit on the 3dpet layer counts, so other colliders along the rays do not block
            // the check.
            bool isRightHit = hitList.Exists(hit =>
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("3dpet"))
                {
                    return true;
                }

                return false;
            });
            if (isRightHit)
            {
                isAngle = true;
            }
        }

        return isAngle;
    }

    private List<RaycastHit> hitList = new List<RaycastHit>();

    private void GetAllCenterHit(List<RaycastHit> hitlist)
    {
        // Casts five rays: one straight along the camera's forward vector, and four with 0.1 added
        // to that vector's world x or y. Together they widen the aim into a small cross.
        float Degree = 0.1f;
        GetCenterHit(hitlist, new Vector3(0, 0, 0));
        GetCenterHit(hitlist, new Vector3(0, Degree, 0));
        GetCenterHit(hitlist, new Vector3(Degree, 0, 0));
        GetCenterHit(hitlist, new Vector3(0, -Degree, 0));
        GetCenterHit(hitlist, new Vector3(-Degree, 0, 0));
    }

    private void GetCenterHit(List<RaycastHit> hitlist, Vector3 offset)
    {
        // RaycastAll is called without a distance or mask here, so every collider along each ray
        // is collected.
        RaycastHit[] hits = Physics.RaycastAll(perspectiveCam.transform.position, perspectiveCam.transform.forward + offset);
        if (hits.Length > 0)
        {
            hitlist.AddRange(new List<RaycastHit>(hits));
        }
    }

    //箭头左右移动方向
    private ArrowDirection arrowDirection;

    public void ShowArrows(ArrowDirection direction)
    {
        // Repeating the current left or right direction returns early so the looping tween is not
        // restarted; none is always applied.
        if (arrowDirection == direction && arrowDirection != ArrowDirection.none)
        {
            return;
        }

        arrowDirection = direction;
        switch (direction)
        {
            case ArrowDirection.none:
                arrowRoot.SetActive(false);
                break;

            case ArrowDirection.left:
            case ArrowDirection.right:
                arrowRoot.SetActive(true);
                bool isNeedChange = direction == ArrowDirection.left;
                string posString = isNeedChange ? "左" : "右";
                string leftOrRightTip = string.Format("宠物在{0}边，请向{0}移动手机", posString);
                arrowTipTxt.text = leftOrRightTip;
                rightArrow.gameObject.SetActive(!isNeedChange);
                leftArrow.gameObject.SetActive(isNeedChange);
                if (isNeedChange)
                {
                    // Earlier tweens on the arrow are killed before its position is reset, so only
                    // one endless yoyo loop runs, each leg taking 0.5s.
                    leftArrow.DOKill();
                    leftArrow.anchoredPosition = new Vector2(50, 0);
                    leftArrow.DOLocalMoveX(-50, 0.5f, true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }
                else
                {
                    rightArrow.DOKill();
                    rightArrow.anchoredPosition = new Vector2(-50, 0);
                    rightArrow.DOLocalMoveX(50, 0.5f, true).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                }

                break;
        }
    }

    private Tweener scanTweener;

    public void ShowScan()
    {
        scanRoot.SetActive(true);
        progressText.text = "0%";
        float duration = 2f;
        if (scanTweener != null)
        {
            scanTweener.Kill();
        }
        // Fills the scan circle from 0 to 1 over 2s and restarts without end. Any older tween is
        // killed first so only one tween drives fillAmount.
        scanTweener = DOTween.To((x) => { scanCircle.fillAmount = x; }, 0, 1.0f, duration).SetEase(Ease.Linear)
            .SetLoops(-1).OnUpdate(() => { });
    }

    public void HideScan()
    {
        scanRoot.SetActive(false);
        if (scanTweener != null)
        {
            scanTweener.Kill();
            scanTweener = null;
        }
    }

    private Coroutine captureProgressCoroutine;
    private float captureStartTime;
    private float capturePauseTime;
    private float captureResumeTime;

    //抓捕进度计算
    IEnumerator CaptureProgressEffect()
    {
        captureProgressBar.gameObject.SetActive(true);
        while (true)
        {
            // Progress only reads captureTotalTime, which RefreshCapturingState updates. With
            // 1.75s of 3.5s elapsed, the bar shows 0.5 and the P1 text shows about 50.0%.
            float progress = Mathf.Clamp01(captureTotalTime / CAPTURE_SUCCESS_DRUATION);
            captureProgressBar.value = progress;
            progressText.text = string.Format("{0:P1}", progress);
            yield return Utils.Yield.GetYieldForSeconds(0.1f);
        }
    }


    public override void Show()
    {
        Debuger.Log("ARUIVIew show");
        // Show adds the message and button listeners that Hide removes, so the two calls should
        // come in pairs.
        this.AddListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);

        AddButtonListener(usePropBtn, OnUsePropBtnClick);
        base.Show();
    }

    public override void Hide()
    {
        Debuger.Log("ARUIVIew Hide");
        // The prop animation objects are turned off here in case the view is hidden mid-animation.
        propSpriteAnim_Bottom.gameObject.SetActive(false);
        propSpriteAnim_Top.gameObject.SetActive(false);
        RemoveButtonListener(usePropBtn, OnUsePropBtnClick);
        this.RemoveListener<BuyProductSuccessRespMsg>(OnBuyProductSuccessRespMsg);
        base.Hide();
    }

    private void PrintARState(string prefix = "")
    {
        Debug.LogFormat("{0} oldState:{1} arState:{2}", prefix, this.oldState, this.arState);
    }
}
