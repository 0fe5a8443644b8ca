/*
 * The game's text input field.
 */
using UnityEngine.UI;

public class UIInputField : InputField
{
}
