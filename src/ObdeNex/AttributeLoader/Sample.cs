/*
 * Shows each loader attribute on a component derived from AttributeLoaderBaseBehaviour, so all of
 * these fields are filled once in its Awake. Each attribute searches on its own. Several fields
 * query BoxColliders from different places to show how the variants differ.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ObdeNex.AttributeLoader {
	public class Sample : AttributeLoaderBaseBehaviour {
		[SerializeField][TagComponent("MainCamera")]Camera mainCamera; // 「MainCamera」 とタグ付けされているゲームオブジェクトのカメラコンポーネント
		[SerializeField][TagComponent("Player")]BoxCollider tagPlayer; // 「Player」 とタグ付けされているゲームオブジェクトのBoxCollider
		[SerializeField][TagComponents("Player")]BoxCollider[] tagPlayers; // 「Player」 とタグ付けされているゲームオブジェクトのBoxCollider配列

		[SerializeField][CurrentComponent]Transform transform_; // 自分自身の「Transformコンポーネント」 
		/// <summary>
		/// Adds a BoxCollider to this object when it has none; the unnamed child searches below can
		/// also find it, since they include this object.
		/// </summary>
		[SerializeField][CurrentComponent(true)]BoxCollider boxCollider; // 自分自身の「BoxColliderコンポーネント」
		/// <summary>
		/// The element type Component matches every component, this one included.
		/// </summary>
		[SerializeField][CurrentComponents]Component[] components; // 自分たちすべての「任意の型」のコンポーネント
		[SerializeField][AddComponent]SpriteRenderer SpriteRenderer; // 自分に「SpriteRenderer」を追加する
		/// <summary>
		/// Five components per field, counting the list below: ten new AudioSources are added per
		/// load.
		/// </summary>
		[SerializeField][AddComponents(5)]AudioSource[] audioSourcesArray; // 自分に「AudioSource」を5個追加する
		[SerializeField][AddComponents(5)]List<AudioSource> audioSoucesList; // 自分に「AudioSource」を5個追加する

		[SerializeField][ParentComponent(false)]BoxCollider parent; // 親に設定されているBoxCollider
		[SerializeField][ParentComponents(false)]BoxCollider[] parentArray; // 親に設定されているBoxColliderの配列(1つ以上になることはないが、プログラム上のルールとして配列で設定する」
		[SerializeField][ParentComponents(false)]List<BoxCollider> parentList; // 親に設定されているBoxColliderのリスト(1つ以上になることはないが、プログラム上のルールとして配列で設定する」

		[ParentComponent("Root", false)][SerializeField]BoxCollider rootName; // 親に設定されている「Root」とついたゲームオブジェクトにセットされているBoxCollider
		[SerializeField][ParentComponent("Parent", false)]BoxCollider parentName; // 親に設定されている「Parent」とついたゲームオブジェクトにセットされているBoxCollider
		[SerializeField][ParentComponents("Parent", false)]BoxCollider[] parentNameArray; // 親に設定されている「Parent」とついたゲームオブジェクトにセットされているBoxCollider配列(1つ以上になることはないが、プログラム上のルールとして配列で設定する」
		[ParentComponents("Parent", false)][SerializeField]List<BoxCollider> parentNameList; // 親に設定されている「Parent」とついたゲームオブジェクトにセットされているBoxColliderリスト(1つ以上になることはないが、プログラム上のルールとして配列で設定する」

		/// <summary>
		/// Unnamed and active-only, so this uses GetComponentInChildren, which may return a
		/// collider on this object itself.
		/// </summary>
		[ChildComponent(false)][SerializeField] BoxCollider childNoName; // すべての子供たちの中からBoxColliderを持つゲームオブジェクトのBoxCollider
		/// <summary>
		/// The array and the list receive the same objects: the colliders on this object and on
		/// every active descendant.
		/// </summary>
		[SerializeField][ChildComponents(false)]BoxCollider[] childNoNameArray; // すべての子供たちの中からBoxColliderを持つゲームオブジェクトのBoxCollider配列
		[ChildComponents(false)][SerializeField]List<BoxCollider> childNoNameList; // すべての子供たちの中からBoxColliderを持つゲームオブジェクトのBoxColliderリスト
		/// <summary>
		/// Including inactive objects switches to the first result of the full child search.
		/// </summary>
		[ChildComponent(true)][SerializeField]BoxCollider childNoNameInActive; // すべての子供たちの中からBoxColliderを持つ非アクティブを含めたゲームオブジェクトのBoxCollider
		[SerializeField][ChildComponents(true)]BoxCollider[] childNoNameInActiveArray; // すべての子供たちの中からBoxColliderを持つ非アクティブを含めたゲームオブジェクトのBoxCollider配列
		[SerializeField][ChildComponents(true)]List<BoxCollider> childNoNameInActiveList; // すべての子供たちの中からBoxColliderを持つ非アクティブを含めたゲームオブジェクトのBoxColliderリスト

		/// <summary>
		/// Named lookup that takes the first collider whose GameObject is named Child2; with no
		/// match, the serialized value stays.
		/// </summary>
		[SerializeField][ChildComponent("Child2", false)]BoxCollider child2Name; // すべての子供たちの中から「Child2」というゲームオブジェクトにセットされているBoxCollider

		[SerializeField][ChildComponent("Child", false)]BoxCollider childName; // すべての子供たちの中から「Child」というゲームオブジェクトのBoxCollider
		/// <summary>
		/// Keeps only colliders on objects named Child; the array is empty if there are none.
		/// </summary>
		[ChildComponents("Child", false)][SerializeField]BoxCollider[] childNameArray; // すべての子供たちの中から「Child」というゲームオブジェクトにセットされているBoxCollider配列
		[ChildComponents("Child", false)][SerializeField]List<BoxCollider> childNameList; // すべての子供たちの中から「Child」というゲームオブジェクトにセットされているBoxColliderリスト
		/// <summary>
		/// Named searches always use LoadObjects, so here includeInactive decides whether inactive
		/// Child objects qualify.
		/// </summary>
		[SerializeField][ChildComponent("Child", true)]BoxCollider childNameInActive; // すべての子供たちの中から「Child」というゲームオブジェクトにセットされているBoxCollider
		[ChildComponents("Child", true)][SerializeField]BoxCollider[] childNameInActiveArray; // すべての子供たちの中から「Child」というゲームオブジェクトにセットされているBoxCollider配列
		[SerializeField][ChildComponents("Child", true)]List<BoxCollider> childNameInActiveList; // すべての子供たちの中から「Child」というゲームオブジェクトにセットされているBoxColliderリスト

		[SerializeField][ResourcesObject("Text/TestText")]TextAsset text;
		[SerializeField][ResourcesObjects("Characters/Staff01")]Sprite[] sprites;
	}
}
