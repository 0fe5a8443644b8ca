/*
 * Keeps the GameObject carrying this component alive across scene loads, starting from Awake.
 */
using UnityEngine;

/// <summary>
/// 要挂载DDOL的gameobject
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour {
	void Awake ()
	{
        DontDestroyOnLoad(gameObject);
	}
}
