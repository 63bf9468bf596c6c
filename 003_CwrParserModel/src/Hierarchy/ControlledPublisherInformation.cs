/*
 * Groups one publisher chain: an original publisher plus any administrators, sub-publishers and
 * income-participant publisher records attached after it. Instances are built empty and filled by
 * the caller, which sets the original publisher and appends to the lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;



namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Cnp")]
    public class ControlledPublisherInformation
    {
        /// <summary>
        /// All three lists are created here and have private setters, so they are never null and
        /// callers can append without checking; the original publisher stays null until set.
        /// </summary>
        public ControlledPublisherInformation()
        {
            AdministratorInformations = new List<AdministratorPublisherInformation>();
            SubpublisherInformations = new List<SubPublisherInformation>();
            SPU_IncomeParticipantPublishers = new List<SPU_PublisherControlledBySubmitter>();
        }

        [JSON.JsonShort("Opi")]
        public OriginalPublisherInformation OriginalPublisherInformation { get; set; }
        [JSON.JsonShort("Api")]
        public List<AdministratorPublisherInformation> AdministratorInformations { get; private set; }
        [JSON.JsonShort("Spi")]
        public List<SubPublisherInformation> SubpublisherInformations { get; private set; }
        [JSON.JsonShort("Spus")]
        public List<SPU_PublisherControlledBySubmitter> SPU_IncomeParticipantPublishers { get; private set; }
    }
}
