/*
 * Scores one round. Each hit raises the combo and adds points scaled by its combo band, and misses
 * reset the combo. At the end GetLevel grades the round from the share of misses and goods among
 * allCount notes, and GetMoneyScale turns that grade into a money multiplier. SetScore dispatches
 * UpdateScore after each hit.
 */
using UnityEngine;

namespace Game
{
    public class QteScoreMgr
    {
        public const int QteLevel_SSS = 4;
        public const int QteLevel_SS = 3;
        public const int QteLevel_S = 2;
        public const int QteLevel_A = 1;
        public const int QteLevel_B = 0;

        public const int Good = 0;
        public const int Perfect = 1;
        public const int Miss = 2;

        public int maxCombo;
        public int comboCount;

        public int curScore;

        public int perfectCount;
        public int goodCount;
        public int missCount;
        public int HitCount;

        private int goodScore = 100;
        private int perfectScore = 200;

        /// <summary>
        /// Note count for the round, used only by GetLevel's thresholds.
        /// </summary>
        private int allCount;

        public static int ScoreConstNum = 10;

        public QteScoreMgr(int ac)
        {
            allCount = ac;
        }

        public void SetScore(int type)
        {
            // Incremented first, so the first hit is combo 1 and the bands below cover every hit.
            comboCount++;
            int score = 0;
            // A type other than Good or Perfect scores 0 but still raises combo and HitCount.
            switch (type)
            {
                case Good:
                    score = goodScore;
                    goodCount++;
                    break;
                case Perfect:
                    score = perfectScore;
                    perfectCount++;
                    break;
            }

            if (comboCount <= 50)
            {
                curScore += score;
            }

            // Bonus of 10% per started ten past 40: combo 51 gives 1 + 1 * 0.1, so a perfect earns
            // 220; combo 100 gives 1.6, so 320.
            if (comboCount >= 51 && comboCount <= 100)
            {
                curScore += (int)(score * (1 + ((int)((comboCount - 40) * 0.1f)) * 0.1f));
            }

            // Multiplier is 0.15 per started ten past 50: combo 120 gives 7 * 0.15 = 1.05, a
            // perfect 210; combo 150 gives 1.5, so 300.
            if (comboCount >= 101 && comboCount <= 150)
            {
                curScore += (int)(score * ((int)((comboCount - 50) * 0.1f) * 0.15f));
            }

            if (comboCount >= 151)
            {
                curScore += (int)(score * 1.5f);
            }

            HitCount++;

            if (comboCount > maxCombo)
            {
                maxCombo = comboCount;
            }

            GEventCenter<string>.Inst.DispatchEvent(EventNames.UpdateScore);
        }

        public void SetMiss(bool calc = true)
        {
            if (!BuyuManager.Inst.Gameing)
            {
                return;
            }
            // Misses outside a running game are ignored. With calc false the combo breaks without
            // counting a miss, so AllCombo and GetLevel are unaffected.
            comboCount = 0;
            if (calc)
            {
                missCount++;
            }
        }

        public int ClickCount
        {
            // The current combo, not HitCount.
            get { return comboCount; }
        }

        public int Score
        {
            get { return curScore; }
        }

        public int ClickStatus
        {
            get
            {
                // Combo tiers: 0 below 30, then 1 and 2, and 3 from 70; combo 55 gives 2.
                if (comboCount >= 70)
                {
                    return 3;
                }
                if (comboCount >= 50)
                {
                    return 2;
                }
                if (comboCount >= 30)
                {
                    return 1;
                }
                return 0;
            }
        }

        public bool AllCombo
        {
            get
            {
                return missCount == 0;
            }
        }

        public int GetLevel()
        {
            // Thresholds are fractions of the note count, rounded up: with 100 notes, 10 misses,
            // 20 goods, 5 goods; with 8 notes, 1, 2 and 1.
            int tenPercent = Mathf.CeilToInt(allCount * 0.1f);
            int twentyPercent = Mathf.CeilToInt(allCount * 0.2f);
            int fivePercent = Mathf.CeilToInt(allCount * 0.05f);

            Debug.Log("评分统计");
            Debug.Log("All  " + allCount);

            Debug.Log("Miss " + missCount);
            Debug.Log("Good " + goodCount);
            Debug.Log("Fc   " + AllCombo);

            // Checks run from worst to best. With 100 notes and no misses, 12 goods fall to A, 7
            // goods give S, 3 give SS and 0 give SSS. Any miss caps the grade at A. With allCount
            // 0 every threshold is 0, so the result is B.
            if (missCount >= tenPercent || goodCount >= twentyPercent)
            {
                return QteLevel_B;
            }

            if (missCount != 0)
            {
                return QteLevel_A;
            }

            if (goodCount < twentyPercent && goodCount >= tenPercent)
            {
                return QteLevel_A;
            }

            if (goodCount < tenPercent && goodCount >= fivePercent)
            {
                return QteLevel_S;
            }

            if (goodCount != 0 && goodCount < fivePercent)
            {
                return QteLevel_SS;
            }

            if (goodCount == 0)
            {
                return QteLevel_SSS;
            }

            return QteLevel_B;
        }

        public float GetMoneyScale()
        {
            int level = GetLevel();
            float scale = 0;
            switch (level)
            {
                case QteLevel_SSS:
                    scale = 1.5f;
                    break;
                case QteLevel_SS:
                    scale = 1.3f;
                    break;
                case QteLevel_S:
                    scale = 1.1f;
                    break;
                // A and B pay the same multiplier.
                case QteLevel_A:
                    scale = 1;
                    break;
                case QteLevel_B:
                    scale = 1;
                    break;
            }

            return scale;
        }

    }
}
