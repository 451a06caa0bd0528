namespace Story
{
    /// <summary>
    /// The portrait slot of the current line's speaker; Narration when no slot holds the speaker.
    /// </summary>
    public enum SerifuChar
    {
        Narration,
        Left,
        Center,
        Right,
    }
}
