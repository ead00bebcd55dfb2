namespace Game
{
    /// <summary>
    /// Where the player is: the harbour, a fishing round or the home.
    /// </summary>
    public enum PlayerStatus
    {
        Normal,
        Fishing,
        Home
    }
}
