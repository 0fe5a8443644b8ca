/*
 * Starts one web request coroutine on start and logs its result, and an on-screen button plays the
 * belt effect.
 */
using UnityEngine;
using UnityEngine.Networking;

public class test : MonoBehaviour {
	public Transform target;
	public Transform pathRoot;
	public BeltEffect beltEffect;

	// Use this for initialization
	void Start () {
		StartCoroutine(GameTool.SendWebRequest("www.baidu.com", null,(bool b,UnityWebRequest uwr) => {
			Debug.LogFormat("ret:{0}  {1}", b, uwr.responseCode);
		}));
	}
		
	private void OnGUI() {
		// GUI.Button returns true only during the frame of the click.
		if (GUI.Button(new Rect(10,600,150,80),"Action")) {
			beltEffect.ShowEffect();
		}
	}
}
