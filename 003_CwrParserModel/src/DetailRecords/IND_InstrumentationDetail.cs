/*
 * Models the IND record: an instrument code at 19 and a player count at 22, each three characters
 * wide, with no cross-field validation. The enclosing InstrumentationInformation holds these
 * records, and INS validation counts them.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// 4.13.2 IND Instrumentation Detail
    /// </summary>
    [BradetroEDIRecord("IND")]
    public class IND_InstrumentationDetail : TransactionRecordBase
    {
        public IND_InstrumentationDetail() : base("IND") { }
        public IND_InstrumentationDetail(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : 
            base("IND", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
        }

        [StringPosition(19, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Instrument")]
        [Mandatory]
        [JsonShort("icd")]
        public string InstrumentCode { get; set; }

        /// <summary>
        /// NumberOfPlayers is held as text, so no numeric check happens here.
        /// </summary>
        [StringPosition(22, 3)]
        [Mandatory]
        [JsonShort("nop")]
        public string NumberOfPlayers { get; set; }
    }
}
