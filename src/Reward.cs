/*
 * Wraps a plain Action as an IReward whose Apply runs it. A null action fails at Create, and such
 * rewards cannot be serialized.
 */
using System;
using UniRx;

public static class Reward
{

	public static IReward Create (Action apply)
	{
        return new AnonymousReward (apply);
	}

    private class AnonymousReward : IReward {
        private Action apply;
        
        public AnonymousReward (Action apply) 
        {
            // Rejecting null here means Apply never calls a null delegate.
            if (apply == null) {
                throw new ArgumentNullException ("apply");
            }
            this.apply = apply;
        }
        
        
        public void Apply ()
        {
            apply ();
        }

        // An action cannot be written to a save.
        public object Serialize (object context) { throw new NotSupportedException (); }
    }
}
