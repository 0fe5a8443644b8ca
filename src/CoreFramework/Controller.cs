/*
 * Links a scene object to one model and its view component: binding a model subscribes its change
 * and delete callbacks, and unbinding removes them and clears the reference. Deleting the model
 * unbinds the controller and destroys its object at once. Destroying the object by any route also
 * unbinds it, so the model stops calling a dead controller. Typed message subscriptions are passed
 * straight through to TMessage.
 */
#region using

using System;
using UnityEngine;

#endregion

namespace CoreFramework
{
    public abstract class Controller : AbstractController
    {
        protected Controller()
        {
        }

        protected Model model { get; private set; }

        protected ViewBase view { get; private set; }

        public TView ViewInstance<TView>() where TView : ViewBase
        {
            if (view == null)
            {
                // The view is looked up once and then cached. A missing component yields null, and
                // a component that is not a TView makes the cast throw.
                view = gameObject.GetComponent<ViewBase>();
            }
            return (TView)(object)view;
        }

        protected virtual void Awake()
        {
            base.Awake();
        }

        public void BindModel(Model target)
        {
            // A model bound earlier keeps its listeners here, so call UnBindModel before binding
            // another.
            model = target;

            model.AddChangeListener(OnModelChanged);
            model.AddDeleteListener(OnModelDelete);
        }

        public virtual void UnBindModel()
        {
            if (model != null)
            {
                model.RemoveChangeListener(OnModelChanged);
                model.RemoveDeleteListener(OnModelDelete);
                model = null;
            }
        }

        protected virtual void OnModelChanged(NotifyViewType type)
        {
        }

        protected virtual void OnModelDelete()
        {
            UnBindModel();
            DestroyImmediate(gameObject);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            UnBindModel();
        }

        public Model GetModel()
        {
            return model;
        }

        public TModel GetModel<TModel>() where TModel : Model
        {
            return (TModel)(object)model;
        }

        public void AddListener<T>(Action<T> callback) where T : TMessage
        {
            TMessage.AddListener(callback);
        }

        public void RemoveListener<T>(Action<T> callback) where T : TMessage
        {
            TMessage.RemoveListener(callback);
        }

        public void RemoveAllListeners<T>() where T : TMessage
        { 
            TMessage.RemoveAllListeners<T>();
        }
    }
}
