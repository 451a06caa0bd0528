/*
 * Fills one field with an object of the field's type. It uses the first named match, or the first
 * of all matches when inactive objects are included, or otherwise LoadObject's result.
 */
using System;
using ObdeNex.AttributeLoader.Private.Child;

namespace ObdeNex.AttributeLoader.Private {
	public class SingleFinder : CoreFinder {
		protected override void Load () {
			//load by component name.
			if (string.IsNullOrEmpty(name)) {
				// コンポーネントのName属性に名前が入ってなかったら
				if (includeInactive) {
					// includeInactive(非アクティブなものを含むかどうか)が指定されていたら
					// とりあえず、見つけられる分が全部入った配列を取ってきて、最初の一つを使う
					foreach (UnityEngine.Object o in LoadObjects (info.FieldType)) {
						info.SetValue (mono, o);
						break;
					}
				} else {
					// Assigns the result even when it is null, replacing any serialized value.
					info.SetValue (mono, LoadObject (info.FieldType));
				}
			} else {
				//check equal name. 名前の指定があったら、名前を比較して一致したらセットする
				foreach (UnityEngine.Object o in LoadObjects (info.FieldType)) {
					if (o.name == name) {
						info.SetValue (mono, o);
						break;
					}
				}
			}		
		}
	}
}
