/*
 * Provides empty protected virtual Unity lifecycle methods, so derived controllers override them
 * and can call base instead of hiding them.
 */
using UnityEngine;

namespace CoreFramework
{
    public abstract class AbstractController : MonoBehaviour
    {
        #region Message functions

        protected virtual void Awake()
        {
        }

        protected virtual void Start()
        {
        }

        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        protected virtual void OnDestroy()
        {
        }
        #endregion
    }
}
