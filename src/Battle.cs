/*
 * Creates an IBattle whose enemy camp and tap attacker are obtained by calling delegates on every
 * property read, so the battle reflects whatever the delegates return at that moment.
 */
using System;

public static class Battle
{

	public static IBattle Create (Func<IEnemyCamp> enemyCamp, Func<ITapAttacker> tapAttacker)
	{
		return new AnonymousBattle (enemyCamp, tapAttacker);
	}

	private class AnonymousBattle : IBattle
	{
		private Func<IEnemyCamp> enemyCamp;
		private Func<ITapAttacker> tapAttacker;

		/// <summary>
		/// Both delegates are required, so a null argument fails here rather than at the first
		/// property read.
		/// </summary>
		public AnonymousBattle (Func<IEnemyCamp> enemyCamp, Func<ITapAttacker> tapAttacker)
		{
			if (enemyCamp == null) {
				throw new ArgumentNullException ("enemyCamp");
			}
			if (tapAttacker == null) {
				throw new ArgumentNullException ("tapAttacker");
			}

			this.tapAttacker = tapAttacker;
			this.enemyCamp = enemyCamp;
		}
		
		public IEnemyCamp EnemyCamp {
			get {
				return enemyCamp ();
			}
		}

		public ITapAttacker TapAttacker {
			get {
				return tapAttacker();
			}
		}
		
	}
	
}
