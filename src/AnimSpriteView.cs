/*
 * Shows or hides this UI view in response to framework messages and runs a repeating half-second
 * coroutine while shown. Listeners are added in OnEnable and removed in OnDisable, so a disabled
 * view receives none of these messages. A main-view message starts the coroutine, and an offline
 * or login message stops every coroutine on this behaviour.
 */
using UnityEngine;
using System.Collections;
using CoreFramework;
using System.Collections.Generic;
using UnityEngine.UI;
public class AnimSpriteView :UIViewController {

	public List<Sprite> AnimSprite;

    protected override void OnEnable()
    {
        this.AddListener<ShowMainViewMsg>(ShowContent);
        this.AddListener<ShowFriendFarmMsg>(HideContent);
        this.AddListener<ShowOfflineMsg>(OffineStopChangIcon);
        this.AddListener<ShowLoginViewMsg>(LoginStopChangIcon);
    }


	protected override void OnDisable()
	{
		this.RemoveListener<ShowMainViewMsg>(ShowContent);
		this.RemoveListener<ShowFriendFarmMsg>(HideContent);
        this.RemoveListener<ShowOfflineMsg>(OffineStopChangIcon);
        this.RemoveListener<ShowLoginViewMsg>(LoginStopChangIcon);
	}

    /// <summary>
    /// Loops forever, yielding every 0.5 seconds, until StopAllCoroutines ends it.
    /// </summary>
    private IEnumerator ChangeIcon()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OffineStopChangIcon(ShowOfflineMsg msg)
    {
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }

    public void LoginStopChangIcon(ShowLoginViewMsg msg)
    {
        StopAllCoroutines();
        Debuger.Log("停止所有协成");
    }

    public void ShowContent(ShowMainViewMsg msg)
    {
        // Each main-view message starts one more instance, and instances accumulate until an
        // offline or login message stops them all.
        StartCoroutine(ChangeIcon());
        base.Show();
    }

    public void HideContent(ShowFriendFarmMsg msg)
    {
        base.Hide();
    }
}
