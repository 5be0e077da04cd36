/*
 * Generic singleton base for manager components. Instance returns the cached component, or
 * searches objects tagged "GameManager" for a component of type T. Awake registers the first
 * instance, keeps its GameObject across scene loads and destroys duplicate components. The static
 * field exists once per closed generic type, so each T has its own slot.
 */
using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// Game mode base.
    /// </summary>
    public abstract class BaseManagerBehaviour<T> : BaseBehaviour
        where T : BaseManagerBehaviour<T>
    {
        /// <summary>
        /// The instance.
        /// </summary>
        protected static T instance;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    Type type = typeof(T);

                    // If no tagged object has a T component, a warning is logged and null is
                    // returned, and the search repeats on the next access.
                    GameObject[] objs = GameObject.FindGameObjectsWithTag("GameManager");
                    for (int i = 0; i < objs.Length; i++)
                    {
                        instance = (T) objs[i].GetComponent(type);
                        if (instance != null)
                        {
                            return instance;
                        }
                    }

                    Debug.LogWarning(string.Format("{0} is not found", type.Name));
                }

                return instance;
            }
        }

        /// <summary>
        /// Awake this instance.
        /// </summary>
        protected virtual void Awake()
        {
            BootInstance();
            // This runs after BootInstance even for a duplicate, so it acts on the registered
            // instance's object.
            DontDestroyOnLoad(instance.gameObject);
        }

        /// <summary>
        /// Boots the instance.
        /// </summary>
        protected void BootInstance()
        {
            if (instance == null)
            {
                instance = (T) this;
            }

            else if (Instance == this)
            {
                return;
            }

            else
            {
                // Only the duplicate component is destroyed; its GameObject remains.
                Destroy(this);
            }
        }
    }
}
