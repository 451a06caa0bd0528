/*
 * Fills an array field, or a generic collection field with one type argument, with the objects
 * LoadObjects returns; when a name is set, only objects with that name are kept.
 */
using System.Collections;
using ObdeNex.AttributeLoader.Private.Child;
using System.Linq;
using System;

namespace ObdeNex.AttributeLoader.Private {
	public class MultipleFinder : CoreFinder {	
		protected override void Load () {	
			System.Type type;
			// Sets the element type: BoxCollider[] and List<BoxCollider> both give BoxCollider,
			// while a two-argument generic such as a dictionary throws.
			if (info.FieldType.IsArray) {
				type = info.FieldType.GetElementType();
			} else if (info.FieldType.IsGenericType) {
				var types = info.FieldType.GetGenericArguments();
				if (types.Length > 1) {
					throw new System.NotSupportedException("Array or IList is supported");
				}
				type = types[0];
			} else {
				throw new System.NotSupportedException("Array or IList is supported");
			}
			
			//フィルター
			System.Collections.Generic.IEnumerable<UnityEngine.Object> result;
			// コンポーネントのName属性に名前が入ってなかったら、指定された型のものを全部とってくる
			if (string.IsNullOrEmpty(name)) {
				result = LoadObjects(type);
			} else {
				// コンポーネントのName属性に名前が入ってたら、該当する名前のものすべてに絞る
				result = LoadObjects(type).Where(one => one.name == name);
			}

			// The array length equals the filtered count, so zero matches gives an empty array,
			// not null.
			if (info.FieldType.IsArray) {
				// フィールドがarrayだったら
				var array = Array.CreateInstance(type, result.Count());
					// 指定した個数だけのobject[]を作成
				
				Array.Copy(result.ToArray(), array, array.Length);
					// 作成したものに見つけたコンポーネントを入れて

				info.SetValue(mono, array);
					// フィールドに設定して
			} else {
				// arrayじゃなかったらListを作成し
				var list = (IList)Activator.CreateInstance(Type.GetType(info.FieldType.AssemblyQualifiedName));
				foreach (var one in result) {
					// みつけたもの詰めて
					list.Add(one);
				}
				info.SetValue(mono, list);
					// フィールドにセット
			}
		}
	}
}
