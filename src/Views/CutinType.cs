/*
 * Plays a cut-in: a background bar opens vertically, then a character image and a speech image
 * slide in while a pooled voice clip plays. A finished event fires once the clip's length has
 * passed. Initialize picks the sprites and the voice prefab, Play runs the sequence, and
 * ResetTransform stops it and moves the images back off screen. Play keeps its tweens and its
 * voice timer handle so that ResetTransform can stop them.
 */
using ObdeNex.AttributeLoader;
using UnityEngine;
using System;
using UnityEngine.UI;
using UniRx;
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;


namespace Views
{
    public class CutinType : MonoBehaviour
    {
        [ChildComponent(Name="background", IsRecursive=false)]
        private Image background;
        [ChildComponent(Name="char", IsRecursive=false)]
        private Image charactor;
        [ChildComponent(Name="serif", IsRecursive=false)]
        private Image serif;

        private Subject<Unit> finished;
        private Vector3 charPos;
        private Vector3 serifPos;
        private AudioSource voicePrefab;
        private IDisposable voiceWaitDisposable;
        List<Tweener> list = new List<Tweener>();

        void Awake()
        {
            // The rest positions set in the editor are captured as the targets Play slides back
            // to, so they must be read before ResetTransform moves the images away.
            AttributeLoader.Load(this, true);
            charPos = charactor.transform.localPosition;
            serifPos = serif.transform.localPosition;
            ResetTransform();
        }

        public void ResetTransform()
        {
            foreach (var temp in list)
            {
                temp.Kill();
            }
            if(voiceWaitDisposable != null)
            {
                voiceWaitDisposable.Dispose();
            }
            background.transform.localScale = new Vector3(1f, 0f, 1f);
            // Each image is pushed 1000 units out on the side of its rest position: a charPos.x of
            // -50 gives -1000 and 0 gives +1000, while for the speech image 0 gives -1000.
            charactor.transform.localPosition = new Vector3(1000 * ((charPos.x < 0) ? -1 : 1), charPos.y, charPos.z);
            serif.transform.localPosition = new Vector3(1000 * ((serifPos.x > 0) ? 1 : -1), serifPos.y, serifPos.z);
        }

        public void Initialize(string charactorName, string serifName, string voiceName)
        {
            // Clearing only drops the references; ResetTransform is where earlier tweens are
            // killed and the voice timer is disposed.
            list.Clear();
            voiceWaitDisposable = null;
            charactor.sprite = LoadSprite(charactorName);
            serif.sprite = LoadSprite(serifName);
            voicePrefab = PrefabDictionary.Load("Prefabs/Sound/Voice/" + voiceName).GetComponent<AudioSource>();
        }

        public void Play()
        {
            var background = this.background.transform.DOScaleY(1f, 0.5f);
            list.Add(background);
            background.OnComplete(() =>
            {
                var voice = PoolManager.Pools["Voice"].Spawn(voicePrefab);
                var charactor = this.charactor.transform.DOLocalMove(charPos, 0.5f);
                list.Add(charactor);
                var serif = this.serif.transform.DOLocalMove(serifPos, 0.5f);
                list.Add(serif);
                // The timer starts when the background finishes, so finished arrives about 0.5 s
                // plus the clip length after Play, for example 2.9 s for a 2.4 s clip.
                voiceWaitDisposable = Observable.Timer(TimeSpan.FromSeconds(voice.clip.length)).Subscribe(_ =>
                {
                    OnFinished();
                });
            });
        }

        private Sprite LoadSprite(string name)
        {
            GameObject obj = Resources.Load("TexturePrefabs/"+name) as GameObject;
            SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
            return spriteRenderer.sprite;
        }

        private void OnFinished()
        {
            if (finished != null) { finished.OnNext(Unit.Default); }
        }

        public IObservable<Unit> FinishedAsObservable()
        {
            return finished ?? (finished = new Subject<Unit>());
        }
    }
   
}
