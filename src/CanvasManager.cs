/*
 * Sizes the main canvas and the AR canvas from GameTool.UIScreen, giving the AR canvas swapped
 * width and height. CameraManager reads pixels per unit from this class's scaler. In the macOS
 * editor, a coroutine also resets the main reference resolution every second.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class CanvasManager : MonoSingleton<CanvasManager>
{
    public Canvas canvas;
    public CanvasScaler canvasScaler;
    public Canvas canvasAr;
    public CanvasScaler canvasScalerAr;
    private float BG_SPRITE_WIDTH = 1920f;
    /// <summary>
    /// Reference width over screen width, e.g. 1920 / 960 = 2.
    /// </summary>
    public float canvasScaleRatio {
        get { return canvasScaler.referenceResolution.x / Screen.width; } }
    /// <summary>
    /// StartCoroutine runs up to the first yield, so SetSizeDelta then overwrites that first
    /// resolution. The coroutine replaces it again a second later.
    /// </summary>
    void Awake()
    {
        if(Application.platform == RuntimePlatform.OSXEditor)
            StartCoroutine(UpdateResolution());

        SetSizeDelta(GameTool.UIScreen());
    }
    private void SetSizeDelta(Vector2 screen)
    {
        if(canvas!=null)
        {
            canvas.rectTransform().sizeDelta = screen;
            canvasScaler.referenceResolution = screen;
        }
        if(canvasAr!=null)
        {
            canvasAr.rectTransform().sizeDelta = new Vector2(screen.y,screen.x);
            canvasScalerAr.referenceResolution = new Vector2(screen.y,screen.x);
        }
    }
    private IEnumerator UpdateResolution()
    {
        if (canvasScaler == null)
        {
            yield break;
        }
        while(true)
        {
            // Keeps a 1920 width and derives the height from the window aspect, e.g. 1280x720
            // gives 1920x1080.
            canvasScaler.referenceResolution = new Vector2(BG_SPRITE_WIDTH,BG_SPRITE_WIDTH / (Screen.width * 1.0f / Screen.height));
            yield return Utils.Yield.GetYieldForSeconds(1);
        }
        
    }
    public bool CheckUICanvasInMaxCanvasRect()
    {
        bool inMaxSize = true;
        Vector2 camPos = RectTransformUtility.WorldToScreenPoint(MonoSingleton<CameraManager>.Instance._camera, MonoSingleton<CameraManager>.Instance._camera.transform.position);
        return true;
    }

}
