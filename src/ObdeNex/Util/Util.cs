// ObdeNex.Util: StoryNarrationBalloon.cs names this namespace with a using but uses no type from it.
namespace ObdeNex.Util
{
}
