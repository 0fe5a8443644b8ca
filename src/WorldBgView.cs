/*
 * Swaps the background sprite while enabled: each ChangedSceneBgMsg selects a sprite by the first
 * element of its spriteName, and the camera manager receives the new sprite's bounds.
 */
using UnityEngine;
using CoreFramework;

public class WorldBgView : UIView
{
    private SpriteRenderer _spriteRder;
    public  SpriteRenderer spriteRenderer
    {
        get
        {
            if (_spriteRder == null)
            {
                _spriteRder = GetComponent<SpriteRenderer>();
            }
            return _spriteRder;
        }
    }


    private void ChangeSenceBg(ChangedSceneBgMsg msg)
    {
        Debug.LogFormat("testBG, ChangeSenceBg.mag skin={0}  spriteNull:{1} Time:{2}", msg.spriteName, ResMgr.Instance.GetBGSprite(msg.spriteName[0]) == null, Time.time);
        spriteRenderer.sprite = ResMgr.Instance.GetBGSprite(msg.spriteName[0]);
        // Read after the swap so the camera bounds match the new image.
        CameraManager.Instance.bounds = spriteRenderer.bounds;
    }
    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed only while enabled; OnDisable removes the same handler.
        AddListener<ChangedSceneBgMsg>(ChangeSenceBg);
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ChangedSceneBgMsg>(ChangeSenceBg);
    }
}
