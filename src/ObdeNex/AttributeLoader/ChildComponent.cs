using System;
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

		public ChildComponent (string gameObjectName, bool includeInactive = false) {
			InitializeMember (gameObjectName, includeInactive);
		}

		protected override UnityEngine.Object LoadObject (System.Type type) {
			if (type == typeof(GameObject)) {
				if (mono.transform.childCount == 0) {
					return null;
				}
				return mono.transform.GetChild(0).gameObject;
			}
			return mono.GetComponentInChildren (type);
		}

		protected override UnityEngine.Object[] LoadObjects (Type type) {
			return this.LoadObjects (mono, includeInactive, type);
		}
	}
}
