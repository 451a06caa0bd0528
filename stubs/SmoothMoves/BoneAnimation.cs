// Replacement for SmoothMoves (a 2D bone-animation asset): BoneAnimation keeps which clip plays;
// nothing is drawn. CrossFade switches at once (the fade only blends poses, which are not kept).
using UnityEngine;

namespace SmoothMoves
{
    public class BoneAnimation : MonoBehaviour
    {
        public string playingClip { get; private set; }

        public void Play(string clipName) { playingClip = clipName; }
        public void CrossFade(string clipName) { playingClip = clipName; }
        public void CrossFade(string clipName, float fadeLength) { playingClip = clipName; }
        public void Stop() { playingClip = null; }
    }
}
