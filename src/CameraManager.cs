/*
 * Pans and zooms this object's orthographic camera from EasyTouch gestures, inside the rectangle
 * given by bounds. Awake resets the camera and subscribes the pinch and swipe-end handlers, and
 * OnDisable removes them. Update passes a one-finger swipe to MoveCam only when no pinch, AR mode,
 * function panel, ScrollRect or prompt is active. The pinch handlers turn deltaPinch into a size
 * change for ScaleCam, which clamps the size and moves the camera back inside bounds when needed.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public partial class CameraManager : MonoSingleton<CameraManager>
{
    private float SCREEN_WIDTH { get { return Screen.width; } }
    private float SCREEN_HEIGHT { get { return Screen.height; } }
    /// <summary>
    /// Width over height as a double, e.g. 1920x1080 gives 1.7778. An orthographic size times this
    /// ratio is the half-width of the view.
    /// </summary>
    private double SCREEN_RATIO { get { return SCREEN_WIDTH * 1.0 / SCREEN_HEIGHT; } }
    private float BG_SPRITE_WIDTH = 2048f;
    /// <summary>
    /// Default size comes from a 2048-pixel-wide background. The height is floor(2048 / ratio)
    /// pixels, divided by the canvas scaler's pixels per unit, then halved because orthographic
    /// size is half the view height. At 1920x1080 with 100 pixels per unit: floor(1152) / 100 / 2 =
    /// 5.76.
    /// </summary>
    private float OTHOGRAPHIC_SIZE_DEFAULT { get { return Mathf.FloorToInt((float)(BG_SPRITE_WIDTH / SCREEN_RATIO)) / MonoSingleton<CanvasManager>.Instance.canvasScaler.referencePixelsPerUnit / 2.0f; } }
    /// <summary>
    /// With a 5.76 default this gives about 6.39, and the minimum below gives 2.88.
    /// </summary>
    private float OTHOGRAPHIC_SIZE_MAX { get { return OTHOGRAPHIC_SIZE_DEFAULT * 1.11f; } }
    private float OTHOGRAPHIC_SIZE_MIN { get { return OTHOGRAPHIC_SIZE_DEFAULT / 2.0f; } }
    public float scaledWidth;
    public float scaledHeight;
    public static float scaledRate = 1f;
    /// <summary>
    /// Only extents are read, so the allowed area is ±extents around the world origin.
    /// </summary>
    public Bounds bounds;
    public SpriteRenderer bounderRend;
    private Camera __camera;
    /// <summary>
    /// Set by ScaleCam and cleared only by OnPinchEnd; while it is true, Update does not pan.
    /// </summary>
    private bool isScaleCam = false;

    public static bool IsMoveCamera = false;

    public static bool IsEnterAR;

    /// <summary>
    /// Looks up the Camera once and caches it. Unity's null check repeats the lookup if the cached
    /// component is destroyed.
    /// </summary>
    public Camera _camera
    {
        get
        {
            if (!__camera)
            {
                __camera = GetComponent<Camera>();
            }
            return __camera;
        }
    }
    /// <summary>
    /// Both assignments go through the setters below, so the size is still clamped.
    /// </summary>
    public void ResetCamera()
    {
        currPos = new Vector3(2.1f, 0, -15);
        othographicSize = OTHOGRAPHIC_SIZE_DEFAULT; 
    }
    private Vector3 currPos
    {
        get
        {
            return _camera.transform.position;
        }
        set
        {
            if (_camera.transform.position != value)
            {
                _camera.transform.position = value;
            }
        }
    }
    private float othographicSize
    {
        get { return _camera.orthographicSize; }
        // The equality test uses the unclamped value. Anything outside MIN..MAX is pulled to the
        // nearest limit before it is applied.
        set
        {
            if (_camera.orthographicSize != value)
            {
                if (value < OTHOGRAPHIC_SIZE_MIN)
                {
                    value = OTHOGRAPHIC_SIZE_MIN;
                }
                else if (value > OTHOGRAPHIC_SIZE_MAX)
                {
                    value = OTHOGRAPHIC_SIZE_MAX;
                }
                _camera.orthographicSize = value;
            }
        }
    }
    void Awake()
    {
        ResetCamera();
        EasyTouch.On_PinchIn += OnPinchIn;
        EasyTouch.On_PinchOut += OnPinchOut;
        EasyTouch.On_SwipeEnd += MoveCamEnd;
        EasyTouch.On_PinchEnd += OnPinchEnd;
        othographicSize = OTHOGRAPHIC_SIZE_DEFAULT;
        Debuger.LogFormat("defaultWidth:{0} defaultHeight:{1} othographic:{2} SCREEN_RATIO:{3}  spriteHeight:{4}",SCREEN_WIDTH,SCREEN_HEIGHT,othographicSize,SCREEN_RATIO,BG_SPRITE_WIDTH / SCREEN_RATIO);
    }
    void OnDisable()
    {
        EasyTouch.On_PinchIn -= OnPinchIn;
        EasyTouch.On_PinchOut -= OnPinchOut;
        EasyTouch.On_SwipeEnd -= MoveCamEnd;
        EasyTouch.On_PinchEnd -= OnPinchEnd;
    }
    void Update()
    {
        Gesture g = EasyTouch.current;
        if (g == null)
        {
            return;
        }
        if (isScaleCam)
        {
            Debuger.Log("进入了move方法只是isScaleCam=true");
            return;
        }

        if (IsEnterAR)
        {
            return;
        }
        if (ViewManager.instance.CheckAnyFunctionPanelOpen())
        {
            return;
        }
        if (FindObjectOfType<UnityEngine.UI.ScrollRect>() != null)
        {
            Debuger.Log("进入了move方法只是FindObjectOfType<ScrollRect>()!=null");
            return;
        }
        if (MonoSingleton<PromptManager>.Instance.isShow)
        {
            return;
        }
        if (g.type == EasyTouch.EvtType.On_Swipe && g.touchCount == 1)
        {
            MoveCam(g);
        }
    }
    void OnPinchEnd(Gesture gesture)
    {
        isScaleCam = false;
        IsMoveCamera = false;
    }
    /// <summary>
    /// deltaPinch times 0.003 is added to the size, e.g. a deltaPinch of 100 adds 0.3 before
    /// clamping. Passing isout false makes ScaleCam keep the view inside bounds.
    /// </summary>
    void OnPinchIn(Gesture gesture)
    {
        if (IsEnterAR)
        {
            return;
        }
        IsMoveCamera = true;
        float zoom = gesture.deltaPinch * 0.003f;
        ScaleCam(zoom, false);
    }
    /// <summary>
    /// Same scaling as OnPinchIn with the sign reversed. With isout true, the new size is applied
    /// with no bounds check.
    /// </summary>
    void OnPinchOut(Gesture gesture)
    {
        if (IsEnterAR)
        {
            return;
        }
        IsMoveCamera = true;
        float zoom = gesture.deltaPinch * -0.003f;
        ScaleCam(zoom, true);
    }
    /// <summary>
    /// Does nothing when a function panel is open or zoom is zero. Otherwise it marks a pinch in
    /// progress and clamps the target size.
    /// </summary>
    void ScaleCam(float zoom, bool isout)
    {
        if (ViewManager.instance.CheckAnyFunctionPanelOpen())
        {
            return;
        }
        if (zoom == 0)
        {
            return;
        }
        isScaleCam = true;
        float targetOtho = othographicSize + zoom;
        targetOtho = Mathf.Clamp(targetOtho, OTHOGRAPHIC_SIZE_MIN, OTHOGRAPHIC_SIZE_MAX);
        if (isout)
        {
            othographicSize = targetOtho;
        }
        else
        {
            // If the view still fits at the target size, the size is applied directly; otherwise
            // the camera is first pushed back by the size change.
            if (CheckCamInCanvas(targetOtho))
            {
                othographicSize = targetOtho;
                Debuger.Log("正常");
            }
            else
            {
                if (targetOtho > 6.4f)
                {
                    targetOtho = 6.4f;
                }
                // These four cases handle a view past two edges at once and shift both axes toward
                // the inside. For example, zoom 0.3 at ratio 1.78, past the top and right edges,
                // moves x by -0.53 and y by -0.3.
                if (currPos.y + targetOtho > bounds.extents.y && currPos.x + targetOtho * SCREEN_RATIO > bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x - zoom * SCREEN_RATIO), currPos.y - zoom, currPos.z);
                    Debuger.Log("+y超");
                }
                else if (currPos.y + targetOtho > bounds.extents.y && currPos.x - targetOtho * SCREEN_RATIO < -bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x + zoom * SCREEN_RATIO), currPos.y - zoom, currPos.z);
                }
                else if (currPos.y - targetOtho < -bounds.extents.y && currPos.x + targetOtho * SCREEN_RATIO > bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x - zoom * SCREEN_RATIO), currPos.y + zoom, currPos.z);
                    Debuger.Log("-y超");
                }
                else if (currPos.y - targetOtho < -bounds.extents.y && currPos.x - targetOtho * SCREEN_RATIO < -bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x + zoom * SCREEN_RATIO), currPos.y + zoom, currPos.z);
                    Debuger.Log("-y超");
                }
                // A single-edge correction follows the corner one, so a view past a corner can be
                // shifted twice. Only the first edge found is corrected, checked in the order top,
                // bottom, right, left.
                if (currPos.y + targetOtho > bounds.extents.y)
                {
                    currPos = new Vector3(currPos.x, currPos.y - zoom, currPos.z);
                    Debuger.Log("+y超");
                }
                else
                    if (currPos.y - targetOtho < -bounds.extents.y)
                {
                    currPos = new Vector3(currPos.x, currPos.y + zoom, currPos.z);
                    Debuger.Log("-y超");
                }
                else
                        if (currPos.x + targetOtho * SCREEN_RATIO > bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x - zoom * SCREEN_RATIO), currPos.y, currPos.z);
                    Debuger.Log("+x超");
                }
                else
                            if (currPos.x - targetOtho * SCREEN_RATIO < -bounds.extents.x)
                {
                    currPos = new Vector3((float)(currPos.x + zoom * SCREEN_RATIO), currPos.y, currPos.z);
                    Debuger.Log("-x超");
                }
                othographicSize = targetOtho;
            }
        }
    }
    /// <summary>
    /// True when the view rectangle lies within ±bounds.extents on both axes. The rectangle is
    /// centred on the current position, with half-height othographic and half-width othographic
    /// times the ratio.
    /// </summary>
    private bool CheckCamInCanvas(float othographic)
    {
        return currPos.y + othographic <= bounds.extents.y && currPos.y - othographic >= -bounds.extents.y && currPos.x + othographic * SCREEN_RATIO <= bounds.extents.x && currPos.x - othographic * SCREEN_RATIO >= -bounds.extents.x;
    }

    public void MoveCamEnd(Gesture gesture)
    {
        IsMoveCamera = false;
    }

    /// <summary>
    /// Same containment test as CheckCamInCanvas, but using the current size and the position
    /// offset by delta.
    /// </summary>
    bool CheckCamInCanvase(Vector2 delta)
    {
        return currPos.y + delta.y + othographicSize <= bounds.extents.y && currPos.y + delta.y - othographicSize >= -bounds.extents.y && currPos.x + delta.x + othographicSize * SCREEN_RATIO <= bounds.extents.x && currPos.x + delta.x - othographicSize * SCREEN_RATIO >= -bounds.extents.x;
    }
    /// <summary>
    /// Pans only when the size differs from the default and the delta is non-zero.
    /// </summary>
    private void MoveOthographicCam(Vector2 moveDelta)
    {
        if (othographicSize == OTHOGRAPHIC_SIZE_DEFAULT)
        {
            return;
        }
        if (moveDelta.x == 0 && moveDelta.y == 0)
        {
            return;
        }
        float moveRate = 0.2f / scaledRate;

        float deltaX = moveDelta.x;
        float deltaY = moveDelta.y;

        // Half the pixel gap between the screen width and scaledWidth, divided by 100, e.g. 1920 -
        // 1720 gives ±1.0.
        float moveCeiling = 0.5f * (SCREEN_WIDTH - scaledWidth) / 100F;
        float targetX = Mathf.Clamp(currPos.x + deltaX, -moveCeiling, moveCeiling);
        Debuger.LogFormat("camPos:{0}  deltaX:{1} moveCeiling:{2} targetX:{3} screenWidth:{4} scaledWidth:{5} rate:{6} DefaultOtho:{7} ortho:{8}", currPos.x, deltaX, moveCeiling, targetX, SCREEN_WIDTH, scaledWidth, scaledRate, OTHOGRAPHIC_SIZE_DEFAULT, othographicSize);

        // The vertical limit is half the undivided pixel gap between the screen height and
        // scaledHeight.
        float moveCeilingY = 0.5f * (SCREEN_HEIGHT - scaledHeight);
        float targetY = Mathf.Clamp(currPos.y + deltaY, -moveCeilingY, moveCeilingY);

        currPos = new Vector3(targetX, targetY, -10);
    }

    void OnDestroy()
    {
        
    }
}
