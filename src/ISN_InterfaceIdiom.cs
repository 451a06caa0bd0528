/// <summary>
/// Device idioms, with Undefined as -1, so an unset value reads as Phone.
/// </summary>
public enum ISN_InterfaceIdiom
{
	Phone		= 0,
	Pad			= 1,
	Undefined 	= -1
}
