/*
 * Represents one land type that can be dragged onto the field to enlarge it. Init picks the icon
 * from the land type ID and colours the price red when the player's coins fall below its value.
 * Starting a drag broadcasts the land type ID and dims the child images. Ending a drag reads the
 * target slot from the hovered objects, broadcasts it and restores the colours.
 */
using System;
using CoreFramework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EnlargeOption : UIViewController
{
    public LandTypeDesc mLandType;
    public Image mLandTypeImage;
    public Text mPriceText;

    public SpriteClickListener mSpriteListener;
    /// <summary>
    /// Handlers attached here are detached in OnDisable to match.
    /// </summary>
    protected override void OnEnable()
    {
        mSpriteListener.OnSpriteBeginDrag += OnOptionBeginDrag;
        mSpriteListener.OnSpriteEndDrag += OnOptionEndDrag;
    }
    protected override void OnDisable()
    {
        mSpriteListener.OnSpriteBeginDrag -= OnOptionBeginDrag;
        mSpriteListener.OnSpriteEndDrag -= OnOptionEndDrag;
    }

    public void Init(LandTypeDesc info)
    {
        mLandType = info;
        string path = string.Empty;
        // Only IDs 102, 103 and 104 map to an icon; any other ID passes an empty path to
        // SetSprite.
        switch (info.ID)
        {
            case 102:
                path = "icon_field_red";
                break;
            case 103:
                path = "icon_field_silk";
                break;
            case 104:
                path = "icon_field_gold";
                break;
        }

        SetSprite(mLandTypeImage, path);

        {
            bool isEnouth = true;
            // The price is white when coins cover the value and red otherwise; it is set only in
            // Init and does not change when coins change.
            if (UserInfo.instance.coins < mLandType.Value)
                isEnouth = false;

            if (isEnouth)
                mPriceText.color = new Color(1.0f, 1.0f, 1.0f);
            else
                mPriceText.color = new Color(1.0f, 0.0f, 0.0f);

            mPriceText.text = info.Value.ToString();
        }
    }
    private void OnOptionBeginDrag(PointerEventData data)
    {
        Debuger.Log("OnOptionBeginDrag:" + name);
        TMessage.Notify<EnlargeBeginDragMsg>(new EnlargeBeginDragMsg() { iValue = mLandType.ID });
        // Child images are dimmed to 80% grey during the drag and reset to white when it ends.
        Array.ForEach(GetComponentsInChildren<Image>(), r =>
        {
            r.color = new Color(0.8f, 0.8f, 0.8f, 1.0f);
        });
    }

    private void OnOptionEndDrag(PointerEventData data)
    {
        int index = -1;
        // Any hovered object whose name contains - is read as name-index, taking the part after
        // the first dash, so a hovered land-7 gives 7. The last match wins, and -1 means none
        // matched.
        data.hovered.ForEach(go =>
        {
            if (go.name.Contains("-"))
            {
                var str = go.name.Split('-');
                index = int.Parse(str[1]);
            }
        });

        Debuger.LogFormat("OnOptionEndDrag:" + name);
        TMessage.Notify<EnlargeEndDragMsg>(new EnlargeEndDragMsg() { iValue = index });
        Array.ForEach(GetComponentsInChildren<Image>(), r =>
        {
            r.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        });
    }
}
