/*
 * Binds Transaction_Work to an EXC header: the constructor only accepts an EXC_Transaction_Record,
 * and all detail parsing is inherited.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Records;
using System.Collections.Generic;

namespace CwrParser.Model.Hierarchy
{
    [JsonShort("tWRKEXC")]
    [TransactionType("EXC")]
    public class Transaction_WorkEXC : Transaction_Work
    {
        public Transaction_WorkEXC(EXC_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords) 
            : base(baseRecord, transactionRecords)
        {
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("EXC")]
        public EXC_Transaction_Record EXC_Transaction_Record
        {
            // Casts the stored header back to EXC_Transaction_Record; null if it is of another
            // type.
            get { return _transactionHeaderRecord as EXC_Transaction_Record; }
        }
        #endregion
    }
}
