/*
 * Base for records that sit inside a transaction, adding transaction and record sequence numbers
 * as mandatory numeric fields; one constructor takes only the record type, the other passes a
 * source line, its line number, the parser result and the attribute cache to the base.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace SeldeTo.EDI.Records
{
    public abstract class TransactionRecordBase : BradetroEDIRecordBase
    {
        public TransactionRecordBase(string recordType) : base(recordType)
        {
        }

        public TransactionRecordBase(string recordType, string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base(recordType, line, lineNumber, parserResultItem, cache)
        {
        }

        /// <summary>
        /// Transmission.ToRecordList overwrites this and RecordNumber with zero-padded eight-digit
        /// counters.
        /// </summary>
        [StringPosition(3, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("tnr")]
        public string TransactionNumber { get; set; }

        [StringPosition(11, 8)]
        [DataType(DataTypEnumeration.Numeric, RejectionLevel.Field, "")]
        [Mandatory]
        [JsonShort("rnr")]
        public string RecordNumber { get; set; }
    }
}
