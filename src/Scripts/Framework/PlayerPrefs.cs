namespace Solleren
{
    /// <summary>
    /// セーブデータの読み書き(UnityEngine.PlayerPrefs に保存する).
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// 全削除後にまだ何も保存していないか.
        /// </summary>
        private static bool s_IsDeleted;

        #region Int

        /// <summary>
        /// 整数を取得する.
        /// </summary>
        /// <returns>保存されている値.</returns>
        /// <param name="key">キー.</param>
        /// <param name="defaultValue">保存されていない時の値.</param>
        public static int GetInt(string key, int defaultValue)
        {
            return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// 整数を設定する.
        /// </summary>
        /// <param name="key">キー.</param>
        /// <param name="value">値.</param>
        public static void SetInt(string key, int value)
        {
            s_IsDeleted = false;
            UnityEngine.PlayerPrefs.SetInt(key, value);
        }

        #endregion

        #region Bool

        /// <summary>
        /// 真偽値を取得する(0/1 の整数で保存).
        /// </summary>
        /// <returns>保存されている値.</returns>
        /// <param name="key">キー.</param>
        /// <param name="defaultValue">保存されていない時の値.</param>
        public static bool GetBool(string key, bool defaultValue)
        {
            return GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        /// <summary>
        /// 真偽値を設定する(0/1 の整数で保存).
        /// </summary>
        /// <param name="key">キー.</param>
        /// <param name="value">値.</param>
        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        #endregion

        #region Save / Delete

        /// <summary>
        /// 変更をディスクに書き込む.
        /// </summary>
        public static void Flush()
        {
            UnityEngine.PlayerPrefs.Save();
        }

        /// <summary>
        /// 全てのデータを削除して書き込む.
        /// </summary>
        public static void DeleteAll()
        {
            UnityEngine.PlayerPrefs.DeleteAll();
            UnityEngine.PlayerPrefs.Save();
            s_IsDeleted = true;
        }

        /// <summary>
        /// 全削除が完了しているか.
        /// </summary>
        /// <returns><c>true</c> 全削除後にまだ何も保存していない時.</returns>
        public static bool IsDeleted()
        {
            return s_IsDeleted;
        }

        #endregion
    }
}
