namespace Game
{
    public class ENUM
    {
        /// <summary>
        /// The sizeType numbers of home items, which give an item's footprint in a grid's four
        /// cells (see HomeGrid and HomeGridData).
        /// </summary>
        public enum ItemSizeType
        {
            H1 = 1,
            H2 = 2,
            W2 = 3,
            Longth = 4,
            S1 = 5,
            S2 = 6,
            Owner = 7,
            Big = 8
        }
    }
}
