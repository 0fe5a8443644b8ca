/*
 * Base movement component whose virtual Begin and Stop do nothing until a subclass overrides them.
 */
using UnityEngine;

public class CharBehaviour : MonoBehaviour {
	public CharBehaviour () {
	}

	public virtual void Begin () {
	}

	public virtual void Stop () {
	}
}
