/*
 * Asset base class holding the serialized sprite array that the list and dictionary containers
 * read.
 */
using UnityEngine;

namespace RxTween
{
public abstract class SpriteContainerBase : ScriptableObject {

    [SerializeField]
    protected Sprite[] sprites;

}
}
