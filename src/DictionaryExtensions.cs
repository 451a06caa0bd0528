/*
 * Reads, defaults and writes values in string-keyed object dictionaries such as the ones MiniJSON
 * produces from save data. The generic GetValueOrDefault variants only read. The SetDefault
 * variants also insert the fallback, so later reads and saves see it. Typed getters come in three
 * forms: plain ones use the indexer and throw on a missing key, OrDefault ones return a fixed
 * fallback, and Lazy ones call a factory only on a miss. Private converters turn boxed JSON
 * numbers (long, double) or strings into int, float and BigInteger.
 */
using System;
using System.Collections.Generic;
using ScottGarland;


public static class DictionaryExtensions
{
    /// <summary>
    /// Returns default(TV), such as null or 0, on a miss and never changes the dictionary; a key
    /// stored with a null value looks the same as a missing one.
    /// </summary>
    public static TV GetValueOrDefault<TK, TV>(this IDictionary<TK, TV> dictionary, TK key)
    {
        TV value;
        if (dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return default(TV);
    }


    public static TV GetValueOrDefault<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, TV defaultValue)
    {
        TV value;
        if (dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValue;
    }


    /// <summary>
    /// The factory runs only on a miss, so a costly fallback is never built when the key exists.
    /// </summary>
    public static TV GetValueOrDefaultLazy<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, Func<TV> defaultValueFactory)
    {
        TV value;
        if (dictionary.TryGetValue(key, out value))
        {
            return value;
        }
        return defaultValueFactory();
    }


    public static TV SetDefault<TK, TV>(this IDictionary<TK, TV> dictionary, TK key)
    {
        TV value;
        if (!dictionary.TryGetValue(key, out value))
        {
            value = default(TV);
            dictionary.Add(key, value);
        }
        return value;
    }


    /// <summary>
    /// Inserts only on a miss: on an empty dictionary SetDefault("a", 3) adds and returns 3, and a
    /// later SetDefault("a", 7) returns 3 and leaves the entry as it is.
    /// </summary>
    public static TV SetDefault<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, TV defaultValue)
    {
        TV value;
        if (!dictionary.TryGetValue(key, out value))
        {
            value = defaultValue;
            dictionary.Add(key, value);
        }
        return value;
    }


    /// <summary>
    /// The factory runs only when the key is absent, and its result is both stored and returned.
    /// </summary>
    public static TV SetDefaultLazy<TK, TV>(this IDictionary<TK, TV> dictionary, TK key, Func<TV> defaultValueFactory)
    {
        TV value;
        if (!dictionary.TryGetValue(key, out value))
        {
            value = defaultValueFactory();
            dictionary.Add(key, value);
        }
        return value;
    }


    /// <summary>
    /// A missing key gives null through the factory passed to GetDictionaryOrDefault, which sends
    /// control to defaultValueFactory. A present key must hold a nested dictionary or the cast
    /// throws; that dictionary is handed with context and typeof(T) to
    /// Constants.Serializer.Deserialize and cast to T.
    /// </summary>
    public static T DeserializeValueOrDefaultLazy<T>(this IDictionary<string, object> source, string key, object context, Func<T> defaultValueFactory)
    {
        var dict = source.GetDictionaryOrDefault(key, () => (IDictionary<string, object>)null);
        if (dict != null)
            return (T)Constants.Serializer.Deserialize(dict, context, typeof(T));
        else
            return defaultValueFactory();
    }

    public static T DeserializeValueOrDefaultLazy<T>(this IDictionary<string, object> source, string key, Func<T> defaultValueFactory) { return source.DeserializeValueOrDefaultLazy(key, null, defaultValueFactory); }


    /// <summary>
    /// Uses the indexer, so a missing key throws instead of falling back.
    /// </summary>
    public static BigInteger GetBigInteger(this IDictionary<string, object> dictionary, string key)
    {
        return ToBigInteger(dictionary[key]);
    }


    /// <summary>
    /// Both a missing key and a stored null give defaultValue.
    /// </summary>
    public static BigInteger GetBigIntegerOrDefault(this IDictionary<string, object> dictionary, string key, BigInteger defaultValue)
    {
        var value = dictionary.GetValueOrDefault(key);
        return value == null ? defaultValue : ToBigInteger(value);
    }


    public static BigInteger GetBigIntegerOrDefaultLazy(this IDictionary<string, object> dictionary, string key, Func<BigInteger> defaultValueFactory)
    {
        var value = dictionary.GetValueOrDefault(key);
        return value == null ? defaultValueFactory() : ToBigInteger(value);
    }


    /// <summary>
    /// Stores the number as its string form rather than a long, so values beyond the long range
    /// survive a JSON round trip and ToBigInteger can read them back.
    /// </summary>
    public static void SetBigInteger(this IDictionary<string, object> dictionary, string key, BigInteger value)
    {
        dictionary[key] = value.ToString();
    }


    /// <summary>
    /// Accepts a boxed long, the form parsed JSON integers take, or a string as written by
    /// SetBigInteger; any other type, such as a double from a JSON number with a fraction, throws
    /// InvalidOperationException.
    /// </summary>
    static BigInteger ToBigInteger(object obj)
    {
        if (obj is long)
            return new BigInteger((long)obj);
        if (obj is string)
            return new BigInteger((string)obj);
        throw new InvalidOperationException();
    }


    public static bool GetBoolean(this IDictionary<string, object> dictionary, string key)
    {
        return (bool)dictionary[key];
    }


    /// <summary>
    /// Falls back only when the key is absent: a stored null makes the unboxing cast throw
    /// NullReferenceException, and a non-bool value throws InvalidCastException.
    /// </summary>
    public static bool GetBooleanOrDefault(this IDictionary<string, object> dictionary, string key)
    {
        return (bool)dictionary.GetValueOrDefault(key, false);
    }


    public static bool GetBooleanOrDefault(this IDictionary<string, object> dictionary, string key, bool defaultValue)
    {
        return (bool)dictionary.GetValueOrDefault(key, defaultValue);
    }


    public static bool GetBooleanOrDefaultLazy(this IDictionary<string, object> dictionary, string key, Func<bool> defaultValueFactory)
    {
        // The factory is wrapped in a lambda because a Func<bool> cannot stand in for the
        // Func<object> that the dictionary's value type needs, as variance does not apply to value
        // types.
        return (bool)dictionary.GetValueOrDefaultLazy(key, () => defaultValueFactory());
    }


    public static int GetInt32(this IDictionary<string, object> dictionary, string key)
    {
        return ToInt32(dictionary[key]);
    }


    /// <summary>
    /// Passing null as the fallback makes a stored null and a missing key behave alike, both giving
    /// 0.
    /// </summary>
    public static int GetInt32OrDefault(this IDictionary<string, object> dictionary, string key)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToInt32(value);
        else
            return 0;
    }


    public static int GetInt32OrDefault(this IDictionary<string, object> dictionary, string key, int defaultValue)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToInt32(value);
        else
            return defaultValue;
    }


    public static int GetInt32OrDefaultLazy(this IDictionary<string, object> dictionary, string key, Func<int> defaultValueFactory)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToInt32(value);
        else
            return defaultValueFactory();
    }


    public static float GetSingle(this IDictionary<string, object> dictionary, string key)
    {
        return ToSingle(dictionary[key]);
    }


    public static float GetSingleOrDefault(this IDictionary<string, object> dictionary, string key)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToSingle(value);
        else
            return 0f;
    }


    public static float GetSingleOrDefault(this IDictionary<string, object> dictionary, string key, float defaultValue)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToSingle(value);
        else
            return defaultValue;
    }


    public static float GetSingleOrDefaultLazy(this IDictionary<string, object> dictionary, string key, Func<float> defaultValueFactory)
    {
        var value = dictionary.GetValueOrDefault(key, null);
        if (value != null)
            return ToSingle(value);
        else
            return defaultValueFactory();
    }


    public static string GetString(this IDictionary<string, object> dictionary, string key)
    {
        return (string)dictionary[key];
    }


    /// <summary>
    /// The as cast turns any non-string value into a miss, so a stored 5L yields an empty string
    /// rather than an exception.
    /// </summary>
    public static string GetStringOrDefault(this IDictionary<string, object> dictionary, string key)
    {
        var s = dictionary.GetValueOrDefault(key, null) as string;
        return s != null ? s : string.Empty;
    }


    public static string GetStringOrDefault(this IDictionary<string, object> dictionary, string key, string defaultValue)
    {
        var s = dictionary.GetValueOrDefault(key, null) as string;
        return s != null ? s : defaultValue;
    }


    public static string GetStringOrDefaultLazy(this IDictionary<string, object> dictionary, string key, Func<string> defaultValueFactory)
    {
        var s = dictionary.GetValueOrDefault(key, null) as string;
        return s != null ? s : defaultValueFactory();
    }


    public static IList<object> GetList(this IDictionary<string, object> dictionary, string key)
    {
        return (IList<object>)dictionary[key];
    }


    /// <summary>
    /// The new empty list is returned but not stored, so adding to it leaves the dictionary
    /// unchanged; SetDefaultList is the variant that inserts.
    /// </summary>
    public static IList<object> GetListOrDefault(this IDictionary<string, object> dictionary, string key)
    {
        return (IList<object>)dictionary.GetValueOrDefaultLazy(key, () => new List<object>());
    }


    public static IList<object> GetListOrDefault(this IDictionary<string, object> dictionary, string key, Func<IList<object>> defaultValueFactory)
    {
        return (IList<object>)dictionary.GetValueOrDefaultLazy(key, () => defaultValueFactory());
    }


    public static IList<object> SetDefaultList(this IDictionary<string, object> dictionary, string key)
    {
        return (IList<object>)dictionary.SetDefaultLazy(key, () => new List<object>());
    }


    public static IList<object> SetDefaultList(this IDictionary<string, object> dictionary, string key, Func<IList<object>> defaultValueFactory)
    {
        return (IList<object>)dictionary.SetDefaultLazy(key, () => defaultValueFactory());
    }


    /// <summary>
    /// isChanged is only ever set to true, never cleared, so one flag can gather several calls: if
    /// the first call inserts and the second finds its key, the flag stays true and tells the
    /// caller the dictionary was modified.
    /// </summary>
    public static IList<object> SetDefaultList(this IDictionary<string, object> dictionary, string key, ref bool isChanged)
    {
        return (IList<object>)dictionary.SetDefaultWithChangeFlag(key, () => new List<object>(), ref isChanged);
    }


    public static IList<object> SetDefaultList(this IDictionary<string, object> dictionary, string key, Func<IList<object>> defaultValueFactory, ref bool isChanged)
    {
        return (IList<object>)dictionary.SetDefaultWithChangeFlag(key, () => defaultValueFactory(), ref isChanged);
    }


    public static IDictionary<string, object> GetDictionary(this IDictionary<string, object> dictionary, string key)
    {
        return (IDictionary<string, object>)dictionary[key];
    }


    public static IDictionary<string, object> GetDictionaryOrDefault(this IDictionary<string, object> dictionary, string key)
    {
        return (IDictionary<string, object>)dictionary.GetValueOrDefaultLazy(key, () => new Dictionary<string, object>());
    }


    public static IDictionary<string, object> GetDictionaryOrDefault(this IDictionary<string, object> dictionary, string key, Func<IDictionary<string, object>> defaultValueFactory)
    {
        return (IDictionary<string, object>)dictionary.GetValueOrDefaultLazy(key, () => defaultValueFactory());
    }


    /// <summary>
    /// Unlike GetDictionaryOrDefault, this inserts the new empty dictionary, so writes made to the
    /// returned dictionary end up in the parent.
    /// </summary>
    public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dictionary, string key)
    {
        return (IDictionary<string, object>)dictionary.SetDefaultLazy(key, () => new Dictionary<string, object>());
    }


    public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dictionary, string key, ref bool isChanged)
    {
        return (IDictionary<string, object>)dictionary.SetDefaultWithChangeFlag(key, () => new Dictionary<string, object>(), ref isChanged);
    }


    public static IDictionary<string, object> SetDefaultDictionary(this IDictionary<string, object> dictionary, string key, Func<IDictionary<string, object>> defaultValueFactory, ref bool isChanged)
    {
        return (IDictionary<string, object>)dictionary.SetDefaultWithChangeFlag(key, () => defaultValueFactory(), ref isChanged);
    }


    static object SetDefaultWithChangeFlag(this IDictionary<string, object> dictionary, string key, Func<object> defaultValueFactory, ref bool isChanged)
    {
        object value;
        if (!dictionary.TryGetValue(key, out value))
        {
            value = defaultValueFactory();
            dictionary.Add(key, value);
            isChanged = true;
        }
        return value;
    }


    /// <summary>
    /// Unboxes a long through a checked cast, so 3000000000L throws OverflowException; any other
    /// value must be exactly a boxed int, and a double such as 2.0 throws InvalidCastException.
    /// </summary>
    static int ToInt32(object value)
    {
        var type = value.GetType();
        if (type == typeof(long))
            return checked((int)(long)value);
        return (int)value;
    }


    /// <summary>
    /// A boxed double, the form MiniJSON gives fractional numbers, is narrowed to the nearest
    /// float, and a boxed long, the form it gives whole numbers, is converted; otherwise the value
    /// must be a boxed float.
    /// </summary>
    static float ToSingle(object value)
    {
        var type = value.GetType();
        if (type == typeof(double))
            return (float)(double)value;
        if (type == typeof(long))
            return (long)value;
        return (float)value;
    }
}
