/*
 * Starts a publisher chain from a publisher record and flags the chain when its first record has
 * an unexpected type.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.DetailRecords;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("Opi")]
    public class OriginalPublisherInformation : PublisherInformation
    {
        public OriginalPublisherInformation() { }

        /// <summary>
        /// Returns null only for a null record. Any other record is wrapped, and a publisher type
        /// other than "E", "PA" or "AQ" adds a hierarchy-level entry to the record's own validation
        /// result, for example "The start of a publisher chain was [SE]." The wrapper is still
        /// returned, so the chain keeps building.
        /// </summary>
        public static OriginalPublisherInformation Create(SPU_PublisherControlledBySubmitter originalPublisher, SeldeTo.EDI.BradetroEDIParserWorkerData workerData)
        {
            if (originalPublisher == null)
                return null;

            OriginalPublisherInformation result = new OriginalPublisherInformation();
            result.SPU_PublisherControlledBySubmitter = originalPublisher;

            if (!originalPublisher.PublisherType.Equals("E") && !originalPublisher.PublisherType.Equals("PA") && !originalPublisher.PublisherType.Equals("AQ"))
            {
                originalPublisher.ValidationResult.Add(
                    "SPU",
                    ValidationLevel.HIERARCHY,
                    2,
                    "The start of a publisher chain was [" + originalPublisher.PublisherType + "].",
                    originalPublisher.LineNumber,
                    ValidatedFields.Create(originalPublisher, nameof(SPU_PublisherControlledBySubmitter.PublisherType)));
            }

            return result;
        }
    }
}
