/*
 * Holds game-wide constants and enums: identifiers and keys, the ad unit list as a string, and
 * enums for currencies, tutorials, fish, resources, achievements and sound ids.
 */
using UnityEngine;

namespace LantaLin
{
    public class SpecialData
    {

        public static readonly int GameID = 2;
        public static readonly string keyGame = "sarzaminGanj";
        /// <summary>
        /// Pipes stand for double quotes; AdsController replaces them to get a JSON array of name
        /// and key pairs.
        /// </summary>
        public static readonly string ads = "[{|name|:|Main|,|key|:|YOUR_AD_UNIT_ID|}]";
        public static readonly string keyAds = "YOUR_ADS_KEY";
        public static readonly string Game = "SudoQ";
        public enum NameCurrency { PowerUp_Hint1, Gem, Heart }
        public enum Toturials { OpenFish, BuyFish, CloseFish, FeedFish, UseTor, SellFish, ShowAchivment }

        public enum Fish
        {
            Fish_01,
            Fish_02,
            Fish_03,
            Fish_04,
            Fish_05,
            Fish_06,
            Fish_07,
            Fish_08,
            Fish_09,
        }
        public enum Resource
        {
            Food_Capecity,
            Food_Count_Make,
            Food_Count_Passive,
            Food_Time_NeedTOMake,
            Food_Count_Make_Hold,
            Food_Index_Food,
            Boat_Count,
            Boat_Index,
            Fish_Index,
            Fish_Coefficient,
            Boat_Extra_Capexity
        }
        public enum Achivment
        {
            Bubble,
            Coin,
            CountBuyer,
            FishMake,
            Gem,
            Level,
            UnlockFish,
            UpgradeFish,
            Video,
        }

        public enum Reason { Ads, IAP }
        public enum Ads
        {
            Main,
        }


        /// <summary>
        /// Sound ids are the category number times 1000 plus the position in that category's sound
        /// list, which SoundController splits with / 1000 and % 1000.
        /// </summary>
        public class Sound
        {
            public enum Category
            {
                Matn,
                SFX
            }
            public enum Matn
            {
                /// <summary>
                /// Category Matn is 0, so its ids start at 0.
                /// </summary>
                Main = 0000,

            }

            public enum SFX
            {
                /// <summary>
                /// SFX is category 1, so its ids start at 1000 and the rest follow in order; for
                /// example, Hint is 1004, the fifth sound.
                /// </summary>
                Btn = 1000,
                True,
                False,
                True_Row,
                Hint,
                EndLevel_Dast,
                EndLevel_speak,
                CoinFly,
                CoinRecive,


            }
        }
    }
}
