/// <summary>
/// Returns the localized name of a NervMemberType, looked up under its id followed by ".name".
/// </summary>
public static class NervMemberLocalization
{
	
	public static string Name (this NervMemberType nervMemberType)
	{
		return Localization.Current.Get (nervMemberType.Id + ".name");
	}
	
}
