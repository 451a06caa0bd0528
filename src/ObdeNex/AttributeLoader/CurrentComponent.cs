/*
 * Single-field attribute that reads a component of the field's type from the host GameObject. With
 * addIfNotExists set, it adds the component when none is found; otherwise the field gets null.
 */
using System;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// MonoBehavior(フィールド)にアタッチされた型のゲームオブジェクトのコンポーネントが見つかればフィールドにセットする
	/// １，見つからなかったら、addIfNotExistsがtrueだったらゲームオブジェクトにaddComponentしてフィールドにセットする
	/// ２，見つからなかったら、addIfNotExistsがfalseだったら何もしない
	/// </summary>
	public class CurrentComponent : Private.SingleFinder {
		bool addIfNotExists;

		public CurrentComponent () {
			addIfNotExists = false;
		}

		public CurrentComponent(bool addIfNotExists) {
			this.addIfNotExists = addIfNotExists;
		}
		
		protected override UnityEngine.Object LoadObject (System.Type type) {
			var o = mono.GetComponent (type);
			if (o == null && addIfNotExists) {
				return mono.gameObject.AddComponent (type);
			}
			return o;
		}
	}
}
