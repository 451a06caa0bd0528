/*
 * Single-field attribute that looks up a GameObject by name across the scene and returns it or its
 * component of the field's type. It logs a warning when the component is missing and gives null
 * otherwise.
 */
using UnityEngine;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// MonoBehavior(フィールド)にアタッチされた型、指定した名前のゲームオブジェクトのコンポーネントが見つかれば、フィールドにセットする
	/// </summary>
	public class FindComponent : Private.SingleFinder {
		string gameObjectName;

		public FindComponent (string gameObjectName) {
			this.gameObjectName = gameObjectName;
		}

		protected override Object LoadObject (System.Type type) {
			// GameObject.Find returns only active objects.
			var found = GameObject.Find (gameObjectName);
			if (found != null) {
				if (type == typeof(GameObject)) {
					return found;
				}

				var instance = found.GetComponent (type);
				if (instance) {
					return instance;
				}

				Debug.LogWarning (string.Format ("Don't contain component. GameObject Name: {0} Component Type: {1} ", found.name, type));
			}
			return null;
		}
	}
}
