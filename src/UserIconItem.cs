/*
 * Avatar choice in a shared toggle group; its toggle drives the highlight and reports the
 * selection to ModifyUserInfoView.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserIconItem: UIViewController {

    public Toggle toggle;
    public Image iconImg;
    public GameObject highlight;

    public GenderAndIcon info;
    ModifyUserInfoView modifyUserInfoView;

    public void Show( GenderAndIcon gi,  ModifyUserInfoView modifyUserInfoView,ToggleGroup toggleGroup, bool isOn)
    {
        info = gi;
        this.modifyUserInfoView = modifyUserInfoView;
        toggle.group = toggleGroup;
        // Clearing first means setting the wanted state usually changes the value and raises
        // onValueChanged, which calls OnToggle. The branches call OnToggle directly when no change
        // would fire.
        toggle.isOn = false;
        if (isOn)
        {
            if (toggle.isOn)
            {//toggle的引用改变,不会执行这个方法,需要进行一下处理
                OnToggle(true);
            }
            else
            {
                toggle.isOn = true;
            }
        }
        else
        {
            if (toggle.isOn)
            {//toggle的引用改变,不会执行这个方法,需要进行一下处理
                toggle.isOn = false;
            }
            else
            {
                OnToggle(false);
            }

        }
        SetSprite(iconImg, GameTool.GetSpriteNameByGenderAndIndex(gi));
    }
    void OnToggle(bool isOn)
    {

        highlight.SetActive(isOn);
        // The click sound plays only while the item is active in the hierarchy; the selection is
        // reported either way.
        if (isOn && gameObject.activeInHierarchy)
        {
            GameTool.playBttonMus();
        }
        if (isOn)
            modifyUserInfoView.OnIconToggleClick(info);

    }
    void OnEnable()
    {
        toggle.onValueChanged.AddListener(OnToggle);
    }

    void OnDisable()
    {
        toggle.onValueChanged.RemoveListener(OnToggle);
        // The listener is removed before isOn is cleared, so disabling raises no OnToggle.
        toggle.isOn = false;
    }

}
