/*
 * Maps one Campaign to a Hashtable holding its name and an ArrayList of per-level tables, and back
 * again. JSONSerializer calls it once per campaign, and the LevelSerializer passed in handles each
 * level. Because the ArrayList keeps insertion order, a round trip keeps the name and the order of
 * the levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.Common.Campaigns.Serializers
{
    /// <summary>
    /// Writes and reads one campaign as {"name":"Easy","levels":[...]}, each level through the
    /// level serializer.
    /// </summary>
    public class CampaignSerializer
    {
        private const string nameKey = "name";
        private const string levelsKey = "levels";

        private readonly LevelSerializer levelSerializer;

        public CampaignSerializer(LevelSerializer levelSerializer)
        {
            if (levelSerializer == null) { throw new ArgumentNullException("levelSerializer"); }

            this.levelSerializer = levelSerializer;
        }

        public Hashtable Serialize(Campaign campaign)
        {
            var levels = new ArrayList();
            foreach (var level in campaign.Levels)
            {
                levels.Add(levelSerializer.Serialize(level));
            }
            var table = new Hashtable();
            table[nameKey] = campaign.Name;
            table[levelsKey] = levels;
            return table;
        }

        public Campaign Deserialize(Hashtable table)
        {
            var levels = new List<Level>();
            // A missing levels entry, or one that is not a list, yields a campaign with no levels
            // instead of an error.
            var levelTables = table[levelsKey] as ArrayList;
            if (levelTables != null)
            {
                // Each element must be a Hashtable; anything else makes the cast in this foreach
                // throw InvalidCastException.
                foreach (Hashtable levelTable in levelTables)
                {
                    levels.Add(levelSerializer.Deserialize(levelTable));
                }
            }
            // A missing or non-string name becomes null.
            return new Campaign(table[nameKey] as string, levels);
        }
    }
}
