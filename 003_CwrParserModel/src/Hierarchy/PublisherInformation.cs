/*
 * Holds one publisher record with its optional name record and its territory records. It is the
 * shared base for original, administrator and sub-publisher entries.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Pbi")]
    public class PublisherInformation
    {
        /// <summary>
        /// The territory list starts empty and has a private setter, so it is never null for
        /// callers that append to it.
        /// </summary>
        public PublisherInformation()
        {
            SPT_PublisherTerritoriesOfControl = new List<SPT_PublisherTerritoryOfControl>();
        }

        [JSON.JsonShort("SPU")]
        public SPU_PublisherControlledBySubmitter SPU_PublisherControlledBySubmitter { get; set; }
        [JSON.JsonShort("NPN")]
        public NPN_NonRomanAlphabetPublisherName NPN_NonRomanAlphabetPublisherName { get; set; }
        [JSON.JsonShort("SPTs")]
        public List<SPT_PublisherTerritoryOfControl> SPT_PublisherTerritoriesOfControl { get; private set; }
    }
}
