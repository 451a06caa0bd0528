/// <summary>
/// Looks up a hero's localized name under its id plus ".name", for example "h1" gives "h1.name".
/// </summary>
public static class HeroLocalization
{
    public static string GetName(this HeroType heroType)
    {
        return Localization.Current.Get(heroType.Id + ".name");
    }
}
