/*
 * Wraps a publisher record as an administrator entry that can sit under a controlled publisher
 * chain or a sub-publisher.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Adm")]
    public class AdministratorPublisherInformation : PublisherInformation
    {
        public AdministratorPublisherInformation() { }

        /// <summary>
        /// Returns a new instance holding the record only when its publisher type is "AM"; a null
        /// record or any other type gives null, so the caller can tell whether this record belongs
        /// in an administrator slot.
        /// </summary>
        public static AdministratorPublisherInformation Create(SPU_PublisherControlledBySubmitter administratorPublisher)
        {
            if (administratorPublisher != null && administratorPublisher.PublisherType.Equals("AM"))
            {
                AdministratorPublisherInformation result = new AdministratorPublisherInformation();
                result.SPU_PublisherControlledBySubmitter = administratorPublisher;
                return result;
            }
            return null;
        }
    }
}
