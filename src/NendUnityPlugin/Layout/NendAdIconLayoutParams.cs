/*
 * Adds icon settings to the base layout string. Size, spacing flag, title visibility and title
 * colour are appended after the five base fields.
 */
using System.Text;

namespace NendUnityPlugin.Layout
{
    internal class NendAdIconLayoutParams : NendAdDefaultLayoutParams
    {
        /// <summary>余白の有無</summary>
        internal bool isSpaceEnabled = true;

        /// <summary>タイトル表示</summary>
        internal bool isTitleVisible = true;

        /// <summary>タイトルのテキストカラー</summary>
        internal string titleColor = "#000000";

        /// <summary>アイコンサイズ</summary>
        internal int size;
        internal override string Join(string delimiter)
        {
            // Starting from the base string keeps the base fields first. With all defaults and ":"
            // the result is "0:0:0:0:0:0:true:true:#000000".
            StringBuilder builder = new StringBuilder(base.Join(delimiter));
            builder.Append(delimiter);
            builder.Append(size);
            builder.Append(delimiter);
            // The booleans are written as lowercase literals, because bool.ToString() would give
            // "True" and "False".
            builder.Append(isSpaceEnabled ? "true" : "false");
            builder.Append(delimiter);
            builder.Append(isTitleVisible ? "true" : "false");
            builder.Append(delimiter);
            builder.Append(titleColor);
            return builder.ToString();
        }
    }
}
