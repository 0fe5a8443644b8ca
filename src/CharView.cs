/*
 * Base class for farm characters that drives legacy Animation clips in one of two layouts. If the
 * object has its own Animation component, clips are played on it by name. Otherwise each direct
 * child is one animation keyed by the child's name, holding a clip of that same name, and only the
 * playing child is kept active. Components are looked up lazily and cached, and StopBehaviours
 * halts any fence or road movement component on the object.
 */
using CoreFramework;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 农场角色基类
/// </summary>
public class CharView : ViewBase
{
    protected Animation _anim;
    public Animation anim
    {
        get {
            // Unity's overloaded bool test also treats a destroyed component as missing, so in
            // that case it is fetched again.
            if (!_anim)
            {
                _anim = GetComponent<Animation>();
            }
            return _anim;
        }
    }

    protected Dictionary<string, Animation> _anims;
    protected Dictionary<string, Animation> dic_anims
    {
        get
        {
            // Built once from the direct children. A duplicate child name makes Add throw, and a
            // child without an Animation is stored as null.
            if (_anims == null)
            {
                _anims = new Dictionary<string, Animation>();
                foreach (Transform animTrans in transform)
                {
                    _anims.Add(animTrans.name, animTrans.GetComponent<Animation>());
                }
            }
            return _anims;
        }
    }

    protected FenceBehaviour _fenceBehaviour;
    protected FenceBehaviour fenceBehaviour
    {
        get {
            if (_fenceBehaviour == null)
            {
                _fenceBehaviour = GetComponent<FenceBehaviour>();
            }
            return _fenceBehaviour;
        }
    }

    protected RoadBehaviour _roadBehaviour;
    protected RoadBehaviour roadBehaviour
    {
        get {
            if (_roadBehaviour == null)
            {
                _roadBehaviour = GetComponent<RoadBehaviour>();
            }
            return _roadBehaviour;
        }
    }

    /// <summary>
    /// GetComponent is called on every call to choose the layout. In the child layout, the child
    /// named name must hold a clip that is also named name.
    /// </summary>
    public virtual void SetAnimSpeed(string name,float speed)
    {
        if (GetComponent<Animation>() != null)
        {
            if (anim[name] != null)
            {
                anim[name].speed = speed;
            }
        }
        else 
        {
            if (dic_anims.ContainsKey(name))
            {
                dic_anims[name][name].speed = speed;
            }
        }
    }

    public virtual void SetAnimWrap(string name,WrapMode wrapMode)
    {
        if (GetComponent<Animation>() != null)
        {
            if (anim[name] != null)
            {
                anim[name].wrapMode = wrapMode;
            }
        }
        else 
        {
            if (dic_anims.ContainsKey(name))
            {
                dic_anims[name][name].wrapMode = wrapMode;
            }
        }
    }

    public float GetAnimLength(string name)
    {
        if (GetComponent<Animation>() != null)
        {
            if (anim[name] != null)
            {
                return anim[name].length;
            }
        }
        else 
        {
            if (dic_anims.ContainsKey(name))
            {
                return dic_anims[name][name].length;
            }
        }
        // Returns 0 when the clip is found in neither layout.
        return 0;
    }

    public virtual void Play(string name)
    {
        if (GetComponent<Animation>() != null)
        {
            // Skipping when the clip is already playing keeps a looping clip from restarting on
            // every call.
            if (!anim.IsPlaying(name))
            {
                anim.Play(name);
            }
        }
        else 
        {
            // Here name must be a key of the dictionary, because an unknown name throws
            // KeyNotFoundException.
            if (!dic_anims[name].IsPlaying(name))
            {
                dicPlayAnim(name,true);
            }
        }
    }

    public virtual void CrossFade(string name)
    {
        if (GetComponent<Animation>() != null)
        {
            if (!anim.IsPlaying(name))
            {
                anim.CrossFade(name);
            }
        }
        else 
        {
            if (!dic_anims[name].IsPlaying(name))
            {
                dicPlayAnim(name,false);
            }
        }
    }

    /// <summary>
    /// Activates only the child whose name matches and deactivates the rest, so one child model is
    /// visible at a time. isplay chooses an immediate Play over a blended CrossFade.
    /// </summary>
    private void dicPlayAnim(string name,bool isplay)
    {
        foreach (string key in dic_anims.Keys)
        {
            if (key != name)
                dic_anims[key].transform.SetActive(false);
            else
                dic_anims[key].transform.SetActive(true);
        }
        if (isplay)
            dic_anims[name].Play(name);
        else
            dic_anims[name].CrossFade(name);
    }

    public void StopBehaviours()
    {
        // Each behaviour is optional, and Unity's null test skips the one that is absent.
        if (fenceBehaviour)
        {
            fenceBehaviour.Stop();
        }

        if (roadBehaviour)
        {
            roadBehaviour.Stop();
        }
    }
}
