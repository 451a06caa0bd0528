/*
 * Builds the debug GUI in Awake. It adds panels for money, achievements, offline income and
 * rewards, plus a pause toggle. It also adds buttons that call debug entry points on ad, social
 * and review components found by tag. A coroutine adds an achievements button later, once a
 * GooglePlay object exists.
 */
using UnityEngine;
using System.Collections;
using RxGui;
using ObdeNex.AttributeLoader;
using UniRx;

public class MainGuiPresenter : MonoBehaviour 
{	
	[TagComponent("VideoAd")]VideoAd videoAd;	
	[TagComponent("Social")]SocialTest social;
	[TagComponent("Review")]Review review;

	public DebugGuiDrawer drawer;
	GameModel gameModel;

	void Awake () {
		gameModel = GameModel.Current;
		OnLoaded ();	
	}

	void OnLoaded () {
		var money = gameModel.MoneyInventory;
		MoneyInventoryGui.ToGui (money).AddGuiTo(drawer);
		
		GuiDrawable.Label(() => "Completable Achievements: " + gameModel.AchievementInventory.CompletableAchievementCount).AddGuiTo (drawer);

		var unplayingIncomeInbox = gameModel.UnplayingIncomeInbox;
		UnplayingIncomeInboxGui.ToGui (unplayingIncomeInbox).AddGuiTo(drawer);

		RewardInboxGui.ToGui(gameModel.RewardInbox).AddGuiTo(drawer);


		GuiDrawable.Button("Pause/Resume", () => {
			// Inverts the shared pause flag, so each press alternates between paused and running.
			gameModel.PauseController.IsPaused.Value = !gameModel.PauseController.IsPaused.Value;
		}).AddGuiTo(drawer);
		
		// Fills the tagged fields once per instance; the buttons below read those fields only when
		// clicked.
		AttributeLoader.Load(this, true);		
		GuiDrawable.Button("Chartboost", () => {
			videoAd.DebugShowChartboost();
		}).AddGuiTo(drawer);
		GuiDrawable.Button("Vungle", () => {
			videoAd.DebugShowVungle();
		}).AddGuiTo(drawer);
		GuiDrawable.Button("UnityAds", () => {
			videoAd.DebugShowUnityAds();
		}).AddGuiTo(drawer);
		GuiDrawable.Button("Facebook", () => {
			social.DebugShowFaceBook();
		}).AddGuiTo(drawer);
		GuiDrawable.Button("Twitter", () => {
			social.DebugShowTwitter();
		}).AddGuiTo(drawer);
		GuiDrawable.Button("Line", () => {
			social.DebugShowLine();
		}).AddGuiTo(drawer);		
		GuiDrawable.Button("Review", () => {
			review.Show();
		}).AddGuiTo(drawer);		

		StartCoroutine(GooglePlayInstanceWait());
		
	}
	IEnumerator GooglePlayInstanceWait(){
		GooglePlay googlePlay = null;
		// Polls once per second; because the wait follows each search, the button appears about
		// one second after the object is first found.
		while(googlePlay == null){
			googlePlay = (GooglePlay)GameObject.FindObjectOfType(typeof(GooglePlay));
			yield return new WaitForSeconds(1.0f);
		}
		GuiDrawable.Button("Achievement", () => {
			googlePlay.DebugShowAchievement();
		}).AddGuiTo(drawer);
	}
	
}
