/*
 * Frame-by-frame sprite player that writes frames into a SpriteRenderer, or into an Image when
 * there is none. In single-type mode a coroutine steps through sprites, looping or stopping at the
 * end. Otherwise it cycles the array registered for an AnimationType through AddTypeSprites,
 * starting a fresh coroutine for each frame. Each Play goes through Init, which stops running
 * coroutines and resets to frame 0, so starting a sequence ends the previous one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A named sprite sequence, marked serializable so it can be edited in the Inspector.
/// </summary>
[Serializable]
public class AnimSpriteSet
{
    public string AnimationName;
    public Sprite[] Anim_Sprites;
}
/// <summary>
/// 单帧动画播放器，支持多种动画类型切换
/// 比如说：小狗动画数据集合 会有 走路 跳哈 待机的动画集合，能够参与动画播放。
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    private int currentIndex;
    public bool autoPlay;
    public bool isLoop;
    public bool isSingleType;
    /// <summary>
    /// 动画类型合计
    /// </summary>
    Dictionary<AnimationType, Sprite[]> typeSpritesMap;
    public Sprite[] sprites;
    public string pngPath;
    AnimationType defaultAnimation;

    SpriteRenderer _sr;
    Image _img;
    SpriteRenderer sr
    {
        get
        {
            if (_sr == null)
            {
                _sr = GetComponent<SpriteRenderer>();
            }

            return _sr;
        }
    }

    Image img
    {
        get
        {
            if (_img == null)
            {
                _img = GetComponent<Image>();
            }

            return _img;
        }
    }

    /// <summary>
    /// Init uses this value when given zero or less, so Play() with its default argument runs at
    /// 0.1 seconds per frame, not at durationPerFrame.
    /// </summary>
    private float defaultDrationPerFrame = 0.1f;
    /// <summary>
    /// 动画播放速度
    /// </summary>
    public float durationPerFrame = 0.5f;
    /// <summary>
    /// 初始化播放参数
    /// </summary>
    public void Init(float secPerFrame)
    {
        // 初始化
        if (secPerFrame > 0)
        {
            durationPerFrame = secPerFrame;
        }
        else
        {
            durationPerFrame = defaultDrationPerFrame;
        }

        // 停止所有协同操作 设置当前帧为0
        StopAllCoroutines();
        currentIndex = 0;
    }
    public void Play(float secPerFrame = 0f)
    {
        // An inactive object cannot run coroutines, so the call returns without resetting the
        // frame or stopping anything.
        if(!gameObject.activeInHierarchy)return;
            Init(secPerFrame);
        StartCoroutine(DoSingleTypeAnimation());


    }
    
    
    IEnumerator DoSingleTypeAnimation()
    {
        while (true)
        {
            try
            {
                // The frame is set before the yield, so the first sprite appears at once. With 3
                // sprites and isLoop false, frames 0, 1 and 2 show, and the loop breaks right
                // after frame 2 without a final wait.
                SetFrame(currentIndex);
                currentIndex++;
                if (currentIndex >= sprites.Length)
                {
                    if (isLoop)
                        currentIndex = 0;
                    else
                        break;
                }
            }
            catch (Exception e)
            {
               // Any exception, such as an empty or null sprites array, ends the animation with
               // only a log message.
               Debuger.Log(e.Message);
               break;
            }
            yield return Utils.Yield.GetYieldForSeconds(durationPerFrame);
        }
    }    

    /// <summary>
    /// Plays each sprite once at frameTime. Nothing here starts it, so the caller must, and Init
    /// and Stop end it only if it runs on this behaviour.
    /// </summary>
    public IEnumerator PlaySingleLoop(float frameTime)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            SetFrame(i);
            yield return Utils.Yield.GetYieldForSeconds(frameTime);
        }
    }

    public void SetFrame(int index)
    {
        currentIndex = index;
        // Unity's null check on the cached components chooses the target. With neither component
        // the index is still recorded, but nothing is displayed.
        if (sr)
        {
            sr.sprite = sprites[currentIndex];
        }
        else if (img)
        {
            img.sprite = sprites[currentIndex];
        }
    }

    public void play()
    {
        // isSingleType selects the sprites array; otherwise defaultAnimation plays, and it must
        // first be registered with AddTypeSprites.
        if (isSingleType)
            Play(durationPerFrame);
        else
            Play(defaultAnimation,durationPerFrame);
    }

    /// <summary>
    /// 开始动画
    /// </summary>
    public void Play(AnimationType animType, float secPerFrame=0f)
    {    Init(secPerFrame);
        StartCoroutine(DoMultyTypeAnimation(animType));
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
    }

    IEnumerator DoMultyTypeAnimation(AnimationType animType)
    {
        // Unlike the single-type loop, each frame waits first, so the first sprite appears after
        // durationPerFrame. The StartCoroutine call below schedules the next frame, and an
        // unregistered type or missing map ends the chain in the catch.
        yield return new WaitForSeconds(durationPerFrame);
        try
        {
            if (sr)
            {
                sr.sprite = typeSpritesMap[animType][currentIndex];
            }
            else if (img)
            {
                img.sprite = typeSpritesMap[animType][currentIndex];
            }

            currentIndex++;
            if (currentIndex >= typeSpritesMap[animType].Length)
            {
                currentIndex = 0;
            }

            StartCoroutine(DoMultyTypeAnimation(animType));
        }
        catch (Exception e)
        {
            Debuger.Log("playAnimation exception:" + animType);
            Debuger.Log(e.Message);
        }
    }

    /// <summary>
    /// 添加动画
    /// </summary>
    public void AddTypeSprites(AnimationType aType, Sprite[] spriteArray)
    {
        if (typeSpritesMap == null)
        {
            typeSpritesMap = new Dictionary<AnimationType, Sprite[]>();
        }
        // Dictionary.Add throws if the type is already registered, so each AnimationType can be
        // added only once.
        typeSpritesMap.Add(aType, spriteArray);
    }

    public void SetDefaultAnimation(AnimationType aType)
    {
        defaultAnimation = aType;
    }

    
    

    private void OnEnable()
    {
        currentIndex = 0;
        // 自动播放
        if (autoPlay)
        {
            // Auto-play passes the current durationPerFrame, and Init replaces a value of zero or
            // less with 0.1.
            if (isSingleType)
                Play(durationPerFrame);
            else
                Play(defaultAnimation,durationPerFrame);
               }
    }

    private void OnDisable()
    {
        Stop();
        StopAllCoroutines();
    }
}
