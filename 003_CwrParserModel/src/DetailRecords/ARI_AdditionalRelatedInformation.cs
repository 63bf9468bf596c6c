/*
 * Holds one ARI line as five string fields, each tied by StringPosition to a start and a width in
 * the line. The widths run end to end: SocietyNumber starts at 19 with width 3 and ends where
 * WorkNumber starts at 22. The empty constructor serves code that fills the fields itself, and the
 * other passes the raw line, its number, the parser result and the cache to the base for parsing.
 * FieldLevelValidation then checks the parsed fields against each other.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using System;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// 4.12 ARI Additional Related Information
    /// </summary>
    [BradetroEDIRecord("ARI")]
    public class ARI_AdditionalRelatedInformation : TransactionRecordBase
    {
        public ARI_AdditionalRelatedInformation() : base("ARI") { }
        public ARI_AdditionalRelatedInformation(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : 
            base("ARI", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Warning 1 needs both fields blank, so a record with only a Note or only a WorkNumber
            // passes this check.
            if (string.IsNullOrWhiteSpace(WorkNumber) && string.IsNullOrWhiteSpace(Note))
                ValidationResult.Add("ARI", ValidationLevel.Warning, 1, "Work Number and Note are both empty.",
                    LineNumber, ValidatedFields.Create(this, nameof(Note), this, nameof(WorkNumber)));

            // Info 3 is reached only with a non-blank Note, so a record with neither field draws
            // warning 1 alone, not both.
            if (!string.IsNullOrWhiteSpace(Note))
                if (string.IsNullOrWhiteSpace(SubjectCode))
                    ValidationResult.Add("ARI", ValidationLevel.Info, 3, "Note is [" + Note + "], but Subject Code is empty.",
                        LineNumber, ValidatedFields.Create(this, nameof(Note), this, nameof(SubjectCode)));
        }

        [StringPosition(19, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Society Code")]
        [Mandatory]
        [JsonShort("soc")]
        public string SocietyNumber { get; set; }

        [StringPosition(22, 14)]
        [JsonShort("wrk")]
        public string WorkNumber { get; set; }

        [StringPosition(36, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Type of Right")]
        [JsonShort("rgt")]
        public string TypeofRight { get; set; }


        [StringPosition(39, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Subject Codes")]
        [JsonShort("sub")]
        public string SubjectCode { get; set; }


        [StringPosition(41, 160)]
        [JsonShort("not")]
        public string Note { get; set; }
    }
}
