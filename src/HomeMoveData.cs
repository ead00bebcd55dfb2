/*
 * Carries an item being moved and where it came from: sourType, plus, for an item taken from a
 * grid, that grid, its placement, home id and grid index. Unset ids default to -1 and references
 * to null.
 */
namespace Game
{
    public class HomeMoveData
    {
        public HomeGridData griddata;
        public HomeGridPos gridpos;
        public int homeid;
        public int gridid;
        public HomeItemData Item;
        public int sourType;

        public HomeMoveData(int st, HomeItemData item, HomeGridData grid = null, HomeGridPos pos = null, int hid = -1, int gid = -1)
        {
            sourType = st;
            Item = item;
            griddata = grid;
            gridpos = pos;
            homeid = hid;
            gridid = gid;
        }
    }
}
