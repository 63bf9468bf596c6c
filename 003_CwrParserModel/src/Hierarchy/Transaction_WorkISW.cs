/*
 * Binds Transaction_Work to an ISW header: the constructor takes only an ISW_Transaction_Record,
 * and Parse comes unchanged from the base.
 */
using System.Collections.Generic;
using SeldeTo.EDI.Meta;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JsonShort("tWRKISW")]
    [TransactionType("ISW")]
    public class Transaction_WorkISW : Transaction_Work
    {
        public Transaction_WorkISW(ISW_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords) 
            : base(baseRecord, transactionRecords)
        {
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("ISWs")]
        public ISW_Transaction_Record ISW_Transaction_Record
        {
            // Returns the stored header as ISW_Transaction_Record, or null for any other type.
            get { return _transactionHeaderRecord as ISW_Transaction_Record; }
        }
        #endregion
    }
}
