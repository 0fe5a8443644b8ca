/*
 * Settings panel that fills in the nickname, version, account buttons and sound toggles each time
 * a ShowSettingsViewMsg arrives, and saves toggle changes to PlayerPrefs. Message and button
 * handlers are attached in OnEnable and detached in OnDisable, so they run only while the object
 * is active. The music and sound flags are stored only in PlayerPrefs. Show reloads the toggles
 * and labels from them, and each toggle event saves the new value, updates the label and, for
 * music, starts or stops the background music.
 */
using UnityEngine;
using UnityEngine.UI;
using KBEngine;
using CoreFramework;
using DG.Tweening;


/// <summary>
/// Setting界面
/// </summary>
public class SettingsView : UIViewControllerWithCloseBtn
{

	/// <summary>
	/// 音乐按钮
	/// </summary>
	public Toggle musicToggle;

	/// <summary>
	/// 声音按钮
	/// </summary>
	public Toggle soundToggle;

	/// <summary>
	/// 关于按钮
	/// </summary>
	public Button aboutBtn;

	/// <summary>
	/// 切换账号按钮
	/// </summary>
	public Button changeAccountBtn;

	/// <summary>
	/// 绑定账号按钮
	/// </summary>
	public Button bindAccountBtn;

	/// <summary>
	/// 版本号文本
	/// </summary>
	public Text versionTxt;

	/// <summary>
	/// 音乐文本
	/// </summary>
	public Text musicTxt;

	/// <summary>
	/// 声音文本
	/// </summary>
	public Text soundTxt;

	/// <summary>
	/// 昵称文本
	/// </summary>
	public Text nicknameTxt;

	/// <summary>
	/// 关于界面
	/// </summary>
	public AboutView aboutView;

	/// <summary>
	/// 绑定界面
	/// </summary>
	public BindView bindView;
	/// <summary>
	/// 音乐开关标记
	/// </summary>
	bool musicOn
	{
		get {
			// The flag is stored as a float, and a missing key reads as 1, so music counts as on
			// until the player turns it off.
			return PlayerPrefs.GetFloat ("musicOn", 1) > 0 ? true : false;
		}

		set {
			// Writes 1 for on and 0 for off, which matches the > 0 test in the getter.
			PlayerPrefs.SetFloat ("musicOn", value?1:0);
		}
	}

	/// <summary>
	/// 声音开关标记
	/// </summary>
	bool soundOn
	{
		get {
			// Uses the same encoding as musicOn, so an absent key means sound is on.
			return PlayerPrefs.GetFloat ("soundOn", 1) > 0 ? true : false;
		}

		set {
			PlayerPrefs.SetFloat ("soundOn", value?1:0);
		}
	}

	/// <summary>
	/// 显示
	/// </summary>
	/// <param name="msg">Message.</param>
	public void Show(ShowSettingsViewMsg msg)
	{
		//设置昵称
		nicknameTxt.text = UserInfo.instance.nickname;
		//设置版本号
		versionTxt.text = Gconfig.instance ["version"].ToString ();

		// Guests see the bind button and everyone else sees the switch-account button, so exactly
		// one of the two is visible.
		bool isGuest= GameService.state.loginType == LoginType.guest;
		bindAccountBtn.gameObject.SetActive (isGuest);
		changeAccountBtn.gameObject.SetActive (!isGuest);

		// Setting isOn raises onValueChanged when the value changes, so the toggle handlers below
		// can run during Show.
		musicToggle.isOn = musicOn;
		soundToggle.isOn = soundOn;
		musicTxt.text = musicOn ? "音乐(开)" : "音乐(关)";
		soundTxt.text = soundOn ? "音效(开)" : "音效(关)";
		base.Show();
	}

	/// <summary>
	/// 绑定账号
	/// </summary>
	void BindAccount()
	{
		// UICache.isBindingAccount is set before the bind view is shown and is not cleared in this
		// class.
		UICache.isBindingAccount = true;
		bindView.Show();
	}

	/// <summary>
	/// 切换账号
	/// </summary>
	void ChangeAccount()
	{
		GameTool.GameQuitInitDateToLoginView ();
	}

	/// <summary>
	/// Clears pet models, UI objects and guardians, hides both bubble types, then moves the main
	/// camera back to (2.1, 0, -15).
	/// </summary>
	void InitDate()
	{
		if (UICache.IsFriendToggle) {
			TMessage.Notify<HideFriendListViewMsg> (null, true);
		}
		Model.DeleteAll<PetModel>();
		MonoSingleton<UiManager>.Instance.DeleteUIObj();

		GuardianManager.Clear();

		TMessage.Notify<HideGuardianBubble> (null, true);
		TMessage.Notify<HideLandBubble> (null, true);
		UICache.isGuardianBubble = false;

		Camera.main.transform.position = new Vector3(2.1f,0,-15f);
	}

	/// <summary>
	/// 关于的点击事件
	/// </summary>
	void OnAboutClick()
	{
		aboutView.Show();
	}

	/// <summary>
	/// 音乐开关事件
	/// </summary>
	/// <param name="isOn">是否开启</param>
	void OnMusicToggled(bool isOn)
	{
		GameTool.playBttonMus ();
		Debuger.LogFormat ("isOn:{0} musicOn:{1}", isOn, musicOn);
		// The value is saved and the label changed only on a real change, but the playback branch
		// below follows isOn on every call, so PlayBGM can be called again for an unchanged "on".
		if (isOn != musicOn) {
			musicOn = isOn;
			musicTxt.text = isOn ? "音乐(开)" : "音乐(关)";
			Debuger.Log ("musicOn:" + musicOn);
		}

		if (isOn) {
			Audio.PlayBGM ("backroundAudio1");
		} else {
			Audio.StopBMGMusic ();
		}
	}


	/// <summary>
	/// 声音开关事件
	/// </summary>
	/// <param name="isOn">是否开启</param>
	void OnSoundToggled(bool isOn)
	{
		GameTool.playBttonMus ();
		Debuger.LogFormat("isOn:{0} soundOn:{1}",isOn,soundOn);
		// Only the stored flag and the label change here; this method plays and mutes nothing.
		if (isOn != soundOn) {
			soundOn = isOn;
			soundTxt.text = isOn ? "音效(开)" : "音效(关)";
			Debuger.Log ("soundOn:" + soundOn);
		}
	}

	public void HideBindAccountBtn(HideBindAccountViewMsg msg)
	{
		// Puts the buttons in the same state Show gives a non-guest: switch-account visible, bind
		// hidden.
		changeAccountBtn.gameObject.SetActive (true);
		bindAccountBtn.gameObject.SetActive (false);
	}

	public void HideSettingView(HideSettingViewMsg msg)
	{
		// Also hides the about and bind subviews, so neither stays open after the panel closes.
		Hide ();
		this.aboutView.Hide();
		this.bindView.Hide ();
	}

	public override void Hide ()
	{
		base.Hide ();
	}

	protected override void OnEnable ()
	{
		base.OnEnable ();
		// Each registration here has a matching removal in OnDisable, which keeps handlers from
		// stacking up across repeated enables.
		AddListener<ShowSettingsViewMsg> (Show);
		AddListener<HideSettingViewMsg> (HideSettingView);
		AddListener<HideBindAccountViewMsg> (HideBindAccountBtn);
		AddButtonListener(bindAccountBtn, BindAccount);
		AddButtonListener(changeAccountBtn, ChangeAccount);
		AddButtonListener(aboutBtn, OnAboutClick);
		musicToggle.onValueChanged.AddListener(OnMusicToggled);
		soundToggle.onValueChanged.AddListener(OnSoundToggled);
	}

	protected override void OnDisable ()
	{
		base.OnDisable ();
		RemoveListener <HideBindAccountViewMsg>(HideBindAccountBtn);
		RemoveListener <HideSettingViewMsg>(HideSettingView);
		RemoveListener<ShowSettingsViewMsg>(Show);

		RemoveButtonListener(bindAccountBtn, BindAccount);
		RemoveButtonListener(changeAccountBtn, ChangeAccount);
		RemoveButtonListener(aboutBtn, OnAboutClick);
		musicToggle.onValueChanged.RemoveListener(OnMusicToggled);
		soundToggle.onValueChanged.RemoveListener(OnSoundToggled);
	}


}
