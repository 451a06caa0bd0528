/*
 * Single-field loader that searches children. Unnamed, active-only lookups use LoadObject, while
 * named or includeInactive lookups go through LoadObjects and pick one match. Setting IsRecursive
 * to false limits both paths to direct children.
 */
using System;
using System.Linq;
using UnityEngine;
using ObdeNex.AttributeLoader.Private.Child;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// MonoBehavior(フィールド)にアタッチされた型もしくは指定した名前のゲームオブジェクトのコンポーネントが見つかればセットする
	/// 第１引数：指定した名前
	/// 第２引数：非アクティブの場合でもオブジェクトを返すどうか。
	/// </summary>
	public class ChildComponent : Private.SingleFinder {
		public ChildComponent (bool includeInactive = false) {
			InitializeMember (string.Empty, includeInactive);
		}

		public ChildComponent (string gameObjectName, bool includeInactive = false, bool isRequire = false) {
			InitializeMember (gameObjectName, includeInactive);
			this.isRequire = isRequire;
		}

		bool isRequire;

		/// <summary>探すゲームオブジェクトの名前</summary>
		public string Name { get { return name; } set { name = value; } }

		/// <summary>false なら直下の子だけを探す</summary>
		public bool IsRecursive { get; set; } = true;

		protected override void Load () {
			base.Load ();
			// Unity's object truth test treats both null and destroyed objects as missing, so the
			// error is logged in either case.
			if (isRequire && !(info.GetValue (mono) as UnityEngine.Object)) {
				Debug.LogError ("Required child not found. GameObject Name: " + mono.name + " Child Name: " + name + " Field: " + info.Name);
			}
		}

		protected override UnityEngine.Object LoadObject (System.Type type) {
			if (type == typeof(GameObject)) {
				// For GameObject fields, the first direct child is returned whatever its active
				// state, or null when there are no children.
				if (mono.transform.childCount == 0) {
					return null;
				}
				return mono.transform.GetChild(0).gameObject;
			}
			if (!IsRecursive) {
				return LoadObjects (type).FirstOrDefault ();
			}
			// GetComponentInChildren also checks this GameObject itself and skips inactive
			// objects.
			return mono.GetComponentInChildren (type);
		}

		protected override UnityEngine.Object[] LoadObjects (Type type) {
			if (!IsRecursive) {
				// 直下の子のコンポーネントだけ
				return Enumerable.Range (0, mono.transform.childCount).Select (i => mono.transform.GetChild (i))
					.Where (t => includeInactive || t.gameObject.activeInHierarchy)
					.Select (t => type == typeof(GameObject) ? t.gameObject : (UnityEngine.Object)t.GetComponent (type))
					.Where (o => o != null).ToArray ();
			}
			// Searches this GameObject and all of its descendants.
			return this.LoadObjects (mono, includeInactive, type);
		}
	}
}
