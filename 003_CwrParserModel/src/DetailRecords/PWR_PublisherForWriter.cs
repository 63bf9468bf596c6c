/*
 * Represents a PWR line that links a writer to a publisher by IP number, and builds one from a
 * publishing contract. Validation walks up from the writer block to the work transaction and looks
 * for the publisher among the transaction's SPU records, then among its OPU records. It then
 * compares the publisher name and the writer IP number with the records it found. The factory
 * copies internal identifiers into the IP-number fields.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("PWR")]
    public class PWR_PublisherForWriter : TransactionRecordBase
    {
        public PWR_PublisherForWriter() : base("PWR") { }

        public PWR_PublisherForWriter(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("PWR", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Two levels up: writer block, then work transaction. A PWR left outside a writer
            // block has no writer or work to compare with.
            ControlledWriterInformation writerInfo = validationManager.GetParent(this) as ControlledWriterInformation;
            Transaction_Work trans = validationManager.GetParent(writerInfo) as Transaction_Work;
            if (trans == null) return;

            // Stays null until a publisher with the same IP number is found; both publisher checks
            // below depend on it.
            SPU_OPU_RecordBase owningPublisher = null;

            // SPU records are searched first, one per controlled publisher block, and the first
            // exact match ends the loop.
            foreach (ControlledPublisherInformation controlledPublisherInformation in trans.ControlledPublisherInformations)
            {
                if (controlledPublisherInformation.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter.InterestedPartyNumber.Equals(PublisherIpNumber))
                {
                    owningPublisher = controlledPublisherInformation.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter;
                    break;
                }
            }

            // OPU records are searched only if no SPU matched, so an SPU wins when an SPU and an
            // OPU share the number.
            if (owningPublisher == null)
                foreach (OPU_OtherPublisher otherPublisher in trans.OPU_OtherPublishers)
                {
                    if (otherPublisher.InterestedPartyNumber.Equals(PublisherIpNumber))
                    {
                        owningPublisher = otherPublisher;
                        break;
                    }
                }


            // No match raises error 1, and the name check below is then skipped.
            if (owningPublisher == null)
                ValidationResult.Add("PWR", ValidationLevel.Error, 1, $"No Publisher with the Interested Party Number [{PublisherIpNumber}] found in the corresponding [SPU] records.", LineNumber,
                    ValidatedFields.Create(this, nameof(PublisherIpNumber)));

            // Names are compared exactly, so any difference in case or spacing raises error 2,
            // which links both name fields.
            if (owningPublisher != null && !owningPublisher.PublisherName.Equals(PublisherName))
                ValidationResult.Add("PWR", ValidationLevel.Error, 2, $"Publisher Name in this record is [{PublisherName}], but in the corresponding SPU record it is [{owningPublisher.PublisherName}.]", LineNumber,
                    ValidatedFields.Create(this, nameof(PublisherName), owningPublisher, nameof(owningPublisher.PublisherName)));


            // The writer IP number must equal that of the SWR heading the enclosing writer block;
            // this check runs whether or not a publisher was found.
            if (!writerInfo.SWR_WriterControlledBySubmitter.InterestedPartyNumber.Equals(WriterIpNumber))
                ValidationResult.Add("PWR", ValidationLevel.Error, 5, $"Writer Interested Party Number in this record is [{WriterIpNumber}], but in the corresponding SWR record it is [{writerInfo.SWR_WriterControlledBySubmitter.InterestedPartyNumber}.]", LineNumber,
                    ValidatedFields.Create(this, nameof(WriterIpNumber), writerInfo.SWR_WriterControlledBySubmitter, nameof(writerInfo.SWR_WriterControlledBySubmitter.InterestedPartyNumber)));
        }

        [StringPosition(19, 9)]
        [Mandatory]
        [JsonShort("pip")]
        public string PublisherIpNumber { get; set; }

        [StringPosition(28, 45)]
        [Mandatory]
        [JsonShort("pbl")]
        public string PublisherName { get; set; }

        [StringPosition(73, 14)]
        [JsonShort("san")]
        public string SubmitterAgreementNumber { get; set; }

        [StringPosition(87, 14)]
        [JsonShort("saa")]
        public string SocietyassignedAgreementNumber { get; set; }

        [StringPosition(101, 9)]
        [Mandatory]
        [JsonShort("wip")]
        public string WriterIpNumber { get; set; }

        /// <summary>
        /// Maps contract and author identifiers straight into the record. The publisher's internal
        /// ID becomes the publisher IP number and the author's internal identifier becomes the
        /// writer IP number, so validation later matches them against SPU or OPU and SWR IP
        /// numbers.
        /// </summary>
        public static PWR_PublisherForWriter CreateFromWelrano(PublishingContractItem publishingContractItem, Author author, Log log)
        {
            PWR_PublisherForWriter me = new PWR_PublisherForWriter();

            me.PublisherIpNumber = publishingContractItem.Publisher.InternalID;
            me.PublisherName = publishingContractItem.Publisher.NameDisplay;
            me.SubmitterAgreementNumber = publishingContractItem.AgreementNumberByPublisher;
            me.SocietyassignedAgreementNumber = publishingContractItem.AgreementNumberBySociety;
            me.WriterIpNumber = author.InternalIdentifier;

            return me;
        }
    }
}
