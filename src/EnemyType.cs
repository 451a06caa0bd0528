using System.Collections.Generic;
using ScottGarland;

/// <summary>
/// An enemy: its id (also the name of its prefab and of its localized name) and its max HP.
/// Saved as a dictionary {"id", "max_hp"}; max_hp is a decimal string as SetBigInteger writes it.
/// Equality is by reference, so every respawn is a new value even with the same id.
/// </summary>
[StaticCustomSerializable]
public class EnemyType : IIdInfo, ICustomSerializable
{
    public string Id { get; private set; }

    public BigInteger MaxHP { get; private set; }

    public EnemyType(string id, BigInteger maxHp)
    {
        Id = id;
        MaxHP = maxHp;
    }

    /// <summary>
    /// Reads "id" and an optional "max_hp" (a JSON integer or a decimal string; 0 when absent).
    /// </summary>
    public EnemyType(IDictionary<string, object> source)
        : this(source.GetString("id"), source.GetBigIntegerOrDefault("max_hp", 0))
    {
    }

    public EnemyType(IDictionary<string, object> value, object context)
        : this(value)
    {
    }

    public void ResetMaxHp(BigInteger hp)
    {
        MaxHP = hp;
    }

    public object Serialize(object context)
    {
        var dictionary = new Dictionary<string, object>();
        dictionary["id"] = Id;
        dictionary.SetBigInteger("max_hp", MaxHP);
        return dictionary;
    }
}
