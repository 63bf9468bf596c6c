/*
 * Extends the publisher entry for a sub-publisher, adding a list of administrators that act under
 * it.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using SeldeTo.EDI.Records;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Spi")]
    public class SubPublisherInformation : PublisherInformation
    {
        /// <summary>
        /// The administrator list starts empty so callers can append to it without checking.
        /// </summary>
        public SubPublisherInformation()
        {
            AdministeringSubPublishers = new List<AdministratorPublisherInformation>();
        }

        [JSON.JsonShort("Asp")]
        public List<AdministratorPublisherInformation> AdministeringSubPublishers { get; private set; }

        /// <summary>
        /// Returns null for a null record or any publisher type other than "SE", letting the caller
        /// try the other publisher factories.
        /// </summary>
        public static SubPublisherInformation Create(SPU_PublisherControlledBySubmitter subPublisher)
        {
            if (subPublisher == null || !subPublisher.PublisherType.Equals("SE"))
                return null;

            SubPublisherInformation result = new SubPublisherInformation();
            result.SPU_PublisherControlledBySubmitter = subPublisher;
            return result;
        }
    }
}
