namespace ZalnofenConfig
{
    /// <summary>
    /// The key device configuration's state, shown in the window title.
    /// </summary>
    public enum State
    {
        STATE_NOT_CONNECTED,
        STATE_NOT_PAIRED,
        STATE_PAIRED,
        STATE_REFRESHED,
        STATE_NOT_SET
    }
}
