/// <summary>
/// Marks a UI screen.
/// </summary>
public interface IUI
{
}
