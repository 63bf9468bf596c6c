/*
 * Maps an agreement territory line made of two fields: a one-column inclusion or exclusion
 * indicator starting at column 19, and a four-column TIS code right after it.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("TER")]
    public class TER_TerritoryInAgreement : TransactionRecordBase
    {
        public TER_TerritoryInAgreement() : base("TER") { }

        public TER_TerritoryInAgreement(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("TER", line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Left empty, so this record adds no cross-field rules of its own.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
        }

        /// <summary>
        /// Both fields are Mandatory, and a bad indicator is rejected at record level, not at
        /// transaction level.
        /// </summary>
        [StringPosition(19, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Inclusion Exclusion Indicator")]
        [Mandatory]
        [JsonShort("iei")]
        public string InclusionExclusionIndicator { get; set; }

        [StringPosition(20, 4)]
        [DefaultFormat(DefaultFormatEnumeration.TisCode)]
        [Mandatory]
        [JsonShort("tis")]
        public string TisNumericCode { get; set; }
    }
}
