/// <summary>
/// Returns the localized name of an EvaType, looked up under its id followed by ".name".
/// </summary>
public static class EvaTypeLocalization
{

	public static string Name (this EvaType evaType)
	{
		return Localization.Current.Get (evaType.Id + ".name");
	}

}
