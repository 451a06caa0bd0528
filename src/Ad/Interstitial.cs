/*
 * Decides when a tab change may open an interstitial, and keeps at most one
 * AutoDestroyInterstitial alive as a child of this object. Tab changes outside the tutorial and
 * the checked wave state call Show, which enforces a two-minute gap counted from the last close.
 * Create then applies the purchase/review block, the one-time ignore flag and the single-child
 * rule. Resuming the app resets the gap; if a gold-on-resume dialog is open, the restore prefab is
 * created after the dialog is clicked. A started video ad makes the next resume return early.
 */
using System;
using System.Collections;
using ObdeNex.AttributeLoader;
using UnityEngine;
using UniRx;

namespace Ad
{
	public class Interstitial : AttributeLoaderBaseBehaviour
	{
		[TagComponent("VideoAd", "")]
		VideoAd videoAd;

		[SerializeField]
		AutoDestroyInterstitial startPrefab;

		[SerializeField]
		AutoDestroyInterstitial restorePrefab;

		[SerializeField]
		AutoDestroyInterstitial movePrefab;

		public Review review;

		DateTime lastTime;

		AutoDestroyInterstitial current;

		/// <summary>
		/// Set once the current child reports its show event. Create uses it to tell a displayed
		/// ad, which it replaces, from one still loading, which it leaves alone.
		/// </summary>
		bool show = false;

		bool block = false;

		/// <summary>
		/// Suppresses exactly one Create after a purchase or review flow finishes; that Create
		/// clears it.
		/// </summary>
		bool ignoreNext = false;

		int restoreCount = 0;

		bool showVideoAd = false;

		bool firstSkip = true;

		IDisposable resumeDialogDisposable;

		public bool Block
		{
			get
			{
				return block;
			}
			set
			{
				block = value;	
				Debug.Log("@@@ Interstitial Set Block " + value);
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// MinValue makes the first Show pass the two-minute check.
			lastTime = DateTime.MinValue;
		}

		IEnumerator Start()
		{
			AndroidStoreManager.FinishedAsObservable().Subscribe(_ =>
			{
				Block = false;
				ignoreNext = true;
				Debug.Log("@@@ Interstitial Purchase finished");
			}).AddTo(this);
			review.FinishedAsObservable().Subscribe(_ =>
			{
				Block = false;
				ignoreNext = true;
				Debug.Log("@@@ Interstitial Review finished");
			}).AddTo(this);
			
			// Waits because the game model and its tab container may not exist yet when this
			// starts.
			while(GameModel.Current == null || GameModel.Current.ButtonContainerBox == null){
				yield return null;
			}

			GameModel.Current.ButtonContainerBox.ButtonSelectChangedAsObservable().Subscribe(_ =>
			{
				Debug.LogWarning("@@@ Interstitial Tab Changed");
				if (!GameModel.Current.TutorialInventory.megu.Value)
				{
					Debug.LogWarning("@@@ Interstitial Now Tutorial");
				}
				else
				{
					var progress = GameModel.Current.MainBattleCamp.Progress;
					// Skips the ad only when Boss is false and Wave equals 11; every other
					// progress state shows one.
					if (!progress.Boss.Value && progress.Wave.Value == 11)
					{
						Debug.LogWarning("@@@ Interstitial Now Boss Battle");
					}
					else
					{
						Show();	
					}
				}
			}).AddTo(this);

			videoAd.ShowAsObservable().Subscribe(videoType =>
			{
				Debug.Log("Interstitial VideoAd ShowAsObservable " + videoType);
				// Any video type except End sets the flag, so the next resume returns early once.
				if (videoType != VideoAd.VideoType.End)
				{
					showVideoAd = true;
				}
			}).AddTo(this);
		}

		void OnApplicationPause( bool pause )
		{
			Debug.Log("@@@ OnApplicationPause");
			if (!pause)
			{
				if (showVideoAd)
				{
					Debug.Log("@@@ OnApplicationPause ShowVideoAd");
					showVideoAd = false;
					return;
				}
				
				// Resetting to MinValue lets the next tab change show an ad right after a resume.
				lastTime = DateTime.MinValue;
				if(transform.childCount != 0){
					Debug.Log("@@@ OnApplicationPause Still in");
					return ;
				}
				// Keeps at most one subscription to the resume dialog; it is cleared once the
				// click creates the restore ad.
				if (resumeDialogDisposable == null)
				{
					var resumeDialog = FindObjectOfType<GoldWhenResumeDialog>();
					if (resumeDialog)
					{
						Debug.Log("@@@ OnApplicationPause Found GoldWhenResumeDialog");
						resumeDialogDisposable = resumeDialog.ClickAsObservable().Subscribe(_ =>
						{
							Create(restorePrefab);
							resumeDialogDisposable = null;
						}).AddTo(resumeDialog);
						return;
					}
				}
				if (firstSkip)
				{
					Debug.Log("@@@ OnApplicationPause First Skip");
					firstSkip = false;
					return ;
				}
			}
		}

		public void Show()
		{
			// Example: if the last close was at 10:00, a tab change at 10:01 gives 1 minute and
			// returns, while one at 10:03 gives 3 and tries to create an ad. lastTime changes only
			// on close, so an ad that never shows and times out starts no gap.
			var span = DateTime.Now - lastTime;
			if (span.TotalMinutes > 2)
			{
				if (Create(movePrefab))
				{
					current.CloseAsObservable().Subscribe(_ =>
					{
						lastTime = DateTime.Now;
					}).AddTo(current);
				}
			}
			else
			{
				Debug.Log("@@@ Interstitial TimeSpan " + span.TotalMinutes);
				return;
			}
		}

		bool Create(AutoDestroyInterstitial prefab)
		{
			if (Block)
			{
				Debug.Log("@@@ Interstitial Don't show interstitial because InAppPurchase showing");
				return false;
			}
			if (ignoreNext)
			{
				Debug.Log("@@@ Interstitial Don't show interstitial because InAppPurchase showing(2)");
				ignoreNext = false;
				return false;
			}
			
			// A child that has already shown is removed and replaced; one that has not shown yet
			// blocks the new ad.
			if(transform.childCount != 0){
				if (show)
				{
					while(transform.childCount != 0)
					{
						var child = transform.GetChild(0);
						// Detached first so childCount drops at once; Destroy alone takes effect
						// at frame end, and this loop would never finish.
						child.SetParent(null);
						Destroy(child.gameObject);
					}
					Debug.LogWarning("@@@ Interstitial Destroy child");
				}
				else
				{
					Debug.Log("@@@ Interstitial Already");
					return false;
				}
			}
			// Reset for the new child; the child's show event sets it again.
			show = false;
			Debug.Log("@@@ Interstitial " + prefab.name);
			current = Instantiate(prefab);
			current.transform.parent = transform;
			current.ShowAsObservable().Subscribe(_ =>
			{
				show = true;
			}).AddTo(current);
			return true;
		}
	}
}
