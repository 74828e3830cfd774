using System.Text.Json;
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

        public void Serialize(Utf8JsonWriter writer, Level level)
        {
            writer.WriteStartObject();
            writer.WriteString(layoutKey, level.Layout);
            WriteNumber(writer, tilesKey, level.Tiles);
            writer.WriteBoolean(unlockedKey, level.IsUnlocked);
            if (level.BestTime.HasValue)
            {
                writer.WriteNumber(bestTimeKey, level.BestTime.Value);
            }
            else
            {
                writer.WriteNull(bestTimeKey);
            }
            WriteNumber(writer, bestScoreKey, level.BestScore);
            writer.WriteEndObject();
        }

        public Level Deserialize(JsonElement element)
        {
            string layout = null;
            JsonElement value;
            if (element.TryGetProperty(layoutKey, out value) && value.ValueKind == JsonValueKind.String)
            {
                layout = value.GetString();
            }

            bool isUnlocked = element.TryGetProperty(unlockedKey, out value) && value.ValueKind == JsonValueKind.True;

            float? bestTime = null;
            if (element.TryGetProperty(bestTimeKey, out value) && value.ValueKind == JsonValueKind.Number)
            {
                bestTime = value.GetSingle();
            }

            return new Level(layout, ReadInt(element, tilesKey), isUnlocked, bestTime, ReadInt(element, bestScoreKey));
        }

        private static void WriteNumber(Utf8JsonWriter writer, string key, int? number)
        {
            if (number.HasValue)
            {
                writer.WriteNumber(key, number.Value);
            }
            else
            {
                writer.WriteNull(key);
            }
        }

        private static int? ReadInt(JsonElement element, string key)
        {
            JsonElement value;
            if (element.TryGetProperty(key, out value) && value.ValueKind == JsonValueKind.Number)
            {
                return value.GetInt32();
            }
            return null;
        }
    }
}
