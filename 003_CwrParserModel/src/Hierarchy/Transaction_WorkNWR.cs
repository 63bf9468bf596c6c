/*
 * Binds Transaction_Work to an NWR header: the constructor takes only an NWR_Transaction_Record,
 * and parsing of the detail groups is inherited.
 */
using System.Collections.Generic;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.JSON;
using CwrParser.Model.TransactionHeaderRecords;

namespace CwrParser.Model.Hierarchy
{
    [JsonShort("tWRKNWR")]
    [TransactionType("NWR")]
    public class Transaction_WorkNWR : Transaction_Work
    {
        public Transaction_WorkNWR(NWR_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords) 
            : base(baseRecord, transactionRecords)
        {
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("NWR")]
        public NWR_Transaction_Record NWR_Transaction_Record
        {
            // Returns the stored header as NWR_Transaction_Record, or null for any other type.
            get { return _transactionHeaderRecord as NWR_Transaction_Record; }
        }
        #endregion
    }
}
