/*
 * Shows one UserInfo value as a label. While enabled it listens to UserInfo.onEcomomicsChanged,
 * and when the changed name matches propertyName it reads the member by reflection: the property
 * if propertyName is set, otherwise the field named by fieldName. It writes the value, after
 * prefixStr, into the sibling Text. Values of 100,000,000 or more are divided by that amount and
 * shown with two decimals and the 亿 suffix, and the reflection lookups and the Text are fetched
 * once and cached.
 */
using System;
using System.Reflection;
using CoreFramework;
using UnityEngine;
using UnityEngine.UI;


public class EconomicText : UIView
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
                // GetProperty returns null when UserInfo has no public property of this name, so
                // the null check then repeats the lookup on each access.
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

    Text _text;

    Text text
    {
        get
        {
            if (!_text)
            {
                _text = GetComponent<Text>();
            }

            return _text;
        }
    }

    protected override void OnEnable()
    {
        // Subscribing here and removing in OnDisable stops a disabled label from updating; the
        // text is not refreshed on enable, only on the next change event.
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
        // Events for other members are ignored, and the match is always against propertyName, even
        // when the value is read from the field.
        if (!_propertyName.Equals(propertyName))
            return;
        // Type and value come from the same member, so the casts below match the boxed value's
        // actual type.
        var type = IsProperty() ? propertyInfo.PropertyType : fieldInfo.FieldType;
        object value = IsProperty() ? propertyInfo.GetValue(userInfo, null) : fieldInfo.GetValue(userInfo);
        // Any other member type falls through every branch and leaves the text unchanged.
        if (type == typeof(long))
        {
            long num = (long) value;
            if (num >= 100000000)
            {
                // Example: 250,000,000 with prefix "x" gives "x2.50亿".
                text.text = string.Format("{0}{1:F2}亿", prefixStr, num / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, num);
            }
        }
        else if (type == typeof(int))
        {
            int num = (int) value;
            if (num >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, num / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, num);
            }
        }
        else if (type == typeof(float))
        {
            float num = (float) value;
            if (num >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, num / 100000000.0);
            }
            else
            {
                // Floats below the threshold always show two decimals, unlike the long, int and
                // double branches.
                text.text = string.Format("{0}{1:F2}", prefixStr, num);
            }
        }
        else if (type == typeof(double))
        {
            double num = (double) value;
            if (num >= 100000000)
            {
                text.text = string.Format("{0}{1:F2}亿", prefixStr, num / 100000000.0);
            }
            else
            {
                text.text = string.Format("{0}{1}", prefixStr, num);
            }
        }

    }
}
