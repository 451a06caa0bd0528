/*
 * Plays a skill cut-in as a MonoBehaviour that registers itself as the shared instance. Awake
 * parses the JSON list of per-skill records and chains the three panels: land's end plays sea,
 * sea's end plays sky, and sky's end or a tap on the foreground fades out. Play picks the record
 * for the skill item, shows the overlay, dims the background and then starts land. The fade-out
 * resets the panels, hides the overlay and emits on the observable from FinishedAsObservable.
 */
using System;
using System.Collections.Generic;

using ObdeNex.AttributeLoader;

using UnityEngine;
using UnityEngine.UI;

using System.Linq;


using MiniJSON;

using UniRx;

using DG;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Views
{
    public class Cutin : MonoBehaviour
    {
        /// <summary>
        /// One JSON record: the skill id and, for each of the three panels, a char, serif and voice
        /// value. A missing key throws KeyNotFoundException, and a value that is not a string
        /// becomes null.
        /// </summary>
        public class CutinSpriteNameData
        {
            public readonly string id;
            public readonly string char1;
            public readonly string char2;
            public readonly string char3;

            public readonly string serifu1;
            public readonly string serifu2;
            public readonly string serifu3;

            public readonly string voice1;
            public readonly string voice2;
            public readonly string voice3;

            public CutinSpriteNameData(Dictionary<string, object> dict)
            {
                id = dict["id"] as string;

                char1 = dict["char_1"] as string;
                char2 = dict["char_2"] as string;
                char3 = dict["char_3"] as string;

                serifu1 = dict["serif_1"] as string;
                serifu2 = dict["serif_2"] as string;
                serifu3 = dict["serif_3"] as string;

                voice1 = dict["voice_1"] as string;
                voice2 = dict["voice_2"] as string;
                voice3 = dict["voice_3"] as string;
            }
        }

        /// <summary>
        /// Holds a JSON array of records; Awake throws InvalidCastException if the top level is not
        /// an array of objects.
        /// </summary>
        [SerializeField]
        private TextAsset json;

        /// <summary>
        /// These fields are bound by AttributeLoader.Load at the start of Awake, before the
        /// subscriptions there use them.
        /// </summary>
        [CurrentComponent]
        private CanvasGroup group;

        [ChildComponent("background")]
        private Image background;

        [ChildComponent("foreground")]
        private Button button;

        [ChildComponent("land")]
        private CutinType land;
        [ChildComponent("sea")]
        private CutinType sea;
        [ChildComponent("sky")]
        private CutinType sky;

        [ChildComponent("Root")]
        private GameObject root;

        /// <summary>
        /// Skill and SkillItem hold the arguments of the latest Play and are not cleared when the
        /// cut-in ends.
        /// </summary>
        public SkillModel Skill { get; private set; }

        private List<CutinSpriteNameData> list = new List<CutinSpriteNameData>();

        public UISkillItem SkillItem { get; private set; }

        /// <summary>
        /// Created only when FinishedAsObservable is first called; until then OnFinished emits
        /// nothing.
        /// </summary>
        private Subject<Unit> finished;

        public static Cutin Instance { get; private set; }

        private void Awake()
        {
            AttributeLoader.Load(this);

			foreach (var a in (List<object>)Json.Deserialize(this.json.text))
			{
				list.Add(new CutinSpriteNameData((Dictionary<string, object>)a));
			}

            // Each subscription is tied to this component with AddTo, so it is disposed when the
            // GameObject is destroyed.
            land.FinishedAsObservable()
                .Subscribe(_ => sea.Play())
                .AddTo(this);
            sea.FinishedAsObservable()
                .Subscribe(_ => sky.Play())
                .AddTo(this);
            sky.FinishedAsObservable()
                .Subscribe(_ => FadeOut())
                .AddTo(this);

            button.OnClickAsObservable()
                .Subscribe(_ => FadeOut())
                .AddTo(this);

            // Starts transparent and inactive; Play makes it visible.
            group.alpha = 0;
            root.SetActive(false);

            // Set last in Awake, so Instance is null until Awake has run, and a later Cutin's
            // Awake replaces it.
            Cutin.Instance = this;
        }

        private void FadeOut()
        {
            Debug.Log("FadeOut ");
            // A fade-out already begun (a tap, then the sky's timer) is not begun again.
            if (!button.interactable)
            {
                return;
            }
            // Disabled first, so a tap during the fade cannot start a second fade-out, and the
            // background dim is stopped, so it cannot start the land panel after it.
            button.interactable = false;
            DOTween.Kill(background);
            // Fades over 0.5 s; the panels are reset and the root deactivated only when the fade
            // completes, so they stay on screen while it fades.
            group.DOFade(0, 0.5f).
                OnComplete(() =>
                {
                    land.ResetTransform();
                    sea.ResetTransform();
                    sky.ResetTransform();
                    group.blocksRaycasts = false;
                    root.SetActive(false);
                    // Emitted after the overlay is hidden, so listeners see the cut-in already
                    // closed.
                    OnFinished();
                });
        }

        public void Play(SkillModel skill, UISkillItem skillItem)
        {
            this.Skill = skill;
            this.SkillItem = skillItem;

			// Each skill id played must have a record in the JSON; otherwise data is null and the
			// Initialize calls below throw NullReferenceException.
			var data = list.Where(a => a.id == skillItem.SkillId).FirstOrDefault();

            // Re-enabling the button reopens FadeOut, which returns early while the button is
            // disabled.
            button.interactable = true;
            group.blocksRaycasts = true;

            group.alpha = 1;
            root.SetActive(true);

            // Reset to transparent black on each play, so the dim below runs from alpha 0 to 0.5
            // over 1 s.
            background.color = new Color(0, 0, 0, 0);

            land.Initialize(data.char1, data.serifu1, data.voice1);
            sea.Initialize(data.char2, data.serifu2, data.voice2);
            sky.Initialize(data.char3, data.serifu3, data.voice3);
            
            // Land starts only after the dim completes, which begins the land, sea and sky chain.
            background.DOColor(new Color(0, 0, 0, 0.5f), 1.0f)
                .OnComplete(() => {
                    land.Play();
                });

        }

        private void OnFinished()
        {
            if (finished != null)
            {
                finished.OnNext(Unit.Default);
            }
        }

        public IObservable<Unit> FinishedAsObservable()
        {
            // Every caller shares one subject, created on the first call.
            return finished ?? (finished = new Subject<Unit>());
        }
    }
}
