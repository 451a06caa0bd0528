/*
 * Field attribute that adds a fresh component of the field's type to the host GameObject on each
 * load.
 */
using UnityEngine;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// MonoBehavior(フィールド)にアタッチされた型のゲームオブジェクトを生成し、セットする
	/// </summary>
	public class AddComponent : Private.SingleFinder {
		protected override Object LoadObject (System.Type type) {
			return mono.gameObject.AddComponent(type);
		}
	}
}
