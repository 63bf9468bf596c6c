using SeldeTo.EDI;
using SeldeTo.EDI.Meta;

namespace CwrParser.Model.TransactionHeaderRecords
{
    /// <summary>
    /// Exception transaction header. The "EXC" tag is passed to the shared NwrRevIswExcRecord base,
    /// which does the layout and validation.
    /// </summary>
    [BradetroEDIRecord("EXC")]
    public class EXC_Transaction_Record : NwrRevIswExcRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EXC_Transaction_Record"/> class.
        /// </summary>
        public EXC_Transaction_Record()
            : base("EXC")
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EXC_Transaction_Record"/> class.
        /// </summary>
        /// <param name="lineNumber">The physical line number within the file.</param>
        /// <param name="parserResultItem">The parser result item.</param>
        /// <param name="cache">The cache with all BradetroEDIRecordAttributes of all record according to the BRADETRO standard</param>
        public EXC_Transaction_Record(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("EXC", line, lineNumber, parserResultItem, cache)
        {
        }
    }
}
