/*
 * Maps a Level's five properties to a Hashtable and back for CampaignSerializer. Null properties
 * are stored as null entries. When reading, only the value types the decoder produces are
 * accepted; anything else reads as null, or as locked.
 */
using System;
using System.Collections;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.Common.Campaigns.Serializers
{
    /// <summary>
    /// Writes and reads one level as
    /// {"layout":"Turtle","tiles":144,"unlocked":true,"bestTime":null,"bestScore":null}.
    /// A missing "unlocked" reads as locked; missing numbers read as null.
    /// </summary>
    public class LevelSerializer
    {
        private const string layoutKey = "layout";
        private const string tilesKey = "tiles";
        private const string unlockedKey = "unlocked";
        private const string bestTimeKey = "bestTime";
        private const string bestScoreKey = "bestScore";

        public Hashtable Serialize(Level level)
        {
            var table = new Hashtable();
            table[layoutKey] = level.Layout;
            table[tilesKey] = level.Tiles;
            table[unlockedKey] = level.IsUnlocked;
            table[bestTimeKey] = level.BestTime;
            table[bestScoreKey] = level.BestScore;
            return table;
        }

        public Level Deserialize(Hashtable table)
        {
            float? bestTime = null;
            if (table[bestTimeKey] is double)
            {
                // Narrowed to float, so a long decimal time such as 12.3456789 comes back rounded
                // to float precision.
                bestTime = (float)(double)table[bestTimeKey];
            }
            // A level counts as unlocked only when the entry is the boolean true; a string such as
            // "true" reads as locked.
            return new Level(table[layoutKey] as string, ReadInt(table, tilesKey), true.Equals(table[unlockedKey]), bestTime, ReadInt(table, bestScoreKey));
        }

        private static int? ReadInt(Hashtable table, string key)
        {
            if (table[key] is double)
            {
                // Rounds to the nearest int, with halves going to even: 144.0 gives 144 and 2.5
                // gives 2. A value beyond the int range throws OverflowException.
                return Convert.ToInt32(table[key]);
            }
            return null;
        }
    }
}
