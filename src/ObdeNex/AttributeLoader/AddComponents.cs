/*
 * Array or list field attribute that adds quantity new components of the element type to the host
 * GameObject on each load; a quantity of zero gives an empty collection.
 */
using System;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// MonoBehavior(フィールド)にアタッチされた型のゲームオブジェクトを指定した数だけ生成し、フィールドにセットする
	/// </summary>
	public class AddComponents : Private.MultipleFinder {
		int quantity;
		public AddComponents(int quantity) {
			this.quantity = quantity;
		}

		protected override UnityEngine.Object[] LoadObjects (Type type) {
			var r = new UnityEngine.Object[quantity];
			for (int i = 0; i < quantity; i++) {
				r [i] = mono.gameObject.AddComponent (type);
			}

			return r;
		}
	}
}
