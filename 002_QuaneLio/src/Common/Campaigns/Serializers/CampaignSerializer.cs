using System;
using System.Collections.Generic;
using System.Text.Json;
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

        public void Serialize(Utf8JsonWriter writer, Campaign campaign)
        {
            writer.WriteStartObject();
            writer.WriteString(nameKey, campaign.Name);
            writer.WriteStartArray(levelsKey);
            foreach (var level in campaign.Levels)
            {
                levelSerializer.Serialize(writer, level);
            }
            writer.WriteEndArray();
            writer.WriteEndObject();
        }

        public Campaign Deserialize(JsonElement element)
        {
            string name = null;
            JsonElement value;
            if (element.TryGetProperty(nameKey, out value) && value.ValueKind == JsonValueKind.String)
            {
                name = value.GetString();
            }

            var levels = new List<Level>();
            if (element.TryGetProperty(levelsKey, out value) && value.ValueKind == JsonValueKind.Array)
            {
                foreach (var levelElement in value.EnumerateArray())
                {
                    levels.Add(levelSerializer.Deserialize(levelElement));
                }
            }

            return new Campaign(name, levels);
        }
    }
}
