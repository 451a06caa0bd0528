/*
 * Connects reactive values to a JSON-style dictionary through an IExplicitTypeSerializer. Each
 * binding first loads the stored data into the reactive object, then subscribes so that later
 * changes are serialized back under the same key. Bind mirrors a reactive collection onto a list,
 * one operation at a time. The BindWithDefault variants do the same for a single property and
 * differ only in the value used when the key is missing. Disposing the returned object stops the
 * write-back.
 */
using System;
using UniRx;

public static class ExplicitTypeSerializer
{

	public static IDisposable Bind<T> (this IExplicitTypeSerializer serializer, IReactiveCollection<T> reactiveCollection, System.Collections.Generic.IDictionary<string, object> dictionary, string key, object context)
	{
		var disposable = new UniRx.CompositeDisposable ();

		// ロード
		var list = dictionary.SetDefaultList (key);
		// Loading happens before the subscriptions exist, so these Adds are not written back and
		// the list is not duplicated.
		foreach (object item in list) {
			reactiveCollection.Add ((T)serializer.Deserialize (item, context, typeof(T)));
		}

		// Add の時
		reactiveCollection.ObserveAdd ().Subscribe (e => {
			// Inserting at the event index keeps positions matched. For example, adding b at index
			// 1 to [a, c] gives [a, b, c] in both.
			list.Insert (e.Index, serializer.Serialize (e.Value, context, typeof(T)));
		}).AddTo (disposable);

		// Move の時
		reactiveCollection.ObserveMove ().Subscribe (e => {
			// The already-serialized element is moved as it is, so a Move triggers no
			// re-serialization.
			object holder = list [e.OldIndex];
			list.RemoveAt (e.OldIndex);
			list.Insert (e.NewIndex, holder);
		}).AddTo (disposable);

		// Remove の時
		reactiveCollection.ObserveRemove ().Subscribe (e => {
			list.RemoveAt (e.Index);
		}).AddTo (disposable);

		// Replace の時
		reactiveCollection.ObserveReplace ().Subscribe (e => {
			list [e.Index] = serializer.Serialize (e.NewValue, context, typeof(T));
		}).AddTo (disposable);

		// Clear の時
		reactiveCollection.ObserveReset ().Subscribe (_ => {
			// A reset clears the stored list completely, matching the emptied collection.
			list.Clear ();
		}).AddTo (disposable);

		return disposable;
	}
	
	public static IDisposable BindWithDefault<T> (this IExplicitTypeSerializer serializer, IReactiveProperty<T> reactiveProperty, System.Collections.Generic.IDictionary<string, object> dictionary, string key, object context = null)
	{
		object value;
		// A stored value takes precedence. If the key is missing, the property keeps its current
		// value as the default.
		if (dictionary.TryGetValue (key, out value)) {
			value = serializer.Deserialize<T>(value, context);
		} else {
			value = reactiveProperty.Value;
		}
		reactiveProperty.Value = (T)value;
		
		// With UniRx's ReactiveProperty, subscribing replays the current value at once, so the key
		// is written immediately, default included.
		return reactiveProperty.Subscribe (x => {
			dictionary [key] = serializer.Serialize (x, context);
		});
	}
	
	/// <summary>
	/// A dictionary-first form of the same binding, with no context.
	/// </summary>
	public static IDisposable BindWithDefault<T> (this System.Collections.Generic.IDictionary<string, object> dictionary, IExplicitTypeSerializer serializer, IReactiveProperty<T> reactiveProperty, string key) { return serializer.BindWithDefault (reactiveProperty, dictionary, key); }

	public static IDisposable BindWithDefault<T> (this IExplicitTypeSerializer serializer, IReactiveProperty<T> reactiveProperty, System.Collections.Generic.IDictionary<string, object> dictionary, string key, object context, T defaultValue)
	{
		object value;
		if (dictionary.TryGetValue (key, out value)) {
			value = serializer.Deserialize<T>(value, context);
		} else {
			// A missing key here sets the explicit default instead of keeping the property's
			// current value.
			value = defaultValue;
		}
		reactiveProperty.Value = (T)value;
		
		return reactiveProperty.Subscribe (x => {
			dictionary [key] = serializer.Serialize (x, context);
		});
	}
	
	public static IDisposable BindWithDefaultLazy<T> (this IExplicitTypeSerializer serializer, IReactiveProperty<T> reactiveProperty, System.Collections.Generic.IDictionary<string, object> dictionary, string key, object context, Func<T> defaultValueFactory)
	{
		object value;
		if (dictionary.TryGetValue (key, out value)) {
			value = serializer.Deserialize<T> (value, context);
		} else {
			// The factory runs only when the key is missing, so the default is built only when it
			// is needed.
			value = defaultValueFactory ();
		}
		reactiveProperty.Value = (T)value;
		
		return reactiveProperty.Subscribe (x => {
			dictionary [key] = serializer.Serialize<T> (x, context);
		});
	}

	public static IExplicitTypeSerializer Create (Func<object, object, Type, object> serialize, Func<object, object, Type, object> deserialize)
	{
		return new AnonymousExplicitTypeSerializer (serialize, deserialize);
	}

	private class AnonymousExplicitTypeSerializer : IExplicitTypeSerializer
	{
		private Func<object, object, Type, object> serialize;
		private Func<object, object, Type, object> deserialize;

		public AnonymousExplicitTypeSerializer (Func<object, object, Type, object> serialize, Func<object, object, Type, object> deserialize)
		{
			if (serialize == null) {
				throw new ArgumentNullException ("serialize");
			}
			if (deserialize == null) {
				throw new ArgumentNullException ("deserialize");
			}
			this.serialize = serialize;
			this.deserialize = deserialize;
		}

		public object Serialize (object value, object context, Type type)
		{
			return serialize (value, context, type);
		}

		public object Deserialize (object value, object context, Type type)
		{
			return deserialize (value, context, type);
		}
	}

	public static object Serialize<T> (this IExplicitTypeSerializer source, T value, object context)
	{
		return source.Serialize (value, context, typeof(T));
	}
	
	/// <summary>
	/// The result is cast to T, so a deserializer that returns an incompatible object throws here.
	/// </summary>
	public static T Deserialize<T> (this IExplicitTypeSerializer source, object value, object context = null)
	{
		return (T)source.Deserialize (value, context, typeof(T));
	}
}
