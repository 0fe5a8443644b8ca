/*
 * When the component starts, registers its transform with ETCInput for up to two named axes so
 * those axes drive it directly; an empty axis name is skipped.
 */
using UnityEngine;

[AddComponentMenu("EasyTouch Controls/Set Direct Action Transform ")]
public class ETCSetDirectActionTransform : MonoBehaviour {

	public string axisName1 = "";
	public string axisName2 = "";

	public ETCSetDirectActionTransform(){
	}

	// Use this for initialization
	void Start () {
		if (!string.IsNullOrEmpty (axisName1)) {
			ETCInput.SetAxisDirecTransform(axisName1, transform);
		}
		
		if (!string.IsNullOrEmpty (axisName2)) {
			ETCInput.SetAxisDirecTransform(axisName2, transform);
		}
	}
}
