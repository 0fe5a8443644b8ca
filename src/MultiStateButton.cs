/*
 * Button that shows one sprite per state and plays a click sound when clicked, if sound is
 * enabled. SetState swaps the sprite and, by default, fires the button's onClick, so a
 * programmatic change runs the same click path as a user press.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
[RequireComponent(typeof(Button))]
[RequireComponent(typeof(Image))]
public class MultiStateButton : MonoBehaviour
{
    Button _Button;
    Image _Image;
    public List<Sprite> _StateSprites;
    public int _CurrentState = 0;
    public int _DefaultState = 0;
    bool _IsSettingState;
    // Use this for initialization
    void Awake()
    {
        _Button = GetComponent<Button>();
        _Image = GetComponent<Image>();
        _Button.onClick.AddListener(OnClick);
        SetState(_DefaultState, false);
    }

    void OnClick()
    {
        if (!_IsSettingState)
        {
            _Image.sprite = _StateSprites.GetLoop(_CurrentState, 1);
            _CurrentState = (_CurrentState + 1) % _StateSprites.Count;
        }
        // A missing "soundOn" key reads as 1, so sound is on unless a value of zero or less has
        // been stored.
        var isSound = PlayerPrefs.GetFloat("soundOn", 1) > 0;
        if (isSound)
        {
            Audio.PlayClickOk();
        }
    }

    public void SetState(int nstate, bool isCallEvent = true)
    {
        // Setting the current state again does nothing and fires no event.
        if (nstate == _CurrentState)
        {
            return;
        }
        // nstate must be a valid index into _StateSprites, or the list indexer throws.
        _Image.sprite = _StateSprites[nstate];
        _CurrentState = nstate;

        if (isCallEvent)
        {
            // Invoking onClick runs OnClick, so a programmatic state change also plays the click
            // sound.
            _IsSettingState = true;
            try
            {
                _Button.onClick.Invoke();
            }
            finally
            {
                _IsSettingState = false;
            }
        }
    }
}


/// <summary>
/// A UnityEvent that carries an int argument.
/// </summary>
public class ToggleStateEvent : UnityEvent<int>
{
}
