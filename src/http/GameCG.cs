/*
 * Class GameCG with an empty constructor and two empty static methods.
 */
namespace http
{
    public class GameCG
    {
        public GameCG()
        {
        }

        public static void Test()
        {
        }

        public static void Other()
        {
        }
    }
}
