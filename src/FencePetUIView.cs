/*
 * Overlay above a fenced pet that tracks the pet's world position on the canvas. UpdateView takes
 * a PetModel only on reset; later update or hide notifications redraw from the stored model.
 * RefreshUI shows a countdown with progress, a harvest button, or hides the view, according to
 * petModel.uiState, and then repositions it. Update repositions it again while the camera moves.
 */
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;

public class FencePetUIView : UIViewController
{
    public Text remainTimeTxt;
    public Slider remaimProgressBar;
    public Button harvestHandBtn;

    RectTransform _rt;

    RectTransform rt
    {
        get
        {
            if (!_rt)
            {
                _rt = content.transform as RectTransform;
            }

            return _rt;
        }
    }

    PetModel petModel;

    public override void UpdateView(Model model, NotifyViewType type)
    {
        if (type == NotifyViewType.reset)
        {
            petModel = (PetModel) model;
            RefreshUI();
        }
        else if (type == NotifyViewType.update || type == NotifyViewType.hide)
        {
            RefreshUI();
        }
    }

    void OnHarvestClick()
    {
        Debuger.Log("OnHarvest click, pet uuid : " + petModel.uuid);
        // The harvest is handled by the model's OnClick.
        petModel.OnClick();
    }

    void RefreshUI()
    {
        // Show and Hide run only when isShow differs, so repeated refreshes do not toggle the view
        // again. Any other state leaves visibility unchanged.
        switch (petModel.uiState)
        {
            case FencePetUIState.showCountdown:
                remainTimeTxt.gameObject.SetActive(true);
                remaimProgressBar.gameObject.SetActive(true);
                harvestHandBtn.gameObject.SetActive(false);
                remainTimeTxt.text = petModel.remainTimeStr;
                remaimProgressBar.value = petModel.harvestProgress;

                if (!isShow)
                {
                    Show();
                }

                break;
            case FencePetUIState.showHarvest:
                remainTimeTxt.gameObject.SetActive(false);
                remaimProgressBar.gameObject.SetActive(false);
                harvestHandBtn.gameObject.SetActive(true);
                if (!isShow)
                {
                    Show();
                }

                break;
            case FencePetUIState.hideCountdown:
                if (isShow)
                {
                    Hide();
                }

                break;
            default:
                break;
        }

        //positionOffset的x和y设为0即可适配不同分辨率，仅根据缩放比例进行适配
        Vector2 positionOffset = new Vector2(0, CameraManager.scaledRate * 60);
        rt.anchoredPosition = Utils.GetCanvasPosByWorld(petModel.worldPos, CanvasManager.Instance.canvas, positionOffset);
    }

    void Update()
    {
        // Repositions only while the camera is moving and the transform's hasChanged flag is set.
        if (CameraManager.IsMoveCamera && rt.hasChanged)
        {
            Vector2 positionOffset = new Vector2(0, CameraManager.scaledRate * 60);
            rt.anchoredPosition = Utils.GetCanvasPosByWorld(petModel.worldPos, CanvasManager.Instance.canvas, positionOffset);
        }
    }

    protected override void OnEnable()
    {
        AddButtonListener(harvestHandBtn, OnHarvestClick);
    }

    protected override void OnDisable()
    {
        RemoveButtonListener(harvestHandBtn, OnHarvestClick);
    }
}
