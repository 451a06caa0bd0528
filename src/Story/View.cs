// Story.View: StoryCalloutBalloon.cs names this namespace with a using but uses no type from it.
namespace Story.View
{
}
