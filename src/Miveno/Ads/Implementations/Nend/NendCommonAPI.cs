/*
 * Shares the gravity flags and a lazily created handle to the Android plugin class used by the
 * banner calls. Gravity values are single bits, which are combined with bitwise OR into one
 * integer for the parameter string.
 */
using System;
using UnityEngine;

namespace Miveno.Ads.Implementations.Nend
{
    public static class NendCommonAPI
    {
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

        static internal AndroidJavaClass plugin;

        public static int GetBitGravity(Gravity[] gravity)
        {
            // Starting at zero means an empty array yields 0, and a null array throws when
            // enumerated. Because OR is used, repeats count once: {LEFT, BOTTOM, LEFT} gives 1|8 =
            // 9.
            int bitGravity = 0;
            foreach (Gravity g in gravity)
            {
                bitGravity |= (int)g;
            }
            return bitGravity;
        }

        static internal AndroidJavaClass Plugin
        {
            get
            {
                // The Java class is created once and cached in the static field, so later calls
                // reuse the same handle.
                if (plugin == null)
                {
                    plugin = new AndroidJavaClass("net.nend.unity.plugin.NendPlugin");
                    if (plugin == null)
                    {
                        throw new ApplicationException("AndroidJavaClass(net.nend.unity.plugin.NendPlugin) could not be not found.");
                    }
                }
                return plugin;
            }
        }
    }
}
