using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model.TransactionHeaderRecords
{
    /// <summary>
    /// ISW transaction header. It shares the NwrRevIswExcRecord base and differs only by the "ISW"
    /// record tag.
    /// </summary>
    [BradetroEDIRecord("ISW")]
    public class ISW_Transaction_Record : NwrRevIswExcRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ISW_Transaction_Record"/> class.
        /// </summary>
        public ISW_Transaction_Record()
            : base("ISW")
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ISW_Transaction_Record"/> class.
        /// </summary>
        /// <param name="parserResultItem">The parser result item.</param>
        /// <param name="cache">The cache with all BradetroEDIRecordAttributes of all record according to the BRADETRO standard</param>
        public ISW_Transaction_Record(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("ISW", line, lineNumber, parserResultItem, cache)
        {
        }
    }
}
