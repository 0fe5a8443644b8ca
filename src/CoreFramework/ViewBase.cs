/*
 * Base of every view component: a controller finds its view as the ViewBase on its object and
 * passes model changes to UpdateView. It adds the helpers the views share: typed message
 * subscriptions passed straight through to TMessage, button listeners, sprite and label setters, the
 * model store and the controller on the same object. SetSprite gives the image a blank sprite named
 * after the sprite name, since the art is not here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoreFramework
{
    public abstract class ViewBase : AbstractController
    {
        public virtual void UpdateView(Model model, NotifyViewType type)
        {
        }

        public void AddListener<T>(Action<T> callback) where T : TMessage => TMessage.AddListener(callback);

        public void RemoveListener<T>(Action<T> callback) where T : TMessage => TMessage.RemoveListener(callback);

        public void RemoveAllListeners<T>() where T : TMessage => TMessage.RemoveAllListeners<T>();

        public void AddButtonListener(Button button, UnityAction call) => button.onClick.AddListener(call);

        public void RemoveButtonListener(Button button, UnityAction call) => button.onClick.RemoveListener(call);

        public void RemoveButtonAllListeners(Button button) => button.onClick.RemoveAllListeners();

        public void SetSprite(Image image, string spriteName) => image.sprite = new Sprite { name = spriteName };

        public void SetSprite(SpriteRenderer renderer, string spriteName) => renderer.sprite = new Sprite { name = spriteName };

        public void SetLabel(Text text, string str) => text.text = str;

        /// <summary>Puts child under parent with zero position and rotation and unit scale.</summary>
        public void SetTransformZero(GameObject child, GameObject parent)
        {
            var t = child.transform;
            t.SetParent(parent.transform);
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }

        public List<T> GetAll<T>() where T : Model => Model.GetAll<T>();

        /// <summary>The controller of type T on this view's object.</summary>
        public T ControllerInstance<T>() where T : Controller => GetComponent<T>();
    }
}
