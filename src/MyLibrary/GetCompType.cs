/*
 * Returns the given component if it is already set. Otherwise it searches the listed game objects
 * in order and returns the first matching component, or null when none has one or the list is
 * empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 
namespace MyLibrary
{
	public class GetCompType
	{
		/// <summary>
		/// 対象のゲームオブジェクトからを指定したコンポーネントを取得する
		/// </summary>
		/// <returns>
		/// 指定したコンポーネント
		/// 見つからない場合はnullを返す
		/// </returns>
		public static T GetType<T>(T defaultValue, IList<GameObject> list) where T : Component{
		    
		    //コンポーネントが取得できていれば、そのまま返す
		    if(defaultValue != null ) return defaultValue;
		    
		    //データオブジェクトのすべてからコンポーネントを取得する
		    foreach (var data in list)
		    {
		        var comp = data.GetComponent<T>();
		        
		        if( comp != null ) return comp;
		    }
		    
		    //見つからない場合はNULLを返す
		    return null;
		}
	}
}
