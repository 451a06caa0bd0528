/// <summary>
/// Holds the five texts of the review request popup. Each one is read from the current localization
/// when the object is created.
/// </summary>
public class ReviewRequestContext {
    const string DEFAULT_TITLE_LOCALIZATION_KEY = "ReviewReminder.Title";
    const string DEFAULT_MESSAGE_LOCALIZATION_KEY = "ReviewReminder.Message";
    const string DEFAULT_RATE_LOCALIZATION_KEY = "ReviewReminder.Rate";
    const string DEFAULT_REMIND_LOCALIZATION_KEY = "ReviewReminder.Remind";
    const string DEFAULT_DECLINE_LOCALIZATION_KEY = "ReviewReminder.Decline";

    /// <summary>
    /// Any field can be overwritten after construction and before Show, to replace a default text.
    /// </summary>
    public string title = Localization.Current.Get(DEFAULT_TITLE_LOCALIZATION_KEY);
    public string message = Localization.Current.Get(DEFAULT_MESSAGE_LOCALIZATION_KEY);
    public string rate = Localization.Current.Get(DEFAULT_RATE_LOCALIZATION_KEY);
    public string remind = Localization.Current.Get(DEFAULT_REMIND_LOCALIZATION_KEY);
    public string decline = Localization.Current.Get(DEFAULT_DECLINE_LOCALIZATION_KEY);
}
