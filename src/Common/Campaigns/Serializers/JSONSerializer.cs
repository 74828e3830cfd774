/*
 * Converts the whole campaign list to and from JSON text by building nested Hashtables and
 * ArrayLists, one table per campaign via CampaignSerializer, then handing the outer table to the
 * vendor JSON encoder or taking it from the decoder. DocumentVersion is state shared by the two
 * calls: a Deserialize followed by a Serialize writes back the version just read. Setting it by
 * hand therefore has to come after any Deserialize on the same instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneLio.Common.Campaigns.Model;
using QuaneLio.Common.Vendor.JSON;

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
            var campaignTables = new ArrayList();
            foreach (var campaign in campaigns)
            {
                campaignTables.Add(campaignSerializer.Serialize(campaign));
            }
            var document = new Hashtable();
            // A null version leaves the key out, so an unversioned document is written back
            // unversioned.
            if (DocumentVersion.HasValue)
            {
                document[versionKey] = DocumentVersion.Value;
            }
            document[campaignsKey] = campaignTables;
            return JSON.JsonEncode(document);
        }

        public IList<Campaign> Deserialize(string json)
        {
            // The top-level JSON value must be an object; an array or a scalar makes this cast
            // throw.
            var document = (Hashtable)JSON.JsonDecode(json);

            // Cleared first, so a document without a version does not keep the version from an
            // earlier call.
            DocumentVersion = null;
            // Numbers come back from the decoder as double, e.g. 1 arrives as 1.0 and converts to
            // 1; a version given as a string is ignored.
            if (document[versionKey] is double)
            {
                DocumentVersion = Convert.ToInt32(document[versionKey]);
            }

            var campaigns = new List<Campaign>();
            var campaignTables = document[campaignsKey] as ArrayList;
            if (campaignTables != null)
            {
                foreach (Hashtable campaignTable in campaignTables)
                {
                    campaigns.Add(campaignSerializer.Deserialize(campaignTable));
                }
            }
            return campaigns;
        }
    }
}
