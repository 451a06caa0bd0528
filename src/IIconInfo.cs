/// <summary>
/// Two icon name strings, Icon_off and Icon_on.
/// </summary>
public interface IIconInfo
{
    string Icon_off { get; }

    string Icon_on { get; }
}
