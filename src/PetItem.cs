/*
 * Declares a MonoBehaviour with private pet id, icon, name and count fields and empty Start,
 * Update and Show methods.
 */
using UnityEngine;
using UnityEngine.UI;
public class PetItem : MonoBehaviour {
    private int petId;
    private string petIcon;
    private string petName;
    private string petNum;

    void Start() {

    }

    void Update() {

    }

    public void Show() {

    }
}
