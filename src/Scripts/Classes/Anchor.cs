/*
 * Holds serializable anchor minimum, maximum and pivot values as separate floats and returns each
 * pair as a Vector2. For example, Min scales Vector2.right by XMin and Vector2.up by YMin, so XMin
 * 0.2 and YMin 0.5 give (0.2, 0.5).
 */
using System;
using UnityEngine;

namespace Solleren
{
    [Serializable]
    public class AnchorsClass
    {
        public float XMin;
        public float XMax;

        public float YMin;
        public float YMax;

        public float PivotX;
        public float PivotY;

        /// <summary>
        /// Minアクセサ.
        /// </summary>
        public Vector2 Min
        {
            get
            {
                return Vector2.right * XMin + Vector2.up * YMin;
            }
        }

        /// <summary>
        /// Maxアクセサ.
        /// </summary>
        public Vector2 Max
        {
            get
            {
                return Vector2.right * XMax + Vector2.up * YMax;
            }
        }

        /// <summary>
        /// Pivotアクセサ.
        /// </summary>
        public Vector2 Pivot
        {
            get
            {
                return Vector2.right * PivotX + Vector2.up * PivotY;
            }
        }
    }
}
