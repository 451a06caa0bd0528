/*
 * Builds ICondition objects from an evaluate function and a factory for a fulfilment stream.
 * Fulfilment is read from that stream in two ways: once, synchronously, or as a reactive property
 * that starts false and becomes true on the first emission.
 */
using System;
using UniRx;

public static class Condition
{

	public static ICondition Create (Func<bool> evaluate, Func<IObservable<Unit>> fulfilled)
	{
		return new AnonymousRequirement (evaluate, fulfilled);
	}

	public static bool IsFulfilled (this ICondition condition)
	{
		var fulfilled = false;
		// Only an emission made during Subscribe counts, because the subscription is disposed
		// right away. A stream that fires later makes this return false.
		using (condition.Fulfilled().Subscribe(_ => {
			fulfilled = true;
		})) {
			return fulfilled;
		}
	}
	
	public static ReadOnlyReactiveProperty<bool> IsFulfilledAsReactiveProperty (this ICondition condition)
	{
		return Observable.Create<bool>(observer => {
			// The property reads false until the condition's stream emits, and nothing sets it
			// back to false afterwards.
			observer.OnNext(false);
			return condition.Fulfilled().Subscribe(_ => {
				// do not unsubscribe
				observer.OnNext(true);
			});
		}).ToReadOnlyReactiveProperty();
	}
	
	private class AnonymousRequirement : ICondition
	{
		
		private Func<bool> evaluate;
		private Func<IObservable<Unit>> fulfilled;
		
		public AnonymousRequirement (Func<bool> evaluate, Func<IObservable<Unit>> fulfilled) 
		{
			if (evaluate == null) {
				throw new ArgumentNullException ("evaluate");
			}
			this.evaluate = evaluate;
			this.fulfilled = fulfilled;
		}
		
		public bool Evaluate ()
		{
			return evaluate ();
		}

		public IObservable<Unit> Fulfilled ()
		{
			return fulfilled ();
		}
	}

}
