/*
 * Defines the NWR work-header record, either read from a line or built from a work object.
 */
using SeldeTo.EDI.Meta;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.TransactionHeaderRecords
{
    [BradetroEDIRecord("NWR")]
    public class NWR_Transaction_Record : NwrRevIswExcRecord
    {
        public NWR_Transaction_Record()
            : base("NWR") { }

        /// <summary>
        /// Used when reading a file: the line, its number, the parser result and the attribute
        /// cache go to the base, which fills the shared fields with the type fixed as "NWR".
        /// </summary>
        public NWR_Transaction_Record(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("NWR", line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Creates an empty NWR record, then has the inherited Create fill it from the work, the
        /// business contact name and id, and the log.
        /// </summary>
        public static NWR_Transaction_Record Create(Work work, string businessContactName, string businessContactId, Log log)
        {
            NWR_Transaction_Record result = new NWR_Transaction_Record();
            Create(result, work, businessContactName, businessContactId, log);
            return result;
        }
    }
}
