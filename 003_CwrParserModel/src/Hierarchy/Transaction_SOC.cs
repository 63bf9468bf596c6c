/*
 * Wraps an SOC transaction whose records start with an NWR header, and parses that header and the
 * records after it into a Transaction_WorkNWR. The cursor runs over a copy of Records, moved first
 * onto the first record. Collection stops at an EXC record or the end, and Parse reads nothing
 * from the EXC record on.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using System.Collections.Generic;

namespace CwrParser.Model.Hierarchy
{
    [JsonShort("tSOC")]
    [TransactionType("SOC")]
    public class Transaction_SOC : CwrTransactionBase
    {
        public Transaction_SOC(SOC_Transaction_Record baseRecord, List<TransactionRecordBase> transactionRecords) 
            : base(baseRecord, transactionRecords)
        {
        }

        #region //--- Properties -------------------------------------------
        [JsonShort("SOC")]
        public SOC_Transaction_Record SOC_AcknowledgementOfTransaction
        {
            // Null when the stored header is not an SOC_Transaction_Record.
            get { return _transactionHeaderRecord as SOC_Transaction_Record; }
        }

        [JsonShort("NWR")]
        public Transaction_WorkNWR Transaction_WorkNWR { get; set; }
        #endregion

        //--- cObject memebers ---------------------------------------------
        #region //--- Parse ------------------------------------------------
        public override void Parse()
        {
            var parserWorker = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            parserWorker.NextRecord();
            // The SOC tag, warning level and out-of-order code go to CurrentItem for the case that
            // the current record is not an NWR; on null Transaction_WorkNWR stays null.
            NWR_Transaction_Record nwrHeaderRecord = parserWorker.CurrentItem<NWR_Transaction_Record>("SOC", ValidationLevel.Warning, RejectionCode.UnexpectedRecordEncounteredOrRecordOutOfOrder);
            if (nwrHeaderRecord != null)
            {
                var nwrBodyRecords = new List<TransactionRecordBase>();
                TransactionRecordBase nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                // GetType().Equals matches only the exact EXC_Transaction_Record type, so only
                // that type or the end of the records ends the block.
                while ((nwrBodyRecord != null) && (!(nwrBodyRecord.GetType().Equals(typeof(EXC_Transaction_Record)))))
                {
                    nwrBodyRecords.Add(nwrBodyRecord);
                    parserWorker.NextRecord();
                    nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                }

                this.Transaction_WorkNWR = new Transaction_WorkNWR(nwrHeaderRecord, nwrBodyRecords);
                this.Transaction_WorkNWR.Parse();
            }
        }
        #endregion
    }
}
