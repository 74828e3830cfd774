using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using QuaneLio.Common.Campaigns.Model;

namespace QuaneLio.Common.Campaigns.Serializers
{
    /// <summary>
    /// Turns the campaign list into the stored document and back:
    /// {"version":1,"campaigns":[{"name":"Easy","levels":[...]},...]}.
    /// Deserialize records the document's version (null when the document has none); Serialize
    /// writes the version held at that time.
    /// </summary>
    public class JSONSerializer
    {
        private const string versionKey = "version";
        private const string campaignsKey = "campaigns";

        private readonly CampaignSerializer campaignSerializer;

        public JSONSerializer(CampaignSerializer campaignSerializer)
        {
            if (campaignSerializer == null) { throw new ArgumentNullException("campaignSerializer"); }

            this.campaignSerializer = campaignSerializer;
        }

        public int? DocumentVersion { get; set; }

        public string Serialize(IList<Campaign> campaigns)
        {
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream))
                {
                    writer.WriteStartObject();
                    if (DocumentVersion.HasValue)
                    {
                        writer.WriteNumber(versionKey, DocumentVersion.Value);
                    }
                    writer.WriteStartArray(campaignsKey);
                    foreach (var campaign in campaigns)
                    {
                        campaignSerializer.Serialize(writer, campaign);
                    }
                    writer.WriteEndArray();
                    writer.WriteEndObject();
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public IList<Campaign> Deserialize(string json)
        {
            using (var document = JsonDocument.Parse(json))
            {
                var root = document.RootElement;
                JsonElement value;

                DocumentVersion = null;
                if (root.TryGetProperty(versionKey, out value) && value.ValueKind == JsonValueKind.Number)
                {
                    DocumentVersion = value.GetInt32();
                }

                var campaigns = new List<Campaign>();
                if (root.TryGetProperty(campaignsKey, out value) && value.ValueKind == JsonValueKind.Array)
                {
                    foreach (var campaignElement in value.EnumerateArray())
                    {
                        campaigns.Add(campaignSerializer.Deserialize(campaignElement));
                    }
                }
                return campaigns;
            }
        }
    }
}
