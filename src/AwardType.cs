/*
 * Integer codes for award kinds. They are compared with the type part of quest award strings.
 */
namespace Game
{
    public class AwardType
    {
        public const int Money = 1;
        public const int Sean = 2;
        public const int Ship = 3;
        public const int Port = 4;

        public AwardType()
        {
        }
    }
}
