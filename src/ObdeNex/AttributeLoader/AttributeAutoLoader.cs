/*
 * Component that runs the attribute loader over every MonoBehaviour on its GameObject, or over its
 * children too when childs is set. It runs either in Awake or after startFrame frames in Start,
 * and skips components that were already loaded.
 */
using UnityEngine;
using System.Collections;

namespace ObdeNex.AttributeLoader {
	/// <summary>
	/// 属性の自動ローダー.
	/// ガジェットにアタッチすると自動的に対象を参照する。
	/// 他の自動化アプリの様に同じガジェットが複数アタッチされていたらそれぞれ独立して自動ロードする。
	/// 非アクティブなゲームオブジェクトが初めからアタッチされている場合などは、タイミングをStartにして
	/// どこかアクティブな状態からゲームオブジェクトを呼び出して起動してあげましょう。
	/// </summary>
	public sealed class AttributeAutoLoader : MonoBehaviour {
		[SerializeField]bool childs; // 子でも検索する
		[SerializeField]bool includeInactive; // 非アクティブなら子でも検索する
		[SerializeField]LoadTiming loadTiming;
		// ロードタイミング

		[SerializeField]int startFrame = 0; // ロードタイミングをStartにしたときに何フレーム待つか

		enum LoadTiming {
			Awake,
			Start
		}

		void Awake () {
			if (loadTiming == LoadTiming.Awake) {
				AttributeLoader.LoadMultiple (this, true, childs, includeInactive);
			}
		}

		IEnumerator Start () {
			if (loadTiming == LoadTiming.Start) {
				// Waits startFrame frames; zero or a negative value loads on the first Start call
				// without yielding.
				for (int wait = startFrame; 0 < wait; wait--) {
					yield return null;
				}

				AttributeLoader.LoadMultiple (this, true, childs, includeInactive);
			}
		}
	}
}
