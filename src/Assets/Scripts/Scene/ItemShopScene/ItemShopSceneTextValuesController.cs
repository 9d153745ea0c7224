/*
 * Writes up to three label and value rows about an item's effects. The reuse-time row is written
 * for every kind. The other two rows depend on the kind: two stat rows for the four food kinds,
 * one recovery row for DRUG, and blank rows for POSE.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Telrinia
{
    public class ItemShopSceneTextValuesController : MonoBehaviour
    {
        public Text text1;
        public Text text2;
        public Text text3;
        
        public Text text1Value;
        public Text text2Value;
        public Text text3Value;

        public void SetUp(ItemType itemType)
        {
            // EffectiveDuration is treated as seconds and cast to int. Only the Hours and Minutes
            // components are shown, so 5400 shows as 01 and 30, and a whole day or leftover
            // seconds are dropped.
            var remainingTime = new TimeSpan(0, 0, (int) itemType.EffectiveDuration);

            text1.text = "再使用まで";
            text1Value.text = $"{remainingTime.Hours:00}時間{remainingTime.Minutes:00}分\n";

            // GOHAN, FRUIT, OYATSU and DRINK show AttackValue as a whole number and SearchValue as
            // a percentage, e.g. 0.15 shows +15.
            if (itemType.KindType == ItemKindType.GOHAN || itemType.KindType == ItemKindType.FRUIT || itemType.KindType == ItemKindType.OYATSU || itemType.KindType == ItemKindType.DRINK)
            {
                text2.text = "忠誠心";
                text2Value.text = $"+{(int)itemType.AttackValue}\n";
                text3.text = "発見率";
                text3Value.text = $"+{(int)(itemType.SearchValue * 100)}%\n";
            }

            if (itemType.KindType == ItemKindType.DRUG)
            {
                text2.text = "HP回復";
                // A positive RecoverRatioValue takes precedence, e.g. 0.25 shows +25 as a
                // percentage; otherwise RecoverValue is shown as a flat number. The third row is
                // blanked in both cases.
                if (itemType.RecoverRatioValue > 0.0f)
                {
                    text2Value.text = $"+{(int)(itemType.RecoverRatioValue * 100)}%\n";
                    text3.text = string.Empty;
                    text3Value.text = string.Empty;
                }
                else
                {
                    text2Value.text = $"+{(int)itemType.RecoverValue}\n";
                    text3.text = string.Empty;
                    text3Value.text = string.Empty;
                }
            }
            
            // Poses blank both stat rows; a kind matching none of these branches leaves rows 2 and
            // 3 with their previous text.
            if (itemType.KindType == ItemKindType.POSE)
            {
                text2.text = string.Empty;
                text2Value.text = string.Empty;
                text3.text = string.Empty;
                text3Value.text = string.Empty;
            }


        }
    }
}
