/*
 * Shared sizes and source codes: ten grids per home, four cells per grid, and the codes 1 and 2
 * for box and grid.
 */
namespace Game
{
    public class HomeConst
    {
        public const int HomeGridCount = 10;
        public const int HomeGridLength = 4;
        public const int HomeSourceBox = 1;
        public const int HomeSourceGrid = 2;

        public HomeConst()
        {
        }
    }
}
