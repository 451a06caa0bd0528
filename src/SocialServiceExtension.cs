/// <summary>
/// Adds IsImplemented to any ISocialService; it is true when the reference is not null.
/// </summary>
public static class SocialServiceExtension {
    public static bool IsImplemented(this ISocialService service) {
        return service != null;
    }
}
