/*
 * Reacts to model notifications for a guardian character. A show message restarts road movement
 * and turns on the skinned mesh renderers. An update message toggles visibility only when the
 * model's visible flag differs from the current state. A hide message stops movement, returns the
 * controller to the guardian pool and unbinds the model. While the view is bound to the player's
 * own guardian model, Update copies the transform position into that model whenever it changes.
 */
using UnityEngine;
using System;

/// <summary>
/// 守护者视图
/// </summary>
public class GuardianView : CharView
{
    private SkinnedMeshRenderer[] _renderers;
    private SkinnedMeshRenderer[] renderers
    {
        get {
            if (_renderers == null)
            {
                _renderers = GetComponentsInChildren<SkinnedMeshRenderer>();
            }
            return _renderers;
        }
    }

    private bool isShow;
    private CoreFramework.Model _boundModel;
    public override void UpdateView(CoreFramework.Model model, NotifyViewType type)
    {
        Debuger.Log("guardianView UpdateView:"+type);
        _boundModel = model;
        if (type == NotifyViewType.show)
        {
            StopBehaviours();
            if (roadBehaviour)
            {
                roadBehaviour.Init();
                roadBehaviour.Begin();
            }
            SetRenderersEnable(true);
            isShow = true;
        }
        else if (type == NotifyViewType.update) 
        {
            GuardianModel guardianModel = (GuardianModel)model;
            // isShow mirrors the last applied visibility, so an update that changes nothing
            // returns early without restarting movement.
            if (guardianModel.visible == isShow) return;

            // Movement is stopped before either branch, so a guardian that reappears restarts its
            // road from Init.
            if (roadBehaviour)
            {
                roadBehaviour.Stop();
            }

            if (guardianModel.visible)
            {
                if (roadBehaviour)
                {
                    roadBehaviour.Init();
                    roadBehaviour.Begin();
                }
                SetRenderersEnable(true);
                isShow = true;
            }
            else 
            {
                SetRenderersEnable(false);
                isShow = false;
            }
        }
        else if (type == NotifyViewType.hide) 
        {
            Debuger.Log("GuardianView Hide");
            StopBehaviours();
            MonoSingleton<ResMgr>.Instance.guardianPool.CacheToBackEnd(this.ControllerInstance<GuardianController>());
            this.ControllerInstance<GuardianController>().UnBindModel();
            // Clearing the bound model stops Update from writing positions after the guardian is
            // hidden.
            _boundModel = null;
        }
    }

    private void SetRenderersEnable(bool b)
    {
        Array.ForEach(renderers, delegate (SkinnedMeshRenderer renderer)
        {
            renderer.enabled = b;
        });
    }

    private void Update()
    {
        // ReferenceEquals limits syncing to the self guardian, so the positions of other guardians
        // are never written.
        if (_boundModel != null && object.ReferenceEquals(_boundModel, GuardianManager.selfModel)
            && GuardianManager.selfModel.worldPos != transform.position)
        {
            GuardianManager.selfModel.worldPos = transform.position;
        }
    }
}
