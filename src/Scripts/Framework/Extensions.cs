/*
 * Extension methods turn loose text and enum values into Unity types, falling back to a fixed
 * default instead of failing. ToColor for strings tries a hex code first, then a ColorType name
 * through the ColorType overload.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// 拡張メソッド.
    /// </summary>
    public static class Extensions
    {
        #region string

        /// <summary>
        /// "UpperLeft", "MiddleCenter" などの文字列を TextAnchor に変換する.
        /// </summary>
        /// <returns>文字の配置(不明な文字列は UpperLeft).</returns>
        /// <param name="anchorName">配置の名前.</param>
        public static TextAnchor ToTextAnchor(this string anchorName)
        {
            TextAnchor anchor;
            // Enum.TryParse also accepts numeric strings such as "99", so IsDefined rejects values
            // with no named member; null, empty or unknown names fall through to UpperLeft.
            if (Enum.TryParse((anchorName ?? string.Empty).Trim(), true, out anchor)
                && Enum.IsDefined(typeof(TextAnchor), anchor))
            {
                return anchor;
            }

            return TextAnchor.UpperLeft;
        }

        /// <summary>
        /// "#RRGGBB", "#RRGGBBAA" または色の名前("white" など)を Color に変換する.
        /// </summary>
        /// <returns>色(不明な文字列は白).</returns>
        /// <param name="colorStr">色の文字列.</param>
        public static Color ToColor(this string colorStr)
        {
            // The '#' is optional, and the stripped text is reused below as a colour name.
            string hex = (colorStr ?? string.Empty).Trim().TrimStart('#');
            uint rgba;
            if ((hex.Length == 6 || hex.Length == 8)
                && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
            {
                if (hex.Length == 6)
                {
                    // Six digits get a full alpha byte appended, e.g. "FF8000" becomes 0xFF8000FF,
                    // read as r=1, g=128/255≈0.502, b=0, a=1.
                    rgba = (rgba << 8) | 0xFF;
                }

                return new Color(((rgba >> 24) & 0xFF) / 255f,
                    ((rgba >> 16) & 0xFF) / 255f,
                    ((rgba >> 8) & 0xFF) / 255f,
                    (rgba & 0xFF) / 255f);
            }

            ColorType type;
            // Reached for any length other than 6 or 8, or for non-hex text; an unknown name gives
            // white.
            if (Enum.TryParse(hex, true, out type) && Enum.IsDefined(typeof(ColorType), type))
            {
                return type.ToColor();
            }

            return Color.white;
        }

        #endregion

        #region ColorType

        /// <summary>
        /// ColorType を Color に変換する.
        /// </summary>
        /// <returns>色.</returns>
        /// <param name="type">色の種類.</param>
        public static Color ToColor(this ColorType type)
        {
            // Only five members have their own colour; BLACK and any other value take the default
            // branch.
            switch (type)
            {
                case ColorType.WHITE:
                    return Color.white;
                case ColorType.RED:
                    return Color.red;
                case ColorType.BLUE:
                    return Color.blue;
                case ColorType.GREEN:
                    return Color.green;
                case ColorType.YELLOW:
                    return Color.yellow;
                default:
                    return Color.black;
            }
        }

        #endregion

        #region int

        /// <summary>
        /// 月の数字(1〜12)を英語の月名("January" など)に変換する.
        /// </summary>
        /// <returns>月名.</returns>
        /// <param name="month">月.</param>
        public static string ToMonthString(this int month)
        {
            // Invariant culture keeps English names whatever the device locale, e.g. 3 gives
            // "March"; a month below 1 throws.
            return CultureInfo.InvariantCulture.DateTimeFormat.GetMonthName(month);
        }

        #endregion
    }
}
