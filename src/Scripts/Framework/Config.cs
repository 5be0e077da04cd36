namespace Solleren
{
    /// <summary>
    /// ゲーム全体の設定値.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// 横幅1242を基準にしたキャンバスの縦サイズ(起動時に画面比率から設定される).
        /// </summary>
        public static float SCREEN_CANVAS_SCALER_Y = 2208f;
    }
}
