/*
 * Pays out a quest's item awards. Each award string is split on '#' into a type and a number: type
 * Money adds that much money and shows a reward dialog with CN config entry 46, and any other type
 * adds a home item built from the template whose id is the number. For example, "1#500" gives 500
 * money and "2#7" adds item template 7. Strings without exactly two non-empty parts are skipped,
 * and int.Parse throws on non-numeric parts.
 */
using System;

namespace Game
{
    public class AwardManager
    {
        public AwardManager()
        {
        }

        public static void GetAward(QuestTemp temp)
        { 
            var itemAward = temp.itemAward;

            foreach (var award in itemAward)
            {
                var itemStr = award.Split('#');

                if (itemStr.Length == 2 && !String.IsNullOrEmpty(itemStr[0]) && !String.IsNullOrEmpty(itemStr[1]))
                {
                    int type = int.Parse(itemStr[0]);
                    int num = int.Parse(itemStr[1]);

                    if (type == AwardType.Money)
                    {
                        GlobalData.Player.AddMoney(num);
                        var word = AppMain.Inst.ConfigMgr.CNConfig.Get(46).word;
                        ShowRewardDialog.CreateRewardDialog(word, num);
                    }
                    else
                    {
                        GlobalData.Player.HomeData.ItemList.Add(new HomeItemData().CreateByTemp(num));
                    }
                }

            }
        }
    }
}
