/*
 * Creates an ITapDamageProvider whose TapDamage comes from calling the given delegate on every
 * read, so no value is cached here. A null delegate is rejected at construction.
 */
using System;

public static class TapDamageProvider
{
	
	public static ITapDamageProvider Create (Func<ScottGarland.BigInteger> tapDamage)
	{
		return new AnonymousTapDamageProvider (tapDamage);
	}
	
	private class AnonymousTapDamageProvider : ITapDamageProvider
	{
		private Func<ScottGarland.BigInteger> tapDamage;
		
		public AnonymousTapDamageProvider (Func<ScottGarland.BigInteger> tapDamage)
		{
			if (tapDamage == null) {
				throw new ArgumentNullException ("tapDamage");
			}
			this.tapDamage = tapDamage;
		}

		public global::ScottGarland.BigInteger TapDamage {
			get {
				return tapDamage ();
			}
		}
	}
	
}
