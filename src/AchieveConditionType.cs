namespace Game
{
    /// <summary>
    /// Achievement needType values passed to AchieveSave.Check. BuyuManager passes 1 (a catch)
    /// and 3 (a full combo on a fish) as plain numbers.
    /// </summary>
    public class AchieveConditionType
    {
        public const int GetNewShip = 2;
    }
}
