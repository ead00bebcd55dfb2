namespace Game
{
    /// <summary>
    /// A quest's life: not yet accepted, accepted and counting, goal reached and waiting for the
    /// claim.
    /// </summary>
    public enum QuestStatus
    {
        UnAccept,
        Doing,
        Achieve
    }
}
