/*
 * Splits the records of an acknowledgement into an NWR work transaction and an optional following
 * EXC work transaction, each parsed into its detail lists. Parse walks one cursor over a copy of
 * Records: it expects an NWR header first and collects records until an EXC record or the end. It
 * then hands the EXC record and everything after it to a Transaction_WorkEXC. FittingTransaction
 * tells whether an ACK belongs to this class, by the original transaction type or, when that is
 * blank, by an NWR record among the records.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using System.Collections.Generic;
using CwrParser.Model.TransactionHeaderRecords;

namespace CwrParser.Model.Hierarchy
{
    /// <summary>
    /// Transaction_ACK4REV carries the same ACK type tag, so FittingTransaction is what sets this
    /// class apart.
    /// </summary>
    [JsonShort("tACKNWR")]
    [TransactionType("ACK")]
    public class Transaction_ACK4NWR : Transaction_ACK
    {
        public Transaction_ACK4NWR(ACK_AcknowledgementOfTransaction baseRecord, List<TransactionRecordBase> transactionRecords)
            : base(baseRecord, transactionRecords)
        {
        }
        #region //--- Properties --------------------------------------------
        [JsonShort("NWR")]
        public Transaction_WorkNWR Transaction_WorkNWR { get; set; }

        [JsonShort("EXC")]
        public Transaction_WorkEXC Transaction_WorkEXC { get; set; }
        #endregion

        //--- cObject memebers ---------------------------------------------
        #region //--- Parse ------------------------------------------------
        public override void Parse()
        {
            // Records is copied into a new list, and NextRecord is called once to put the cursor
            // on the first record before anything is read.
            var parserWorker = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            parserWorker.NextRecord();
            // The ACK tag, warning level and out-of-order code go to CurrentItem for the case that
            // the current record is not an NWR; on null nothing is parsed and both work properties
            // stay null.
            NWR_Transaction_Record nwrHeaderRecord = parserWorker.CurrentItem<NWR_Transaction_Record>("ACK", SeldeTo.EDI.Validation.ValidationLevel.Warning, SeldeTo.EDI.Validation.RejectionCode.UnexpectedRecordEncounteredOrRecordOutOfOrder);
            if (nwrHeaderRecord != null)
            {
                var nwrBodyRecords = new List<TransactionRecordBase>();
                TransactionRecordBase nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                // Exact type comparison: only an EXC_Transaction_Record or the end of the records
                // ends the NWR block.
                while ( (nwrBodyRecord != null) && (!(nwrBodyRecord.GetType().Equals(typeof(EXC_Transaction_Record)))) )
                {
                    nwrBodyRecords.Add(nwrBodyRecord);
                    parserWorker.NextRecord();
                    nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                }

                this.Transaction_WorkNWR = new Transaction_WorkNWR(nwrHeaderRecord, nwrBodyRecords);
                this.Transaction_WorkNWR.Parse();


                // The loop above stopped on the EXC record or at the end, so this reads that
                // record.
                EXC_Transaction_Record excHeaderRecord = parserWorker.CurrentItem<EXC_Transaction_Record>();
                if (excHeaderRecord != null)
                {
                    List<TransactionRecordBase> excBodyRecords = new List<TransactionRecordBase>();
                    nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                    // No type check here: every record left goes into the EXC block.
                    while (nwrBodyRecord != null)
                    {
                        excBodyRecords.Add(nwrBodyRecord);
                        parserWorker.NextRecord();
                        nwrBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                    }

                    // Like the NWR, the EXC block is parsed into its detail lists.
                    this.Transaction_WorkEXC = new Transaction_WorkEXC(excHeaderRecord, excBodyRecords);
                    this.Transaction_WorkEXC.Parse();

                }
            }
        }
        public override bool FittingTransaction
        {
            get
            {
                // An original type of exactly "NWR" fits at once; a blank one falls back to
                // scanning Records for an exact NWR_Transaction_Record, and any other value does
                // not fit.
                if (ACK_AcknowledgementOfTransaction.OriginalTransactionType.Equals("NWR"))
                {
                    return true;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(ACK_AcknowledgementOfTransaction.OriginalTransactionType))
                    {
                        foreach (TransactionRecordBase record in Records)
                        {
                            if (record.GetType().Equals(typeof(NWR_Transaction_Record)))
                                return true;
                        }
                    }
                    return false;
                }

            }
        }
        #endregion
    }
}
