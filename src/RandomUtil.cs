using UnityEngine;

namespace Game
{
    public class RandomUtil
    {

        /// <summary>
        /// 随机种子
        /// </summary>
        private static System.Random random = new System.Random();
        public RandomUtil() {
        }

        /// <summary>
        /// 随机出 最小 最大
        /// </summary>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Max.</param>
        public static int Random(int min, int max)
        {
            //[min  max)
            int num = random.Next(min, max);
            // Negative draws are clamped to 0, so a negative min makes 0 come up more often than
            // other values.
            num = System.Math.Max(num, 0);
            return num;
        }
        /// <summary>
        /// Randoms the max.
        /// </summary>
        /// <returns>The max.</returns>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Max.</param>
        public static int RandomMax(int min, int max)
        {
            //[min  max]
            int num = random.Next(min,max+1);
            // max must stay below int.MaxValue, since max+1 would wrap.
            return num;
        }
        public static int Random(int max) {
            // Draws from [0, max). A max of 0 returns 0.
            return Random(0, max);
        }
    }
}
