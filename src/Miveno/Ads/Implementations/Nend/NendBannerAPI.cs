/*
 * Builds the colon-separated parameter string for a banner and forwards banner commands to the
 * Android plugin as static calls by method name. A caller builds the string with MakeParams and
 * passes it to _TryCreateBanner. The caller then uses the GameObject name for show, hide, pause,
 * resume and destroy. Every call goes through NendCommonAPI.Plugin, which loads the Java class on
 * first use.
 */
using System.Text;
using UnityEngine;

namespace Miveno.Ads.Implementations.Nend
{
    public static class NendBannerAPI
    {

        /// <summary>
        /// バナーのサイズ
        /// </summary> 
        public enum BannerSize
        {
            /// <summary>
            /// The size is sent as its integer value, so these numbers, not the names, are what the
            /// plugin receives.
            /// </summary>
            SIZE_320x50 = 0,
            SIZE_320x100 = 1,
            SIZE_300x100 = 2,
            SIZE_300x250 = 3,
            SIZE_728x90 = 4,
        };

        /// <summary>
        /// バナーの表示位置
        /// </summary> 
        public enum Gravity
        {
            LEFT = 1, // 0x00000001
            TOP = 2, // 0x00000002
            RIGHT = 4, // 0x00000004
            BOTTOM = 8, // 0x00000008
            CENTER_VERTICAL = 16, // 0x00000010
            CENTER_HORIZONTAL = 32, // 0x00000020
        };

        public static string MakeParams(string listenerGameObjectName, string apiKey, string spotId, NendCommonAPI.Gravity[] gravity, BannerSize size, bool outputLog = false, int marginTop = 0, int marginBottom = 0, int marginLeft = 0, int marginRight = 0)
        {
            // Field order is name, key, spot, log flag, size, gravity bits, then margins left,
            // top, right, bottom. This differs from the parameter order. For example, listener
            // "Ads", key "k", spot "1", gravity {TOP, CENTER_HORIZONTAL} and SIZE_320x50 with no
            // margins give "Ads:k:1:false:0:34:0:0:0:0".
            StringBuilder builder = new StringBuilder();
            // Values are inserted without escaping, so a ":" inside any argument would add an
            // extra field.
            builder.Append(listenerGameObjectName).Append(":");
            builder.Append(apiKey).Append(":");
            builder.Append(spotId).Append(":");
            builder.Append(outputLog ? "true" : "false").Append(":");
            builder.Append((int)size).Append(":");
            builder.Append(NendCommonAPI.GetBitGravity(gravity)).Append(":");
            builder.Append(marginLeft).Append(":");
            builder.Append(marginTop).Append(":");
            builder.Append(marginRight).Append(":");
            builder.Append(marginBottom);
            return builder.ToString();
        }

        /// <summary>
        /// バナーを作成する
        /// </summary> 
        public static void _TryCreateBanner(string paramString) {
            // The Java method is looked up by this exact name string at runtime.
            NendCommonAPI.Plugin.CallStatic("_TryCreateBanner", paramString);
        }

        /// <summary>
        /// バナーを表示する
        /// </summary> 
        public static void _ShowBanner(string gameObject) {
            // Show, hide, pause, resume and destroy all pass the same single string argument and
            // differ only in the Java method name called.
            NendCommonAPI.Plugin.CallStatic("_ShowBanner", gameObject);
        }

        /// <summary>
        /// バナーを非表示にする
        /// </summary> 
        public static void _HideBanner(string gameObject) {
            NendCommonAPI.Plugin.CallStatic("_HideBanner", gameObject);
        }

        /// <summary>
        /// バナーの広告の受信を再開する
        /// </summary> 
        public static void _ResumeBanner(string gameObject) {
            NendCommonAPI.Plugin.CallStatic("_ResumeBanner", gameObject);
        }

        /// <summary>
        /// バナーの広告の受信を停止する
        /// </summary> 
        public static void _PauseBanner(string gameObject) {
            NendCommonAPI.Plugin.CallStatic("_PauseBanner", gameObject);
        }

        /// <summary>
        /// バナーを削除する
        /// </summary> 
        public static void _DestroyBanner(string gameObject) {
            NendCommonAPI.Plugin.CallStatic("_DestroyBanner", gameObject);
        }


    }
}
