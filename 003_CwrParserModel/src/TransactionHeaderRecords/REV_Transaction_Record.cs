/*
 * Defines the REV work-header record, either read from a line or built from a work object.
 */
using SeldeTo.EDI.Meta;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.TransactionHeaderRecords
{
    [BradetroEDIRecord("REV")]
    public class REV_Transaction_Record : NwrRevIswExcRecord
    {
        public REV_Transaction_Record()
            : base("REV") { }

        /// <summary>
        /// Used when reading a file: the line, its number, the parser result and the attribute
        /// cache go to the base, which fills the shared fields with the type fixed as "REV".
        /// </summary>
        public REV_Transaction_Record(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("REV", line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Creates an empty REV record, then has the inherited Create fill it from the work, the
        /// business contact name and id, and the log.
        /// </summary>
        public static REV_Transaction_Record Create(Work work, string businessContactName, string businessContactId, Log log)
        {
            REV_Transaction_Record result = new REV_Transaction_Record();
            Create(result, work, businessContactName, businessContactId, log);
            return result;
        }
    }
}
