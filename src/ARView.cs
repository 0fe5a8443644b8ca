/*
 * Runs the AR pet capture screen. A ShowARCaptureMsg starts the back camera feed on a far quad,
 * sizes the quad and the UI canvas to the perspective camera's view, and spawns the spot's pet at
 * a random bearing. While isCamWorking is true, ARTrackCamera turns the camera with the device. A
 * CapturePetRespMsg stops tracking, places the pet in view, and shows either the success panel or
 * a prompt whose action calls OnBackPress. HideARCaptureMsg stops coroutines and the feed and
 * deletes the pet model, but it does nothing while an E-coin award message is cached.
 */
using CoreFramework;
using DG.Tweening;
using KBEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ARView : UIViewController
{
    public AR_UI_View arUIView;
    public Transform promptToManager;
    public BeltEffect beltEffect;
    public PetModel petModel;

    /// <summary>
    /// Created once on first access and reused by later shows.
    /// </summary>
    private WebCamTexture _webCamTexture;
    /// <summary>
    /// True while UpdateDeviceGraphic still has to adjust the quad for the feed's mirroring or
    /// rotation; Show sets it again each time.
    /// </summary>
    private bool updateDirty = true;
    /// <summary>
    /// True during the 1.2 s loading mask after Show; OnShowOfflineMsg ignores offline messages
    /// while it is set.
    /// </summary>
    private bool isChangeScreen;
    /// <summary>
    /// The quad's first local rotation, saved once so that video rotation is always applied
    /// relative to it and never builds up across shows.
    /// </summary>
    private Quaternion baseDeviceRotation;
    private bool baseRotationSaved;

    public Button backBtn, backBtn0, backBtn1;
    public GameObject successRoot;
    public Transform[] successEffects;
    public Transform webCamCarrier_Quad;
    public Transform petRoot;
    public Transform petFinalTrans;
    public Transform topPropAnimTrans;
    public Camera perspectiveCam;
    public RectTransform UICanvasRT;
    public Text titleTxt;

    /// <summary>
    /// Read by ARTrackCamera.FixedUpdate; while it is false, the camera stops following the gyro.
    /// </summary>
    public static bool isCamWorking;
    /// <summary>
    /// Makes HideView's teardown run once per Show, and gates the offline and kicked prompts.
    /// </summary>
    public static bool isShowing;

    public ARSpotInfo spot;
    public GameObject pet;
    private bool hasUseProp;

    /// <summary>
    /// Opens the device camera on first access and sets it as the main texture of the quad's shared
    /// material, so every renderer using that material shows the feed.
    /// </summary>
    private WebCamTexture webCamTexture
    {
        get
        {
            if (_webCamTexture == null)
            {
                WebCamDevice[] devices = WebCamTexture.devices;
                Debug.LogFormat("WebCamDevices null:{0}", devices == null);
                string deviceName = string.Empty;
                // Keeps the last back-facing device in list order; if no device is back-facing,
                // deviceName stays empty.
                for (int i = 0; i < devices.Length; i++)
                {
                    WebCamDevice camera = devices[i];
                    Debuger.LogFormat("DeviceName:{0}  isFrontFace:{1}", camera.name, camera.isFrontFacing);
                    if (!camera.isFrontFacing)
                    {
                        deviceName = camera.name;
                    }
                }

                // Asks for 1080x1920 at 60 fps; the delivered width and height can differ, and
                // both are logged below.
                _webCamTexture = new WebCamTexture(deviceName, 1080, 1920, 60);
                #region webcamtexture debug
                Debuger.LogFormat("webCamTexture width:{0} reqWidth:{1} height:{2} reqHeight:{3} fps:{4}",
                    _webCamTexture.width, _webCamTexture.requestedWidth,
                    _webCamTexture.height, _webCamTexture.requestedHeight,
                    _webCamTexture.requestedFPS);
                Debug.LogFormat("{0}", webCamCarrier_Quad == null);
                Debug.LogFormat("{0}", webCamCarrier_Quad.GetComponent<MeshRenderer>() == null);
                Debug.LogFormat("{0}", webCamCarrier_Quad.GetComponent<MeshRenderer>().sharedMaterial == null);
                Debug.LogFormat("{0}", webCamCarrier_Quad.GetComponent<MeshRenderer>().sharedMaterial.mainTexture == null);
                #endregion
                webCamCarrier_Quad.GetComponent<MeshRenderer>().sharedMaterial.mainTexture = _webCamTexture;
            }
            return _webCamTexture;
        }
    }

    #region ***** Show/Hide 相关 ******

    /// <summary>
    /// Resets the state flags, starts the 1.2 s loading mask, and calls the portrait and
    /// never-sleep screen helpers before building the scene.
    /// </summary>
    private void Show(ShowARCaptureMsg msg)
    {
        Debuger.LogFormat("ShowARCaptureMsg: {0}", Time.time);
        isCamWorking = true;
        isShowing = true;
        isChangeScreen = true;
        updateDirty = true;
        StartCoroutine(ShowLoadingView());
        
        GameTool.SetScreenPortrait();
        GameTool.SetScreenNeverSleep();
        Debuger.LogFormat("arcapture.Show(),   screen:{0}   TIme:{1}", Screen.orientation, Time.time);
        
        spot = msg.spot;
        hasUseProp = false;
        // The feed, quad and canvas are set up before the spot check, so they run even when spot
        // is null and the method stops at the prompt. InitPet and InitView read spot, so they come
        // after the check.
        InitializeWebCam();
        InitQuadCarrierAndCanvas();
        if (msg.spot == null)
        {
            PromptManager.Instance.Show("宠物不存在,请重回地图抓捕", () => OnBackPress());
            return;
        }
        StartCoroutine(InitPet());
        InitView();
        
        perspectiveCam.enabled = true;
        // Polls every second until UpdateDeviceGraphic clears updateDirty.
        StartCoroutine(CheckDeviceGraphic());
        StartCoroutine(arUIView.RefreshUsePropBtn());
    }

    private void InitializeWebCam()
    {
        webCamTexture.Play();
    }

    IEnumerator ShowLoadingView()
    {
        isChangeScreen = true;
        TMessage.Notify<ShowMaskMsg>(null, false);
        TMessage.Notify<ShowComunicationSpinMsg>(null, false);
        yield return Utils.Yield.GetYieldForSeconds(1.2f);

        isChangeScreen = false;
        TMessage.Notify<HideMaskMsg>();
        TMessage.Notify<HideComunicationSpinMsg>();
    }
    #endregion
    
    #region DeviceCameraQuad and UI setting
    /// <summary>
    /// Runs until HideView calls StopAllCoroutines; once updateDirty is cleared, each tick returns
    /// immediately.
    /// </summary>
    private IEnumerator CheckDeviceGraphic()
    {
        while (true)
        {
            yield return Utils.Yield.GetYieldForSeconds(1f);
            UpdateDeviceGraphic();
        }
    }
    

    /// <summary>
    /// Puts the quad near the far plane and the canvas in front of the camera, each sized to fill
    /// the vertical field of view at its depth.
    /// </summary>
    private void InitQuadCarrierAndCanvas()
    {
        float carrierZ = perspectiveCam.farClipPlane * 0.95f;
        float canvasZ = 1200f;
        
        perspectiveCam.transform.rotation = Quaternion.Euler(Vector3.zero);
        // Restoring the saved rotation undoes any video rotation that UpdateDeviceGraphic applied
        // during an earlier show.
        if (!baseRotationSaved) { baseDeviceRotation = webCamCarrier_Quad.transform.localRotation; baseRotationSaved = true; }
        webCamCarrier_Quad.localRotation = baseDeviceRotation;
        webCamCarrier_Quad.localPosition = new Vector3(0, 0, carrierZ);
        Vector2 carrierSize = GetCarrierSizeByZ(carrierZ);
        // Negative x and y scale together equal a 180° turn in the quad's plane; the vertically
        // mirrored case later flips y again.
        webCamCarrier_Quad.localScale = new Vector3(-carrierSize.x, -carrierSize.y);
        
        Vector2 canvasSize = GetCanvasSizeByZ(canvasZ);
        UICanvasRT.sizeDelta = canvasSize;
        // This is the distance at which a canvas this tall fills the view: 0.5·size.y /
        // tan(fov/2). With fov 60 and aspect 0.5625, size.y ≈ 2463 and z ≈ 2133, which is 1200 ×
        // 1.778.
        UICanvasRT.anchoredPosition3D = new Vector3(0, 0,  0.5f * canvasSize.y / Mathf.Tan(perspectiveCam.fieldOfView * 0.5f * Mathf.Deg2Rad));
        Debuger.Log("InitQuadCarrierAndCanvas");
        LogState();
    }

    private Vector2 GetCarrierSizeByZ(float z)
    {
        Debuger.LogFormat("@#GetSize Z:{0}  fov:{1} perspectiveCam.aspect:{2}",z, perspectiveCam.fieldOfView, perspectiveCam.aspect);
        // Frustum height at depth z is 2·tan(fov/2)·z. For example, fov 60 at z 950 gives about
        // 1097, and with a ratio of 1.778 the width is about 1950.
        float height = Mathf.Tan(perspectiveCam.fieldOfView * 0.5f * Mathf.Deg2Rad) * z * 2;
        // Long side over short side of the view, never below 1, so width is the longer side in
        // both portrait and landscape.
        float ratio = perspectiveCam.aspect > 1 ? perspectiveCam.aspect : 1f / perspectiveCam.aspect;
        float width = height * ratio;
        return new Vector2(width, height);
    }

    private Vector2 GetCanvasSizeByZ(float z)
    {
        float height = Mathf.Tan(perspectiveCam.fieldOfView * 0.5f * Mathf.Deg2Rad) * z * 2;
        float ratio = perspectiveCam.aspect > 1 ? perspectiveCam.aspect : 1f / perspectiveCam.aspect;
        float width = height * ratio;
        // Unlike GetCarrierSizeByZ, this puts the field-of-view height in x and the longer side in
        // y; InitQuadCarrierAndCanvas uses that y for the canvas distance.
        return new Vector2(height, width);
    }
   
    /// <summary>
    /// Adjusts the quad once the feed reports its orientation. It flips y if the image is
    /// vertically mirrored and rotates the quad by videoRotationAngle. Either case clears
    /// updateDirty; if neither applies, polling goes on with no change.
    /// </summary>
    private void UpdateDeviceGraphic()
    {
        if (!updateDirty || Application.platform == RuntimePlatform.OSXEditor)
        {
            return;
        }

        bool isMirrorVertical = webCamTexture.videoVerticallyMirrored;
        Debuger.LogFormat("videoVerticallyMirrored:{0} videoRotationAngle:{1} ScreenOrientation:{2}",
                        isMirrorVertical, webCamTexture.videoRotationAngle, Screen.orientation);
        
        if (isMirrorVertical)
        {
            Debuger.Log("videoVerticallyMirrored!");
            // Clearing the flag here means the y flip happens only once per show.
            updateDirty = false;
            webCamCarrier_Quad.localScale = Vector3.Scale(webCamCarrier_Quad.localScale, new Vector3(1, -1, 1));
        }

        int videoRotationAngle = webCamTexture.videoRotationAngle;
        if (videoRotationAngle != 0)
        {
            updateDirty = false;

            // Built from baseDeviceRotation rather than the current rotation, so repeated calls
            // replace the angle instead of adding to it; for example, 90 turns the quad 90° about
            // its forward axis.
            webCamCarrier_Quad.localRotation = baseDeviceRotation * Quaternion.AngleAxis(videoRotationAngle, Vector3.forward);//做相应的旋转
        }

        Debuger.LogFormat("cameraRot:{0} carrierRot:{1}", perspectiveCam.transform.eulerAngles, webCamCarrier_Quad.eulerAngles);
    }

    #endregion

    #region **** 初始化 AR 宠物 ****
    /// <summary>
    /// Takes a pooled pet for the spot's type, binds a new PetModel in ar_capture mode, and places
    /// petRoot at a random bearing.
    /// </summary>
    private IEnumerator InitPet()
    {
        var element = ResMgr.Instance.petPoolMap[spot.petType].GetElement(true);
        petModel = new PetModel()
        {
            type = (int)spot.petType,
            behaviourScenery = BehaviourScenery.ar_capture
        };
        element.BindModel(petModel);
        petModel.NotifyChange(NotifyViewType.show);
        pet = element.gameObject;

        // The int overload returns a whole number from 0 to 359.
        float randXZAngle = UnityEngine.Random.Range(0, 360);
        float posY = -200f;
        // Rotates (0, -200, 1800) about up; for example, 90 gives about (1800, -200, 0), so the
        // pet is always 1800 units away horizontally and 200 below.
        Vector3 localPos = Quaternion.AngleAxis(randXZAngle, Vector3.up)
                                    * new Vector3(0, posY, 1800);
        petRoot.localPosition = localPos;
        pet.transform.SetParent(petRoot.gameObject, Vector3.zero, Quaternion.Euler(Vector3.zero), PetDefaultScale);
       
        yield return Utils.Yield.GetYieldForSeconds(0.2f);

        Utils.RecursiveForAllChildren(element.transform, (t) =>
        {
            t.gameObject.layer = LayerMask.NameToLayer("3dpet");
        });

        GameTool.ReleaseMemory();
        Debuger.LogFormat("InitPet: PetInitAngle:{0} petroot_Pos:{1} petroot_rot:{2} Cam_pos:{3} cam_rot:{4} petLocalScale:{5} petType:{6} time:{7}", randXZAngle, petRoot.localPosition, petRoot.eulerAngles, perspectiveCam.transform.localPosition, perspectiveCam.transform.eulerAngles, petTrans.localScale, petModel.petType, Time.time);
    }
    #endregion

    /// <summary>
    /// Refresh is started on this component, so StopAllCoroutines in HideView also stops it.
    /// </summary>
    private void InitView()
    {
        Debuger.Log("InitView:" + Time.time);
        arUIView.Show();
        TMessage.Notify<HideECoinsAwardViewMsg>(null);
        successRoot.SetActive(false);
        arUIView.refreshCoroutine = StartCoroutine(arUIView.Refresh());
    }

    /// <summary>
    /// 捕获宠物响应
    /// </summary>
    /// <param name="msg"></param>
    public void OnCapturePetRespMsg(CapturePetRespMsg msg)
    {
        // Handles the server's capture reply: it freezes the camera and pet, moves the pet to a
        // set point in view, then shows success or one of three failure prompts.
        TMessage.Notify<HideComunicationSpinMsg>();
        
        // Keeps only the yaw so the camera is level; setting isCamWorking to false stops
        // ARTrackCamera from overwriting it.
        perspectiveCam.transform.eulerAngles = new Vector3(0, perspectiveCam.transform.eulerAngles.y, 0);
        isCamWorking = false;
        StopPet();
        petTrans.RemoveComponent<Rigidbody>();
        // petFinalTrans is projected to screen space, passed through VectorHelper.SetOffset with
        // (0, 20, -250), and projected back; a screen point's z is its depth in world units.
        Vector3 finalScreenPoint = perspectiveCam.WorldToScreenPoint(petFinalTrans.position);
        
        if (petModel.petType == PetType.snake)
        {
            finalScreenPoint = VectorHelper.SetOffset(finalScreenPoint, new Vector3(0, 20, -250));
        }
        else
        {
            finalScreenPoint = VectorHelper.SetOffset(finalScreenPoint, new Vector3(0, 20, -250));
        }
        Vector3 finalWorldPoint = perspectiveCam.ScreenToWorldPoint(finalScreenPoint);

        petTrans.position = finalWorldPoint;
        petTrans.eulerAngles = new Vector3(0, petTrans.eulerAngles.y, 0);

        Debuger.LogFormat("finalScreenPoint:{0} worldPoint:{1} pet worldRot:{2} localRot:{3} localScale:{4}", finalScreenPoint, finalWorldPoint, petTrans.eulerAngles, petTrans.localEulerAngles, petTrans.localScale);
        // In the macOS editor, success is shown whatever the reply says, and CheckECoinPayback is
        // not started.
        if(Application.platform == RuntimePlatform.OSXEditor)
        {
            ShowSuccess();
            return;
        }
        if (msg.succ)
        {
            ShowSuccess();
        }
        else
        {
            Debuger.Log(msg.reason);
            // Compares the server reason exactly against a fixed text; this path returns before
            // CheckECoinPayback starts.
            if (msg.reason == "地图上没有该宠物")
            {
                promptToManager.SetSiblingIndex(1);
                PromptManager.Instance.Show("手慢了，宠物都被抓走了!", () => OnBackPress());
                return;
            }
            else
            {
                bool hasPayback = msg.hasPayback;
                if (!hasPayback)
                {
                    promptToManager.SetSiblingIndex(1);
                    PromptManager.Instance.Show("捕捉失败，宠物已逃脱！", () => OnBackPress());
                }
                else
                {
                    string propStr = string.Empty;
                    // Maps the award type to its currency label; any other type leaves the label
                    // empty but still shows the count.
                    if (msg.awardType == AwardType.coins)
                    {
                        propStr = "游戏币";
                    }
                    else if (msg.awardType == AwardType.eCoins)
                    {
                        propStr = "E币";
                    }
                    else if (msg.awardType == AwardType.diamonds)
                    {
                        propStr = "钻石";
                    }
                    else if(msg.awardType == AwardType.kytb)
                    {
                        propStr = "开元通宝";
                    }
                    string str = string.Format("捕捉失败，宠物已逃脱！\n <color=#6b841a>获得补偿奖励</color> <color=#c45c00>{0} {1}</color>", propStr, msg.count);
                    Debuger.Log(str);
                    
                    promptToManager.SetSiblingIndex(1);
                    PromptManager.Instance.Show(str, () => OnBackPress());
                    
                }
            }
        }

        StartCoroutine(CheckECoinPayback());
    }

    /// <summary>
    /// Waits for the first mouse or touch press; if an ECoinAwardAfterCapture is cached by then, it
    /// shows the award view with that count. It ends after that one press either way.
    /// </summary>
    IEnumerator CheckECoinPayback()
    {
        Debuger.Log("checkEcoinstart");
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (GameService.state.cachedMessages.ContainsKey<ECoinAwardAfterCapture>())
                {
                    Debuger.Log("contains ECoinAwardAfterCapture");
                    var msg = GameService.state.cachedMessages.GetMessage<ECoinAwardAfterCapture>(false);
                    TMessage.Notify<ShowECoinsAwardViewMsg>(new ShowECoinsAwardViewMsg { count = msg.count });
                }
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Stops the pet and turns it to face the camera; except at KYTB spots, it plays the attack
    /// animation once before PlayIdle takes over.
    /// </summary>
    public void StopPet()
    {
        pet.SendMessage("Stop");
        petTrans.LookAt(perspectiveCam.transform.position);
        if (spot.isKYTB)
        {

        }
        else
        {
            petAnimation.SetAnimWrap(pet_anim.attack, WrapMode.Once);
            petAnimation.Play(pet_anim.attack);
        }
        // Started by name, so this string must match the PlayIdle method name.
        StartCoroutine("PlayIdle");
    }

    /// <summary>
    /// Waits for the attack clip's length (for KYTB spots too), plays idle once, then loops: each
    /// pass has about a 70% chance of just waiting 2 s, and otherwise replays idle and waits for
    /// its length.
    /// </summary>
    IEnumerator PlayIdle()
    {
        yield return Utils.Yield.GetYieldForSeconds(petAnimation.GetAnimLength(pet_anim.attack));
        petAnimation.SetAnimWrap(pet_anim.idle, WrapMode.Once);
        petAnimation.Play(pet_anim.idle);
        yield return Utils.Yield.GetYieldForSeconds( 0.5f);
        while (true)
        {
            if (UnityEngine.Random.value > 0.3f)
            {
                yield return Utils.Yield.GetYieldForSeconds(2f);
                continue;
            }
            petAnimation.SetAnimWrap(pet_anim.idle, WrapMode.Once);
            petAnimation.Play(pet_anim.idle);
            yield return Utils.Yield.GetYieldForSeconds(petAnimation.GetAnimLength(pet_anim.idle));
        }
    }

    /// <summary>
    /// 成功界面
    /// </summary>
    void ShowSuccess()
    {
        // Swaps the capture UI for the success panel and starts two effects turning in opposite
        // directions, one full turn every 4 s, looping forever.
        Debuger.Log("ShowSucess!");
        arUIView.Hide();
        successRoot.SetActive(true);

        titleTxt.text = string.Format("恭喜! 捕获{0}", spot.petDesc.Name);
        beltEffect.ShowEffect();
        float a = 4;
        successEffects[0].DOLocalRotate(new Vector3(0, 0, 360), a, RotateMode.FastBeyond360)
                          .SetAs(new TweenParams().SetLoops(-1).SetEase(Ease.Linear));
        successEffects[1].DOLocalRotate(new Vector3(0, 0, -360), a, RotateMode.FastBeyond360)
                         .SetAs(new TweenParams().SetLoops(-1).SetEase(Ease.Linear));

        #region ***宠物相关****
        // KYTB pets get a factor of 1.8 and others 1.5, which is passed to VectorHelper.SetScale
        // with the current scale.
        float scale = spot.isKYTB ? 1.8f : 1.5f;
        petTrans.localScale = VectorHelper.SetScale(petTrans.localScale, scale);
        #endregion
    }

    public float GetAngleBetweenPetAndCam()
    {
        Vector3 petWorldPos = pet.transform.position;
        Vector3 camWorldPos = perspectiveCam.transform.position;
        Vector3 petVector = petWorldPos - camWorldPos;

        Vector3 camForward = perspectiveCam.transform.forward;
        Vector3 camUp = perspectiveCam.transform.up;

        // Signed yaw in -180..180 around the camera's up axis, with its sign taken from dot(up,
        // cross(forward, petVector)); a pet straight to the right gives +90, and one to the left
        // gives -90.
        float angle = Vector3.SignedAngle(camForward, petVector, camUp);
        return angle;
    }

    #region Close界面
    /// <summary>
    /// Skipped while an ECoinAwardAfterCapture is cached, so the view stays open until that message
    /// is gone.
    /// </summary>
    private void HideView(HideARCaptureMsg msg)
    {
        Debuger.LogFormat("arCapture Hide().  isShow:{0} Time:{1}", isShowing, Time.time);
        if(GameService.state.cachedMessages.ContainsKey<ECoinAwardAfterCapture>())
            return;

        if (isShowing)
        {
            Debuger.Log("HideInner:" + Time.time);
            GameTool.SetScreenLandScape();
            GameTool.SetScreenSleepSystemDefault();

            // Stops CheckDeviceGraphic, PlayIdle, CheckECoinPayback and arUIView.Refresh, all
            // started on this component, before the feed stops.
            StopAllCoroutines();
            webCamTexture.Stop();

            TMessage.Notify<HideECoinsAwardViewMsg>(null);
            arUIView.Hide();
            successRoot.SetActive(false);
            
            if(petModel != null)
            {
                Debuger.Log("delete AR petModel");
                petModel.Delete();
            }

            PromptManager.Instance.Hide();
            ToastManager.Instance.Hide();
            Camera.main.transform.position = new Vector3(2.1f, 0, -15);
            DOTween.CompleteAll();

            perspectiveCam.enabled = false;
            isCamWorking = false;
            isChangeScreen = false;
            isShowing = false;
        }
    }

    /// <summary>
    /// Does not close the view itself; it sends reqPetSelfInfo and shows the spin indicator. It is
    /// ignored while an E-coin award is cached.
    /// </summary>
    private void OnBackPress()
    {
        Debug.Log("capture OnBackPress:" + Time.time);
        if (GameService.state.cachedMessages.ContainsKey<ECoinAwardAfterCapture>())
            return;
        Account.baseCall.Pet.reqPetSelfInfo();
        TMessage.Notify<ShowComunicationSpinMsg>(null);
    }
    #endregion

    private void OnShowOfflineMsg(ShowOfflineMsg msg)
    {
        // Ignored when the view is hidden or during the loading mask; the prompt's action sends
        // HideARCaptureMsg.
        if (!ARView.isShowing || isChangeScreen)
            return;
        promptToManager.SetSiblingIndex(2);
        PromptManager.Instance.Show("网络连接失败，点击返回农场", () =>TMessage.Notify<HideARCaptureMsg>());
    }
    /// <summary>
    /// KBEngine calls this through the "OnKicked" name registered in Awake, so renaming it breaks
    /// that link. isKicked is set even while the AR view is hidden.
    /// </summary>
    public void OnKicked(ushort faileCode)
    {
        UICache.isKicked = true;
        if (ARView.isShowing)
        {
            promptToManager.SetSiblingIndex(2);
            var str = ServerErrorDescrs.serverErrs[faileCode].descr;
            PromptManager.Instance.Show(str, () =>
            {
                TMessage.Notify<HideARCaptureMsg>();
                TMessage.Notify<ShowLoginViewMsg>();
                GameTool.GameQuitInitDateToLoginView();
            });
        }
    }

    #region ***Get Component****
    /// <summary>
    /// Each of these looks up the component on every access and needs pet to be set by InitPet
    /// first.
    /// </summary>
    Transform petTrans { get { return pet.transform; } }
    PetView petAnimation { get { return pet.GetComponent<PetView>(); } }
    Renderer petRenderer { get { return pet.GetComponentInChildren<SkinnedMeshRenderer>(); } }
    public Vector3 PetDefaultScale
    {
        get
        {
            // Snake is checked before KYTB: a snake at a KYTB spot still gets 2.8, other KYTB pets
            // get 8, and the rest get 3.
            return spot.petType == PetType.snake ? Vector3.one * 2.8f :
                   spot.isKYTB ? Vector3.one * 8f : Vector3.one * 3;
        }
    }

  

    #endregion
   
    protected override void Awake()
    {
        Debuger.Log("ARCaptureView Awake");
        base.Awake();
        AddListener<ShowARCaptureMsg>(Show);
        AddListener<HideARCaptureMsg>(HideView);
        AddListener<CapturePetRespMsg>(OnCapturePetRespMsg);
        // Caches the award; while it stays cached, HideView and OnBackPress return early, and
        // CheckECoinPayback can show it.
        AddListener<ECoinAwardAfterCapture>((msg) =>
        {
            Debuger.Log("addECoinMessage");
            GameService.state.cachedMessages.Add<ECoinAwardAfterCapture>(msg);
        });
        AddListener<ShowOfflineMsg>(OnShowOfflineMsg);
        AddButtonListener(backBtn, OnBackPress);
        AddButtonListener(backBtn0, OnBackPress);
        AddButtonListener(backBtn1, OnBackPress);
        KBEngine.Event.registerOut("onKicked", this, "OnKicked");
    }

    void LogState()
    {
        Debuger.LogFormat("LogState()---->" +
                          "\ncanvas deltaSize:{0} Rot:{1} " +
                          "\ncarrier scale:{2} Rot:{3} " +
                          "\ncamRot:{4} " +
                          "\nscreenRatio:{5}, screen.orientation:{6} screenWid:{7} screenHeight:{8}",
                          UICanvasRT.sizeDelta, UICanvasRT.localEulerAngles,
                          webCamCarrier_Quad.localScale, webCamCarrier_Quad.localEulerAngles,
                          perspectiveCam.transform.eulerAngles,
                          perspectiveCam.aspect, Screen.orientation, Screen.width, Screen.height);
    }

    void OnGUI()
    {
    }
}
