/*
 * Models one NWN line as a record with fixed-position fields, each tagged with a short JSON key,
 * and checks it against its enclosing writer block. Validation asks the validation manager for the
 * parent ControlledWriterInformation and compares this record's submitter IP number with the IP
 * number of that block's SWR record.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("NWN")]
    public class NWN_NonRomanAlphabetWriterName : TransactionRecordBase
    {
        public NWN_NonRomanAlphabetWriterName() : base("NWN") { }

        public NWN_NonRomanAlphabetWriterName(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("NWN", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The parent is the writer block the NWN sits in; the as-cast gives null if the parent
            // is of another type.
            ControlledWriterInformation writerInfo = validationManager.GetParent(this) as ControlledWriterInformation;

            // The comparison is exact, character for character; any difference raises error 1,
            // which links both IP number fields.
            if (!writerInfo.SWR_WriterControlledBySubmitter.InterestedPartyNumber.Equals(SubmittersInterestedPartyNumber))
                ValidationResult.Add("NWN", ValidationLevel.Error, 1, $"The Interested Party Number of this [NWN] record is [{SubmittersInterestedPartyNumber}] but the Interested Party Number of the corresponding [SWR] record is [{writerInfo.SWR_WriterControlledBySubmitter.InterestedPartyNumber}].", LineNumber,
                    ValidatedFields.Create(this, nameof(SubmittersInterestedPartyNumber), writerInfo.SWR_WriterControlledBySubmitter, nameof(SWR_WriterControlledBySubmitter.InterestedPartyNumber)));
        }

        /// <summary>
        /// Positions chain with no gaps: 19+9=28, 28+160=188 and 188+160=348, so each field starts
        /// where the one before it ends.
        /// </summary>
        [StringPosition(19, 9)]
        [JsonShort("sip")]
        public string SubmittersInterestedPartyNumber { get; set; }

        [StringPosition(28, 160)]
        [Mandatory]
        [JsonShort("wln")]
        public string WriterLastName { get; set; }

        [StringPosition(188, 160)]
        [JsonShort("wfn")]
        public string WriterFirstName { get; set; }

        [StringPosition(348, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "CIS Language Code")]
        [JsonShort("lng")]
        public string LanguageCode { get; set; }
    }
}
