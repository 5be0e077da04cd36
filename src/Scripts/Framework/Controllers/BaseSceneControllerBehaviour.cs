/*
 * Generic singleton base for scene controllers. Instance returns the cached component, or looks
 * one up among objects tagged "SceneController". Awake registers the first instance and destroys
 * duplicate components. Unlike the manager base, Awake here does not mark the object to survive
 * scene loads. The static field exists once per closed generic type.
 */
using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// シーン処理のベースクラス.
    /// </summary>
    public abstract class BaseSceneControllerBehaviour<T> : BaseBehaviour
        where T : BaseSceneControllerBehaviour<T>
    {
        /// <summary>
        /// インスタンス.
        /// </summary>
        protected static T instance;

        /// <summary>
        /// インスタンスにアクセスするためのプロパティ.
        /// </summary>
        /// <value>The instance.</value>
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    Type type = typeof(T);

                    // If no tagged object holds a T component, the warning is logged, null is
                    // returned and the lookup is retried on the next access.
                    GameObject[] objs = GameObject.FindGameObjectsWithTag("SceneController");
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
        /// Awake on script instance.
        /// </summary>
        protected virtual void Awake()
        {
            BootInstance();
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
                // Reached when the cached or looked-up instance is this component, so nothing
                // changes.
                return;
            }

            else
            {
                // Only this component is destroyed; the GameObject stays.
                Destroy(this);
            }
        }
    }
}
