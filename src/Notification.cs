/*
 * Re-plans local Android reminders around app pauses. Every pause or resume cancels all scheduled
 * reminders, and a pause then schedules each reminder whose delay would yield offline gold. The
 * gold comes from the game's calculator, using current damage per second, the resume count, the
 * round and the enemy's maximum HP.
 */
using UnityEngine;

public class Notification : MonoBehaviour
{
	const string TITLE = "notification.title";

	void Awake()
	{
	}

	void OnApplicationPause( bool pause )
	{
		// Cancelling first keeps reminders from piling up across repeated pauses and clears them
		// on resume.
		CancelAllNotifications();
		if (pause)
		{
			ScheduleAllNotifications();
		}
	}

	void ScheduleAllNotifications()
	{
		if (GameModel.Current == null)
		{
			Debug.Log("Notification GameModel is null");
			return;
		}
		var texts = new string[]
		{
			"notification.twohour",
			"notification.oneday",
			"notification.twoday",
			"notification.sevenday",
			"notification.twentyoneday",
		};
		var times = new int[]
		{
			7200,		//2h
			84600,
			171000,
			603000,
			1812600,
		};
		// texts and times are paired by index, so both arrays must keep the same length and order.
		for (int i = 0; i < texts.Length; i++)
		{
			if (IsGetGold(times[i]))
			{
				ScheduleNotification(times[i], GetText(texts[i]), true);
			}
		}
	}

	bool IsGetGold(int seconds)
	{
		var damage = GameModel.Current.CurrentAllDamageService.MemberSecondAllDamage.Value;
		var goldWhenResumeCount = GameModel.Current.Statistics.GoldWhenResumeCount.Value;
		var battle = GameModel.Current.MainBattleCamp;
		var round = battle.Progress.Round.Value;
		var enemyType = battle.CurrentEnemyType.Value;
		var stageBaseGold = CalculatorContainer.StageBaseGold(enemyType.MaxHP, round);
		var gold = CalculatorContainer.GoldWhenResume(goldWhenResumeCount, stageBaseGold, enemyType.MaxHP, seconds, damage);
		Debug.Log("Notification " + seconds + " " + gold);
		// Any positive amount qualifies; a delay that yields zero gold gets no reminder.
		return gold > 0;
	}

	string GetText(string id)
	{
		return Localization.Current.Get(id);
	}

	void ScheduleNotification(int time, string message, bool sound)
	{
		// time is the delay in seconds taken from the times array; the title is looked up by its
		// localization key.
		AndroidNotificationManager.Instance.ScheduleLocalNotification(GetText(TITLE), message, time);
	}

	void CancelAllNotifications()
	{
		AndroidNotificationManager.Instance.CancelAllLocalNotifications();
	}
}
