/*
 * Plays a scripted story scene one line at a time. Play resets the view, takes the story from the
 * loader or from a bundled JSON text asset, and shows the first line. Each later tap either
 * completes the text being typed or calls NextLine. NextLine loads sound, background and character
 * images, using a background cross-fade when the line sets a background. It then starts the voice,
 * the screen effect, a new text balloon and the Word coroutine that types the text. When the lines
 * run out or Skip is pressed, input subscriptions are disposed, audio and screen fade out, and
 * OnFinished restores the mixer and banner and notifies FinishedAsObservable subscribers.
 */
using System;
using UnityEngine;
using Story;
using System.Collections;
using UnityEngine.UI;
using UniRx;
using UniRx.Triggers;
using UnityEngine.Audio;
using System.Collections.Generic;
using ObdeNex.AttributeLoader;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using MiniJSON;
using PathologicalGames;

namespace Story
{
	public class StoryPlayer : MonoBehaviour
	{
		[SerializeField]
		AudioMixer mixer;
		
		/// <summary>
		/// Each image or audio asset is looked up first in the loader's matching asset bundle, then
		/// under a Resources folder.
		/// </summary>
		[TagComponent("StoryLoader")]
		StoryLoader loader;
		
		[ChildComponent("DummyText")]
		Text dummyText;
		
		[ChildComponent("Background")]
		Image background;
		
		[ChildComponent("BackgroundFade", isRequire: true)]
		Image backgroundFade;
		
		[ChildComponent("Left")]
		Image leftChar;
		
		[ChildComponent("Center")]
		Image centerChar;
		
		[ChildComponent("Right")]
		Image rightChar;
		
		[ChildComponent("Fade", isRequire: true)]
		Image fade;
		
		[ChildComponent("Click")]
		Button clickButton;
		
		[ChildComponent("Scroll")]
		Button scrollButton;
		
		[ChildComponent("Skip")]
		Button skipButton;
		
		[ChildComponent("Scroll")]
		ScrollRect scroll;
		
		[ChildComponent("Bgm")]
		AudioSource bgm;
		
		[ChildComponent("Se")]
		AudioSource se;

		[ChildComponent("Voice")]
		AudioSource voice;
		
		[CurrentComponent]
		StoryEffect effect;
		
		[ChildComponent("Contents")]
		GameObject scrollContents;
		
		[ResourcesObject("Prefabs/Story/TextBalloon/Callout")]
		GameObject callOutBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/TextBalloon/Narration")]
		GameObject narrationBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/TextBalloon/Normal")]
		GameObject normalBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Heart")]
		GameObject heartBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Note")]
		GameObject noteBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Shock")]
		GameObject shockBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Shy")]
		GameObject shyBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Sweat")]
		GameObject sweatBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/CharBalloon/Thinking")]
		GameObject thinkingBalloonPrefab;
		
		[ResourcesObject("Prefabs/Story/Se/se_story_balloon")]
		AudioSource narrationSePrefab;
		
		[TagComponent("Banner")]
		GameObject banner;
		
		/// <summary>
		/// Target of the Word coroutine and of the tap handler. It is either the current balloon's
		/// Text or dummyText, for lines with no speaker or no text.
		/// </summary>
		Text text;
		IStoryTextBalloon textBalloon;
		/// <summary>
		/// Gates taps. It is set by the effect's finished stream and cleared each time a tap
		/// advances, so a line cannot be skipped while its effect is still playing.
		/// </summary>
		bool effectFinished;
		IEnumerator textList;
		/// <summary>
		/// Holds the tap, effect and Skip subscriptions. Disposing it stops all input, so Skip and
		/// the end of the story each lead to a single fade-out.
		/// </summary>
		CompositeDisposable disposable;
		Dictionary<string, GameObject> charBalloonDict;

		/// <summary>
		/// Current line, read by the tap handler and by the delete branch of LoadTexture.
		/// </summary>
		Line line;
		Story story;

		/// <summary>
		/// Created only on demand by FinishedAsObservable, so OnFinished emits nothing if no one
		/// has asked for it.
		/// </summary>
		Subject<Unit> finished;

		/// <summary>
		/// Held so that loading new BGM can complete a pending fade-out first.
		/// </summary>
		Tweener bgmFade;
		Tweener seFade;
		Tweener voiceFade;

		void Awake()
		{
			// Fills the attributed fields from children, tags and Resources; Play relies on all of
			// them.
			AttributeLoader.Load(this);
		}

		public void Play()
		{
			banner.SetActive(false);
			mixer.FindSnapshot("Story").TransitionTo(0);
			
			fade.color = new Color(0, 0, 0, 0);
			fade.gameObject.SetActive(false);
			backgroundFade.gameObject.SetActive(false);
			background.enabled = false;
			leftChar.enabled = false;
			centerChar.enabled = false;
			rightChar.enabled = false;

			disposable = new CompositeDisposable();

			if(loader.story != null)
			{
				story = loader.story;
			}
			else
			{
				TextAsset textAsset = Resources.Load("Story/Text/Story01_01") as TextAsset;
				var json = (Dictionary<string, object>)Json.Deserialize(textAsset.text);
				story = new Story(json);
			}
			
			textList = story.list.GetEnumerator();

			// A pointer-up on the scroll area counts as a tap only if the list was almost still at
			// pointer-down (vertical speed under 0.1) and the pointer was not dragged. This keeps
			// flicks from advancing the story.
			bool allowUp = false;
			scrollButton.OnPointerDownAsObservable().Subscribe(_ =>
			{
				allowUp = Mathf.Abs(scroll.velocity.y) < 0.1f;
			}).AddTo(this);

			clickButton.OnClickAsObservable()
				.Merge(scrollButton.OnPointerUpAsObservable().Where(_ => !_.dragging && allowUp).AsUnitObservable())
				.Where(_ => effectFinished)
				.Where(_ => !backgroundFade.gameObject.activeSelf)
				.Subscribe(_ =>
			{
				// Scrolls back to the top, since LoadTextBalloon inserts each new balloon as the
				// first child.
				scroll.verticalNormalizedPosition = 1;

				// Length equality means typing is done. Word appends closing tags, so "<b>Hi</b>"
				// (9 chars) shows "<b>H</b>" (8) and then "<b>Hi</b>" (9), which advances on the
				// next tap.
				if(text.text.Length == line.text.Length || line.IsEmptyChar)
				{
					effectFinished = false;
					if(!NextLine())
					{
						disposable.Dispose();
						FadeOut();
					}
				}
				else
				{
					// Stops Word mid-line so the full text can be shown at once.
					StopAllCoroutines();
					text.text = line.text;
					textBalloon.UpdateFrame();
				}
			})
			.AddTo(disposable);
			
			effect.FinishedAsObservable().Subscribe(_ =>
			{
				effectFinished = true;
			}).AddTo(disposable);

			// Skip ends the tap handling, and the last line's fade-out ends Skip, so one fade-out
			// finishes the story.
			skipButton.OnClickAsObservable().Subscribe(_ =>
			{
				SoundContainer.Instance.GetEventEffect("button_common");
				disposable.Dispose();
				FadeOut();
			}).AddTo(disposable);

			// Shows the first line; its return value is not needed here.
			NextLine();
		}
		
		bool NextLine()
		{
			if(!textList.MoveNext())
			{
				return false;
			}
			
			line = textList.Current as Line;
			
			Action LoadProc = null;
			Action LoadProc2 = null;
			// Swaps balloons, audio and images. When a background is set, this runs while
			// backgroundFade is fully opaque.
			LoadProc = () =>
			{
				DeleteCharBalloon(leftChar);
				DeleteCharBalloon(centerChar);
				DeleteCharBalloon(rightChar);

				LoadBgm(line.bgm);
				LoadSe(line.se);
				
				var serifuChar = story.GetSerifuChar(line);
				LoadTexture(background,    line.bg,          null,              null,                serifuChar);
				LoadTexture(leftChar,      line.left,        line.leftEffect,   line.leftBalloon,    serifuChar);
				LoadTexture(centerChar,    line.center,      line.centerEffect, line.centerBalloon,  serifuChar);
				LoadTexture(rightChar,     line.right,       line.rightEffect,  line.rightBalloon,   serifuChar);

				// Word is started by name, so it can be stopped by name here, ending the previous
				// line's typing.
				StopCoroutine("Word");
			};
			// Starts the voice, effect, balloon and typing. When a background is set, it runs only
			// after the cover fades away.
			LoadProc2 = () =>
			{
				LoadVoice(line.voice, line.voiceNo);
				effect.Play(line.effect);
				LoadTextBalloon(story, line);
				StartCoroutine("Word", line);
			};

			if(string.IsNullOrEmpty(line.bg))
			{
				LoadProc();
				LoadProc2();
			}
			else
			{
				// Fades the cover in over 1 s, loads, then fades it out over 1 s. If
				// backgroundFade has no sprite, Fade calls each step at once.
				Fade(backgroundFade, 0, 1, 1, () =>
				{
					LoadProc();
					Fade(backgroundFade, 1, 0, 1, () => 
					{
						backgroundFade.gameObject.SetActive(false);
						LoadProc2();
						// Such a line with a new background is passed over only now, as a tap would,
						// so the next line's steps do not run under the fade and replace its own.
						if(line.IsEmptyChar && string.IsNullOrEmpty(line.se)) clickButton.onClick.Invoke();
					});
				});
			}
			
			// A line with no speaker, no sound effect and no new background is passed over by
			// recursing to the next line. A run of such lines at the end makes this return false.
			if(line.IsEmptyChar && string.IsNullOrEmpty(line.se) && string.IsNullOrEmpty(line.bg))
			{
				Debug.Log("StoryPlayer Skip Line");
				// The passed-over line's LoadProc and LoadProc2 have already run above, so its
				// images, music and effect still take hold.
				return NextLine();
			}
			
			return true;
		}
		
		/// <summary>
		/// Types the line one visible character every 0.1 s. Rich-text tags are copied whole rather
		/// than typed, and no-speaker lines are left to the dummyText set by LoadTextBalloon.
		/// </summary>
		IEnumerator Word(Line line)
		{
			if(line.IsEmptyChar)
			{
				yield break;
			}
			
			string original = string.Empty;
			string tag = string.Empty;
			List<string> suffixList = new List<string>();

			var text = line.text;
			for(int i = 0; i < text.Length; i++)
			{
				char one = text[i];
				if(one == '<' && !tag.EndsWith(">"))
				{
					tag += one;
					continue;
				}

				// A tag is collected up to its '>' and is only handled when the next character
				// arrives. Opening color, size, b and i tags push their closing tag to the front
				// of suffixList, and a closing tag removes its first match.
				if(tag.Length > 0)
				{
					if(tag.EndsWith(">"))
					{
						if(tag.StartsWith("</"))
						{
							var index = suffixList.FindIndex(suffix => {return suffix == tag;});
							if(index != -1)
							{
								suffixList.RemoveAt(index);
							}
						}
						else
						{
							if(tag.StartsWith("<color"))
							{
								suffixList.Insert(0, "</color>");
							}
							if(tag.StartsWith("<size"))
							{
								suffixList.Insert(0, "</size>");
							}
							if(tag.StartsWith("<b"))
							{
								suffixList.Insert(0, "</b>");
							}
							if(tag.StartsWith("<i"))
							{
								suffixList.Insert(0, "</i>");
							}
						}
						original += tag;
						tag = string.Empty;
						// A tag right after this one is collected on its own.
						if(one == '<')
						{
							tag += one;
							continue;
						}
					}
					else
					{
						tag += one;
						continue;
					}
				}
				
				original += one;
				// Closing tags for any still-open tags are appended, innermost first, so each partial
				// string stays balanced. For example, "<b>Hi</b>" shows "<b>H</b>" after the first
				// character.
				this.text.text = original + string.Join(string.Empty, suffixList.ToArray());
				yield return new WaitForSeconds(0.1f);
			}
		}

		/// <summary>
		/// Dims every shown character to half grey, then makes the speaker white and moves it to
		/// the front.
		/// </summary>
		void SetCharColor(Story story, Line current)
		{
			if(leftChar.sprite != null)
			{
				leftChar.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			if(centerChar.sprite != null)
			{
				centerChar.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}
			if(rightChar.sprite != null)
			{
				rightChar.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			}

			var serifuChar = story.GetSerifuChar(current);
			if(serifuChar == SerifuChar.Left)
			{
				leftChar.color = Color.white;
				leftChar.transform.SetAsLastSibling();
			}
			else if(serifuChar == SerifuChar.Center)
			{
				centerChar.color = Color.white;
				centerChar.transform.SetAsLastSibling();
			}
			else if(serifuChar == SerifuChar.Right)
			{
				rightChar.color = Color.white;
				rightChar.transform.SetAsLastSibling();
			}
		}
		
		/// <summary>
		/// Per-image form used by LoadTexture. The background is never tinted, and only the image
		/// in the speaker's slot is shown white and on top.
		/// </summary>
		void SetCharColor(Image image, SerifuChar serifuChar)
		{
			if(image == background)
			{
				return;
			}

			image.color = new Color(0.5f, 0.5f, 0.5f, 1f);
			if((image == leftChar && serifuChar == SerifuChar.Left) ||
				(image == centerChar && serifuChar == SerifuChar.Center) ||
				(image == rightChar && serifuChar == SerifuChar.Right))
			{
				image.color = Color.white;
				image.transform.SetAsLastSibling();
			}
		}

		/// <summary>
		/// An empty name keeps the current sprite but still applies the effect and tint. "delete"
		/// clears the image. Any other name loads a prefab and copies its SpriteRenderer sprite.
		/// </summary>
		void LoadTexture(Image image, string imageName, string effectName, string balloonName, SerifuChar serifuChar)
		{
			if(string.IsNullOrEmpty(imageName) == false)
			{
				if(imageName != "delete")
				{
					Action Load = () =>
					{
						Sprite sprite = null;
						// assetbundle
						if(loader.image != null)
						{
							var prefab = loader.image.LoadAsset(imageName) as GameObject;
							if(prefab)
							{
								sprite = prefab.GetComponent<SpriteRenderer>().sprite;
							}
						}
						// resources
						if(sprite == null)
						{
							var prefab = Resources.Load("Story/Image/" + imageName) as GameObject;
							if(prefab)
							{
								sprite = prefab.GetComponent<SpriteRenderer>().sprite;
							}
						}

						if(sprite != null)
						{
							image.sprite = sprite;
							image.enabled = true;
							image.SetNativeSize();
							if(image == background || image == leftChar || image == centerChar || image == rightChar)
							{
								// The four scene images are shown at twice their native sprite
								// size.
								image.rectTransform.sizeDelta *= 2;
							}
							CharEffect(image, effectName);
							SetCharColor(image, serifuChar);
						}
						else
						{
							Debug.LogWarning("StoryPlayer LoadTexture failed " + imageName);
						}
					};

					if(image == background)
					{
						Load();
					}
					else if(image.sprite)
					{
						// Names that share the text before the first underscore swap without a
						// fade, for example "a_1" to "a_2". Different prefixes fade out and back
						// in over 0.25 s each, and the balloon is added afterward.
						string newPrefix = CharNamePrefix(imageName);
						string currentPrefix = CharNamePrefix(image.sprite.name);

						if(newPrefix == currentPrefix)
						{
							Load();
							LoadCharBalloon(image, balloonName);
						}
						else
						{
							Fade(image, 1, 0, 0.25f, () => 
							{
								Load();
								Fade(image, 0, 1, 0.25f, ()=> 
								{
									LoadCharBalloon(image, balloonName);
								});
							});
						}
					}
					else
					{
						// An empty slot gets its sprite first so that Fade, which skips
						// sprite-less images, can fade it in from zero.
						Load();
						Fade(image, 0, 1, 0.25f, () =>
						{
							LoadCharBalloon(image, balloonName);
						});
					}
				}
				else
				{
					Action Delete = () =>
					{
						image.sprite = null;
						image.enabled = false;
						if(image.transform.childCount != 0)
						{
							Destroy(image.transform.GetChild(0).gameObject);
						}

					};

					// When the line sets a background, removal happens at once, hidden under the
					// background cover; otherwise the character fades out first.
					if(!string.IsNullOrEmpty(line.bg))
					{
						Delete();
					}
					else
					{
						Fade(image, 1, 0, 0.25f, () => 
						{
							Delete();
						});
					}
				}
			}
			else
			{
				CharEffect(image, effectName);
				SetCharColor(image, serifuChar);
			}
		}

		/// <summary>
		/// The name must contain an underscore; otherwise IndexOf returns -1 and Substring throws.
		/// </summary>
		string CharNamePrefix(string name)
		{
			var index = name.IndexOf("_");
			Debug.Log(name.Substring(0, index));
			return name.Substring(0, index);
		}

		/// <summary>
		/// An image given an effect name must carry a StoryCharEffect component.
		/// </summary>
		void CharEffect(Image image, string effectName)
		{
			if(string.IsNullOrEmpty(effectName) == false)
			{
				var charEffect = image.GetComponent<StoryCharEffect>();
				charEffect.Play(effectName);
			}
		}

		/// <summary>
		/// Volume is reset to 1, undoing any earlier fade-out, and the clip restarts. It returns
		/// false, leaving the source untouched, when neither the bundle nor Resources has the clip.
		/// </summary>
		bool LoadAudio(AudioSource target, AssetBundle assetBundle, string resourcesFolder, string clipName)
		{
			AudioClip clip = null;
			if(assetBundle != null)
			{
				clip = assetBundle.LoadAsset(clipName) as AudioClip;
			}

			if(clip == null)
			{
				clip = Resources.Load(resourcesFolder + clipName) as AudioClip;
			}

			if(clip != null)
			{
				target.clip = clip;
				target.volume = 1f;
				target.Play();
				return true;
			}
			return false;
		}
		
		void LoadBgm(string bgmName)
		{
			if(!string.IsNullOrEmpty(bgmName))
			{
				if(bgmName == "delete")
				{
					// AudioFade returns null when nothing is playing, so bgmFade may be null here.
					bgmFade = AudioFadeOut(bgm, 1);
				}
				else
				{
					if(bgmFade != null)
					{
						// Kill(true) first completes the fade, then LoadAudio restores full
						// volume.
						bgmFade.Kill(true);
					}

					if(LoadAudio(bgm, loader.bgm, "Story/Bgm/", bgmName) == false)
					{
						Debug.LogWarning("StoryPlayer LoadBgm failed " + bgmName);
					}
				}
			}
		}
		
		void LoadSe(string seName)
		{
			if(!string.IsNullOrEmpty(seName))
			{
				if(LoadAudio(se, loader.se, "Story/Se/", seName) == false)
				{
					Debug.LogWarning("StoryPlayer LoadSe failed " + seName);
				}
			}
		}
		
		void LoadVoice(string voiceBaseName, int voiceNumber)
		{
			if(!string.IsNullOrEmpty(voiceBaseName))
			{
				// The base name is a format string, for example "v_{0}" with number 3 gives "v_3".
				string voiceName = string.Format(voiceBaseName, voiceNumber);
			
				if(LoadAudio(voice, loader.voice, "Story/Voice/", voiceName) == false)
				{
					Debug.LogWarning("StoryPlayer LoadVoice failed " + voiceName);
				}
			}
		}
		
		void LoadTextBalloon(Story story, Line current)
		{
			// Lines with no text or no speaker get no balloon; their text goes straight into
			// dummyText.
			if(current.text.Length == 0 || current.IsEmptyChar)
			{
				text = dummyText;
				text.text = current.text;
				return;
			}
			
			if(textBalloon != null)
			{
				textBalloon.NextArrow.gameObject.SetActive(false);
			}

			PoolManager.Pools["Se"].Spawn(narrationSePrefab);
			
			GameObject prefab;
			// effect.Play has just run for this line, so IsCallOutBalloon reflects the current
			// line's effect.
			if(effect.IsCallOutBalloon)
			{
				prefab = callOutBalloonPrefab;
			}
			else if(current.charCode == "narration")
			{
				prefab = narrationBalloonPrefab;
			}
			else
			{
				prefab = normalBalloonPrefab;
			}
			var gameObject = Instantiate(prefab);
			gameObject.transform.SetParent(scrollContents.transform);
			// Scale is reset after reparenting, because SetParent keeps the world scale by
			// default.
			gameObject.transform.localScale = Vector3.one;
			textBalloon = gameObject.GetComponent<IStoryTextBalloon>();
			textBalloon.Initialize(voice, story, current);
			text = textBalloon.Text;

			gameObject.transform.SetAsFirstSibling();
		}

		void LoadCharBalloon(Image image, string name)
		{
			if(string.IsNullOrEmpty(name))
			{
				return;
			}

			if(charBalloonDict == null)
			{
				charBalloonDict = new Dictionary<string, GameObject>();
				charBalloonDict.Add("Heart",   heartBalloonPrefab);
				charBalloonDict.Add("Shock",   shockBalloonPrefab);
				charBalloonDict.Add("Shy",     shyBalloonPrefab);
				charBalloonDict.Add("Sweat",   sweatBalloonPrefab);
				charBalloonDict.Add("Note",    noteBalloonPrefab);
				charBalloonDict.Add("Thinking", thinkingBalloonPrefab);
			}
			
			// The name must be one of the six keys above, or the indexer throws
			// KeyNotFoundException.
			var gameObjct = Instantiate(charBalloonDict[name]);
			var localScale = gameObjct.transform.localScale;
			gameObjct.transform.SetParent(image.transform);
			((RectTransform)gameObjct.transform).anchoredPosition = new Vector2(-75, 0);
			// The prefab's own local scale is restored after SetParent, and the balloon is offset
			// 75 units to the left.
			gameObjct.transform.localScale = localScale;
		}

		/// <summary>
		/// Removes only the first child of a character image, which is where LoadCharBalloon places
		/// the balloon.
		/// </summary>
		void DeleteCharBalloon(Image image)
		{
			if(image == background)
			{
				return;
			}

			if(image.transform.childCount != 0)
			{
				Destroy(image.transform.GetChild(0).gameObject);
			}
		}

		Tweener AudioFadeIn(AudioSource target, float time)
		{
			return AudioFade(target, 1f, time);
		}
		
		Tweener AudioFadeOut(AudioSource target, float time)
		{
			return AudioFade(target, 0f, time);
		}
		
		/// <summary>
		/// Tweens the source volume. It returns null when there is no clip or it is not playing, so
		/// callers must allow null.
		/// </summary>
		Tweener AudioFade(AudioSource target, float to, float time)
		{
			if(target.clip != null && target.isPlaying)
			{
				return target.DOFade(to, time);
			}

			return null;
		}
		
		/// <summary>
		/// The audio and the screen both fade over 1 s before OnFinished runs.
		/// </summary>
		void FadeOut()
		{
			AudioFadeOut(bgm, 1);
			AudioFadeOut(voice, 1);
			AudioFadeOut(se, 1);
			FadeOut(() =>
			{
				OnFinished();
			});
		}
		
		void FadeOut(Action complete)
		{
			fade.gameObject.SetActive(true);
			Fade(fade, 0, 1, 1, () =>
			{
				complete();
			});
		}
	
		void FadeIn(Action complete)
		{
			fade.gameObject.SetActive(true);
			Fade(fade, 1, 0, 1, () =>
			{
				fade.gameObject.SetActive(false);
				complete();
			});
		}

		/// <summary>
		/// Tweens only alpha, keeping the image's color. An image with no sprite calls complete at
		/// once, so the chained steps then run with no delay.
		/// </summary>
		void Fade(Image image, float from, float to, float time, Action complete)
		{
			if(image.sprite == null)
			{
				Debug.Log("Fade Complete 1");
				complete();
				return;
			}

			image.gameObject.SetActive(true);
			var color = image.color;
			image.color = new Color(color.r, color.g, color.b, from);
			var alpha = from;
			DOTween
				.To(() => alpha, _ =>
				{
					alpha = _;
					image.color = new Color(color.r, color.g, color.b, _);
				}, to, time)
				.OnComplete(() => 
				{
					Debug.Log("Fade Complete 2");
					complete();
				});
		}

		/// <summary>
		/// Returns the mixer to the "Main" snapshot at once and shows the banner again.
		/// </summary>
		void OnFinished()
		{
			mixer.FindSnapshot("Main").TransitionTo(0);
			banner.SetActive(true);

			if(finished != null)
			{
				finished.OnNext(Unit.Default);
			}
		}

		public IObservable<Unit> FinishedAsObservable()
		{
			// The Subject does not replay, so callers must subscribe before the story ends.
			return finished ?? (finished = new Subject<Unit>());
		}
	}
}
