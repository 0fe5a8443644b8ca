/*
 * Plays a short effect when a chosen UserInfo value changes. It subscribes to
 * UserInfo.onEcomomicsChanged while enabled and, on a matching name, turns on the sibling Image,
 * starts its SpriteAnimation and schedules the Image to be turned off again 1.7 seconds later.
 */
using System.Reflection;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;


public class EcononmicImg : UIView
{
    UserInfo userInfo
    {
        get { return UserInfo.instance; }
    }

    public string fieldName;
    public string propertyName;
    public string prefixStr;

    PropertyInfo _propertyInfo;

    PropertyInfo propertyInfo
    {
        get
        {
            if (_propertyInfo == null)
            {
                _propertyInfo = typeof(UserInfo).GetProperty(propertyName);
            }

            return _propertyInfo;
        }
    }

    FieldInfo _fieldInfo;

    FieldInfo fieldInfo
    {
        get
        {
            if (_fieldInfo == null)
            {
                _fieldInfo = typeof(UserInfo).GetField(fieldName);
            }

            return _fieldInfo;
        }
    }

    SpriteAnimation _spriteAni;
    SpriteAnimation spriteAnimation
    {
        get
        {
            if (!_spriteAni)
            {
                _spriteAni = GetComponent<SpriteAnimation>();
            }

            return _spriteAni;
        }
    }

    protected override void OnEnable()
    {
        UserInfo.onEcomomicsChanged += OnUserInfoChanged;
    }

    protected override void OnDisable()
    {
        UserInfo.onEcomomicsChanged -= OnUserInfoChanged;
    }

    bool IsProperty()
    {
        return !propertyName.IsNullOrEmpty();
    }

    void OnUserInfoChanged(string _propertyName)
    {
        if (_propertyName != propertyName)
            return;
        OpenImage();

    }

    void OpenImage()
    {
        // An already enabled Image means an effect is still running, so repeated events within the
        // 1.7 seconds neither restart the animation nor queue extra Invoke calls.
        if (gameObject.GetComponent<Image>().enabled)
            return;
        gameObject.GetComponent<Image>().enabled = true;
        spriteAnimation.play();
        // Invoke finds CloseImage by its string name, so renaming that method would silently stop
        // the Image from being hidden.
        Invoke("CloseImage", 1.7f);
        
    }

    void CloseImage()
    {
        gameObject.GetComponent<Image>().enabled = false;
    }
    
}
