/*
 * Looks up a nend banner or icon component by the name of the GameObject that carries it. Both
 * public methods delegate to one generic helper constrained to NendAd.
 */
using UnityEngine;

namespace NendUnityPlugin.Common
{
    /// <summary>
    /// Nend Unity 拡張機能のユーティリティクラス
    /// </summary>
    public class NendUtils
    {
        /// <summary>
        /// GameObject名を引数にバナー広告GameObjectのNendAdBannerを返却します
        /// </summary>
        /// <returns>NendAdBanner</returns>
        public static NendUnityPlugin.AD.NendAdBanner GetBannerComponent(string gameObjectName)
        {
            return GetNendComponent<NendUnityPlugin.AD.NendAdBanner>(gameObjectName);
        }

        /// <summary>
        /// GameObject名を引数にアイアイコン広告GameObjectのNendAdIconを返却します
        /// </summary>
        /// <returns>NendAdIcon</returns>
        public static NendUnityPlugin.AD.NendAdIcon GetIconComponent(string gameObjectName)
        {
            return GetNendComponent<NendUnityPlugin.AD.NendAdIcon>(gameObjectName);
        }

        private static T GetNendComponent<T>(string gameObjectName) where T : NendUnityPlugin.AD.NendAd
        {
            // GameObject.Find searches only active objects, so an inactive ad object or an unknown
            // name both give null. A found object that lacks the component also gives null from
            // GetComponent.
            GameObject gameObject = GameObject.Find(gameObjectName);
            if (null != gameObject)
            {
                return gameObject.GetComponent<T>();
            }
            else
            {
                return null;
            }
        }
    }
}
