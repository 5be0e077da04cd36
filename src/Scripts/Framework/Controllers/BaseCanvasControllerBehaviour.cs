/*
 * Gives each canvas controller type T one shared instance, held in a static field that is separate
 * for every closed T. Instance finds it on demand among objects tagged "CanvasController", and
 * Awake registers the first live component so that later duplicates remove themselves.
 */
using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// キャンバス制御のベースクラス.
    /// </summary>
    public abstract class BaseCanvasControllerBehaviour<T> : BaseBehaviour
        where T : BaseCanvasControllerBehaviour<T>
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

                    // Only tagged objects are searched, so a T on an untagged object is never
                    // found here and the getter returns null after the warning.
                    GameObject[] objs = GameObject.FindGameObjectsWithTag("CanvasController");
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
        /// スクリプトのインスタンスがロードされた時の処理.
        /// </summary>
        protected virtual void Awake()
        {
            BootInstance();
        }

        /// <summary>
        /// インスタンスを登録する.
        /// </summary>
        protected void BootInstance()
        {
            // The first component to wake claims the slot; a second copy of T reaches the else
            // branch and destroys only itself, leaving its GameObject alive.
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
                Destroy(this);
            }
        }
    }
}
