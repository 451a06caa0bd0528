/*
 * Creates critical-hit dice from multiplier and probability delegates, which are called again on
 * every access. Roll compares one random draw against the current probability. For example, with a
 * probability of 0.25, a draw of 0.1 hits and a draw of 0.3 misses.
 */
using System;

public static class CriticalHitDice
{
	
	public static ICriticalHitDice Create (Func<double> multiplier, Func<double> probability)
	{
		return new AnonymousCriticalHitDice (multiplier, probability);
	}

	public static ICriticalHitDice Never ()
	{
		// A probability of 0.0 means Roll succeeds only on a negative draw. A multiplier of 1.0
		// leaves a value unchanged when it is multiplied.
		return new AnonymousCriticalHitDice (() => 1.0, () => 0.0);
	}
	
	private class AnonymousCriticalHitDice : ICriticalHitDice
	{
		private Func<double> multiplier;
		private Func<double> probability;

		public AnonymousCriticalHitDice (Func<double> multiplier, Func<double> probability)
		{
			if (multiplier == null) {
				throw new ArgumentNullException ("multiplier");
			}
			if (probability == null) {
				throw new ArgumentNullException ("probability");
			}
			this.multiplier = multiplier;
			this.probability = probability;
		}
		
		public double Multiplier {
			get {
				return multiplier();
			}
		}
		
		public double Probability {
			get {
				return probability ();
			}
		}
		
		public bool Roll (MTRandom random)
		{
			// A draw exactly equal to the probability is a miss, because the comparison is strict.
			return random.NextDouble () < probability();
		}
		
	}
}
