/*
 * Holds an ad view's base placement as a gravity value and four offsets, and flattens them into
 * one delimited string. Subclasses extend that string by calling this Join first.
 */
using System.Text;

namespace NendUnityPlugin.Layout
{

    internal class NendAdDefaultLayoutParams
    {
		/// <summary>表示位置</summary>
		internal int gravity;
		/// <summary>配置 left</summary>
		internal float left = 0;
		/// <summary>配置 top</summary>
		internal float top = 0;
		/// <summary>配置 right</summary>
		internal float right = 0;
		/// <summary>配置 bottom</summary>
		internal float bottom = 0;

        internal virtual string Join(string delimiter)
        {
            StringBuilder builder = new StringBuilder();
            // Fields always come out in the order gravity, left, top, right, bottom, and whatever
            // reads the string depends on that order. For example, gravity 10 with delimiter ":"
            // and default offsets gives "10:0:0:0:0".
            builder.Append(gravity);
            builder.Append(delimiter);
            builder.Append(left);
            builder.Append(delimiter);
            builder.Append(top);
            builder.Append(delimiter);
            builder.Append(right);
            builder.Append(delimiter);
            builder.Append(bottom);
            return builder.ToString();
        }
    }

}
