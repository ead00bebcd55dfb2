/*
 * Keeps one song's best results, keyed by bgmId, for the handbook list in HomeMgr.
 */
using System;

namespace Game
{
    [Serializable]
    public class HandBookData
    {
        public const int HandBook_buyu = 1;
        public int bgmId; //背景音乐id
        public int maxScore; //记录最大分值
        public bool isFullCombo; //单次QTE是否全中
        public int level; //单次QTE最高等级

        public HandBookData(int id)
        {
            bgmId = id;
        }

        /// <summary>
        /// level and maxScore only move up; a tie on score rewrites the same value. isFullCombo
        /// takes the full flag of the latest call, whether true or false.
        /// </summary>
        public void Check(int checkType, int score, int qtelevel, bool full)
        {
            if (qtelevel > this.level)
            {
                this.level = qtelevel;
            }

            if (score >= this.maxScore)
            {
                this.maxScore = score;
            }

            if (full)
            {
                this.isFullCombo = true;
            }
            else
            {
                this.isFullCombo = false;
            }
        }
    }
}
