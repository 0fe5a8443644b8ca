/*
 * Runs the activity panel, which has a Gzh tab and a Share tab, each a toggle paired with a
 * content root and a red-dot image. InitUi initialises both sub-views and shows each red dot until
 * a per-user PlayerPrefs flag is 1. Turning a toggle on for the first time sets that flag and
 * hides the dot. The toggle handlers show the matching content and restyle the toggle, and all
 * listeners are added in OnEnable and removed in OnDisable.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class ActivityView : UIViewController {
	//按钮
	public Button BackBtn;
	public Toggle GzhTgl,ShareTgl;
	public Tgl_activiy[] tgl_Activiy;
	public override void InitUi()
	{
		Debuger.Log("AcivityInit");
		tgl_Activiy[0].UIRoot.GetComponent<GzhView>().Init();
		tgl_Activiy[1].UIRoot.GetComponent<ShareView>().Init();
		tgl_Activiy[1].UIRoot.GetComponent<ShareView>().isCopyUrl = false;
		// Each key combines a prefix with the user's dbid, so every account on the device keeps
		// its own seen flag.
		if(PlayerPrefs.GetInt("Gzh"+UserInfo.instance.dbid) != 1)
		{
			tgl_Activiy [0].NewImage.gameObject.SetActive (true);
		}
		else
		{
			tgl_Activiy [0].NewImage.gameObject.SetActive (false);
		}
		if(PlayerPrefs.GetInt("Share"+UserInfo.instance.dbid) != 1)
		{
			tgl_Activiy [1].NewImage.gameObject.SetActive (true);
		}
		else
		{
			tgl_Activiy [1].NewImage.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Divisor that turns 0–255 channel values into Unity's 0–1 colour range.
	/// </summary>
	const float sumColor = 255;

	public void Show(ShowActivityViewMsg msg)
	{
		Show();
		// Opening always selects the Share tab, which runs ShareChange if that toggle was off.
		ShareTgl.isOn = true;
	}

	//关闭界面
	void BackBtnClick()
	{
		this.Hide();
	}

	//关掉红点
	void GzhChange(bool ison)
	{
		Debuger.Log("gzl");
		if(PlayerPrefs.GetInt("Gzh"+UserInfo.instance.dbid) != 1 && ison)
		{
			PlayerPrefs.SetInt("Gzh"+UserInfo.instance.dbid, 1);
			tgl_Activiy [0].NewImage.gameObject.SetActive (false);
		}
		// A toggle that is off gets the tint (178, 128, 20)/255, about (0.70, 0.50, 0.08), at full
		// alpha; a toggle that is on is white.
		GzhTgl.targetGraphic.GetComponent<Image>().color = ison ? Color.white : new Color(178 / sumColor,128 / sumColor, 20 / sumColor,255 / sumColor);
		SetToggleActive (tgl_Activiy [0],ison , GzhTgl);
		
	}

	void ShareChange(bool ison)
	{
		if(PlayerPrefs.GetInt("Share"+UserInfo.instance.dbid) != 1 && ison)
		{
			PlayerPrefs.SetInt("Share"+UserInfo.instance.dbid, 1);
			tgl_Activiy [1].NewImage.gameObject.SetActive (false);
		}
		ShareTgl.targetGraphic.GetComponent<Image>().color = ison ? Color.white : new Color(178 / sumColor,128 / sumColor, 20 / sumColor,255 / sumColor);
		SetToggleActive (tgl_Activiy [1],ison,ShareTgl);
	}
	void SetToggleActive(Tgl_activiy tgl_Activiy,bool isAtive,Toggle toggle)
	{
		tgl_Activiy.UIRoot.SetActive(isAtive);
		if(isAtive)
		{
			// Moving the active toggle to the end of its siblings draws it on top; an inactive one
			// goes first, underneath the others.
			toggle.transform.SetAsLastSibling();
		}
		else
		{
			toggle.transform.SetAsFirstSibling();
		}
	}
	
	protected override void OnEnable () {

		base.OnEnable ();
		GzhTgl.onValueChanged.AddListener(this.GzhChange);
		ShareTgl.onValueChanged.AddListener(this.ShareChange);
		
		this.AddListener<ShowActivityViewMsg>(this.Show);
		
		AddButtonListener (BackBtn, this.BackBtnClick);
		
	}
	
	protected override void OnDisable () {

		base.OnDisable ();
		
		GzhTgl.onValueChanged.RemoveListener(this.GzhChange);
		ShareTgl.onValueChanged.RemoveListener(this.ShareChange);
		
		this.RemoveListener<ShowActivityViewMsg>(this.Show);
		
		RemoveButtonListener (BackBtn, this.BackBtnClick);
	}
}
/// <summary>
/// Serializable so each tab's toggle, content root and red-dot image can be set in the inspector
/// array.
/// </summary>
[System.Serializable]
public class Tgl_activiy
{
	public int Id;
	public Toggle toggle;
	public GameObject UIRoot;
	public Image NewImage;
}
