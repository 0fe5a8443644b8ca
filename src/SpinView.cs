/*
 * Shows and hides overlay pieces in response to messages. The communication spinner shows or hides
 * the whole view and brings it to the front. Friend-farm loading swaps loadingFriendFarmObj with
 * ImageMask, and the black mask is toggled on its own. Listeners are added in OnEnable and removed
 * in OnDisable.
 */
using UnityEngine;
using CoreFramework;
using UnityEngine.UI;
using UnityEngine.Events;


public class SpinView : UIViewController
{

    public SpriteAnimation spriteAnimation;

    public GameObject loadingFriendFarmObj;

    public GameObject blackmaskObj;
    public GameObject ImageMask;

    public bool isPortrait;

    /// <summary>
    /// True when isPortrait matches ARView.isShowing: a portrait instance while AR is showing, or a
    /// non-portrait one while it is not.
    /// </summary>
    private bool needShow { get { return (isPortrait && ARView.isShowing) || (!isPortrait && !ARView.isShowing); } }


    protected override void OnEnable()
    {
        Debuger.Log("spinView onenable");
        base.OnEnable();

        AddListener<ShowComunicationSpinMsg>(OnShowComunicationSpinMsg);
        AddListener<HideComunicationSpinMsg>(OnHideComunicationSpinMsg);


        AddListener<ShowLoadingFriendFarmMsg>(OnShowLoadingFriendFarmMsg);
        AddListener<HideLoadingFriendFarmMsg>(OnHideLoadingFriendFarmMsg);


        AddListener<ShowMaskMsg>(OnShowMaskMsg);
        AddListener<HideMaskMsg>(OnHideMaskMsg);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        RemoveListener<ShowComunicationSpinMsg>(OnShowComunicationSpinMsg);
        RemoveListener<HideComunicationSpinMsg>(OnHideComunicationSpinMsg);

        RemoveListener<ShowLoadingFriendFarmMsg>(OnShowLoadingFriendFarmMsg);
        RemoveListener<HideLoadingFriendFarmMsg>(OnHideLoadingFriendFarmMsg);

        RemoveListener<ShowMaskMsg>(OnShowMaskMsg);
        RemoveListener<HideMaskMsg>(OnHideMaskMsg);

    }



    public void OnShowComunicationSpinMsg(ShowComunicationSpinMsg msg)
    {
        Show();
        transform.SetAsLastSibling();
    }


    void OnHideComunicationSpinMsg(HideComunicationSpinMsg msg)
    {
        Hide();
    }

    void OnShowLoadingFriendFarmMsg(ShowLoadingFriendFarmMsg msg)
    {
        // Showing the loading object hides ImageMask, and the hide handler reverses both, so these
        // two handlers keep them opposite. Unlike the spinner, this path does not call Show.
        loadingFriendFarmObj.SetActive(true);
        ImageMask.SetActive(false);
        transform.SetAsLastSibling();
    }

    void OnHideLoadingFriendFarmMsg(HideLoadingFriendFarmMsg msg)
    {
        loadingFriendFarmObj.SetActive(false);
        ImageMask.SetActive(true);
    }

    void OnShowMaskMsg(ShowMaskMsg msg)
    {
        blackmaskObj.SetActive(true);
    }

    void OnHideMaskMsg(HideMaskMsg msg)
    {
        blackmaskObj.SetActive(false);
    }

}
