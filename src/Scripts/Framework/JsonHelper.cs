using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// JsonUtility で扱えない Json の補助.
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// トップレベルが配列の Json を配列に変換する.
        /// </summary>
        /// <returns>変換した配列.</returns>
        /// <param name="json">配列の Json 文字列.</param>
        public static T[] getJsonArray<T>(string json)
        {
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>("{\"array\":" + json + "}");
            return wrapper.array;
        }

        /// <summary>
        /// 配列を包むためのクラス.
        /// </summary>
        [Serializable]
        private class Wrapper<T>
        {
            public T[] array;
        }
    }
}
