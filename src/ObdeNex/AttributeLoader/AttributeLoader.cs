/*
 * Reflects over a component's fields, including those declared in base classes, and lets each
 * loader attribute on them fill its field. A static registry of instance IDs lets callers ask for
 * at most one load per component. The ALLog resource controls an optional warning log for repeats.
 */
using System.Collections.Generic;
using System.Reflection;
using ObdeNex.AttributeLoader.Private;
using UnityEngine;

namespace ObdeNex.AttributeLoader {
	public static class AttributeLoader {
		static ALLog log;
		/// <summary>
		/// Nothing here removes entries, so an ID stays registered for as long as this static state
		/// lives.
		/// </summary>
		static private Dictionary<int, int> instanceIds = new Dictionary<int, int>();

		public static bool IsRegisterd (MonoBehaviour mono) {
			var id = mono.GetInstanceID();
			if (instanceIds.ContainsKey(id)) {
				if (log == null) {
					// Loaded lazily on the first duplicate; when the asset is absent, no warning
					// is shown.
					log = Resources.Load<ALLog>("ALLog");
				}
					
				if (log && log.show) {
					Debug.LogWarning("Already loaded. GameObjectName: " + mono.name + " InstanceID: " + mono.GetInstanceID() + " Component: " + mono.GetType());
				}
				return true;
			}
			instanceIds.Add(id, id);
			return false;
		}

		/// <summary>
		/// MonobehaviourクラスとそれにアタッチされているObdeNex.AttributeLoader.Privateを継承したクラスを解析して、
		/// 該当属性を持ったフィールドに初期値を設定する。
		/// </summary>
		/// <param name="mono">属性情報が設定されているGameObject</param>
		/// <param name="checkRegisterd">すでに初期化したかのチェックを行うか</param>
		public static void Load (MonoBehaviour mono, bool checkRegisterd = false) {
			if (checkRegisterd && IsRegisterd(mono)) {
				return;
			}

			// Visits each base type because GetFields does not return private fields declared in
			// base classes.
			for (var type = mono.GetType (); type != null; type = type.BaseType) {
				foreach (var info in type.GetFields (BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)) {
					foreach (var a in info.GetCustomAttributes (typeof(CoreFinder), false)) {
						// コアクラスを指定フィールドに対してロードを走らせ、指定フィールドにオブジェクトを設定する
						(a as CoreFinder).Load (mono, info);
					}
				}
			}
		}

		public static void LoadMultiple(MonoBehaviour current, bool checkRegisterd, bool childs, bool includeInactive) {
			MonoBehaviour[] monos = null;
			if (childs) {
				monos = current.GetComponentsInChildren<MonoBehaviour>(includeInactive);
			} else {
				monos = current.GetComponents<MonoBehaviour>();
			}

			foreach (var one in monos) {
				Load (one, checkRegisterd);
			}
		}
	}
}
