/*
 * Defines a game timer that lasts for a skill's duration and invokes an end callback when the
 * timer is disposed. Also provides a factory for skills whose activation delegate returns such a
 * timer.
 */
using System;
using UniRx;

/// <summary>
/// スキルタイマー.
/// </summary>
public class SkillTimer : GameTimer
{

	/// <summary>持続時間なしのスキルタイマー</summary>
	public static readonly SkillTimer Empty = new SkillTimer (0, () => {});
	
	/// <summary>持続時間</summary>
	private float duration;
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public SkillTimer (float duration, Action endSkill) : base (duration)
	{
		if (endSkill == null) {
			throw new ArgumentNullException ("endSkill");
		}
		this.duration = duration;
		// The end callback is tied to the Disposed stream inherited from GameTimer, not to the
		// stored duration.
		this.Disposed.Subscribe (_ => {
			endSkill ();
		});
	}
	
	/// <summary>
	/// 持続時間の取得
	/// </summary>
	public float Duration {
		get {
			return duration;
		}
	}
}

public static class Skill
{

	public static ISkill Create (Func<SkillTimer> activate)
	{
		return new AnonymousSkill (activate);
	}
	
	private class AnonymousSkill : ISkill
	{
		
		private Func<SkillTimer> activate;

		public AnonymousSkill (Func<SkillTimer> activate)
		{
			if (activate == null) {
				throw new ArgumentNullException ("activate");
			}
			this.activate = activate;
		}
		
		public SkillTimer Activate ()
		{
			return activate ();
		}

		public string GetActivateDescription (bool ratio = false)
		{
			// Returns an empty string whatever the value of ratio.
			return string.Empty;
		}
	}
}
