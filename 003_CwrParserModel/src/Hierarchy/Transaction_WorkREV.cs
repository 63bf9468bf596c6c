/*
 * Binds Transaction_Work to a REV header: the constructor takes only a REV_Transaction_Record, and
 * parsing of the detail groups is inherited.
 */
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.JSON;
using System.Collections.Generic;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Records;

namespace CwrParser.Model.Hierarchy
{
    [JsonShort("tWRKREV")]
    [TransactionType("REV")]
    public class Transaction_WorkREV : Transaction_Work
    {
        public Transaction_WorkREV(REV_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords  ) 
            : base(baseRecord, transactionRecords)
        {
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("REV")]
        public REV_Transaction_Record REV_Transaction_Record
        {
            // Returns the stored header as REV_Transaction_Record, or null for any other type.
            get { return _transactionHeaderRecord as REV_Transaction_Record; }
        }
        #endregion
    }
}
