/*
 * Hero definition whose only data is the "id" string of its JSON entry.
 */
using System.Collections.Generic;

public class HeroType
{
    public string Id { get; private set; }

    public HeroType(IDictionary<string, object> source)
    {
        Id = source.GetString("id");
    }
}
