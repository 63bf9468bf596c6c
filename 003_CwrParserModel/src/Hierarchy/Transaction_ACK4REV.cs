/*
 * Splits an acknowledgement's records into a REV work transaction and an optional EXC work
 * transaction after it. Parse expects a REV header as the first record and gathers records up to
 * an EXC record or the end into a Transaction_WorkREV. It then gives the EXC record and all
 * records after it to a Transaction_WorkEXC. FittingTransaction decides whether an ACK belongs
 * here: by an original transaction type of REV, or, if that type is blank, by a REV record among
 * the records.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using CwrParser.Model.TransactionHeaderRecords;
using System.Collections.Generic;

namespace CwrParser.Model.Hierarchy
{
    /// <summary>
    /// Transaction_ACK4NWR has the same ACK tag; this class is told apart by FittingTransaction.
    /// </summary>
    [JsonShort("tACKREV")]
    [TransactionType("ACK")]
    public class Transaction_ACK4REV : Transaction_ACK
    {
        public Transaction_ACK4REV(ACK_AcknowledgementOfTransaction baseRecord, List<TransactionRecordBase> transactionRecords)
            : base(baseRecord, transactionRecords)
        {
        }
        #region //--- Properties --------------------------------------------
        [JsonShort("REV")]
        public Transaction_WorkREV Transaction_WorkREV { get; set; }

        [JsonShort("EXC")]
        public Transaction_WorkEXC Transaction_WorkEXC { get; set; }
        #endregion

        //--- cObject memebers ---------------------------------------------
        #region //--- Parse ------------------------------------------------
        public override void Parse()
        {
            // The cursor runs over a new list copied from Records and is moved onto the first
            // record before the header is read.
            var parserWorker = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            parserWorker.NextRecord();

            // If CurrentItem gives null here, with the ACK tag, warning level and out-of-order
            // code passed for that case, neither work property is set.
            REV_Transaction_Record revHeaderRecord = parserWorker.CurrentItem<REV_Transaction_Record>("ACK", SeldeTo.EDI.Validation.ValidationLevel.Warning, SeldeTo.EDI.Validation.RejectionCode.UnexpectedRecordEncounteredOrRecordOutOfOrder);
            if (revHeaderRecord != null)
            {
                var revBodyRecords = new List<TransactionRecordBase>();
                TransactionRecordBase revBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                // Only the exact EXC_Transaction_Record type or the end of the records stops the
                // REV block.
                while ( (revBodyRecord != null) && (!(revBodyRecord.GetType().Equals(typeof(EXC_Transaction_Record)))) )
                {
                    revBodyRecords.Add(revBodyRecord);
                    parserWorker.NextRecord();
                    revBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                }

                this.Transaction_WorkREV = new Transaction_WorkREV(revHeaderRecord, revBodyRecords);
                this.Transaction_WorkREV.Parse();


                // The REV loop left the cursor on the EXC record or at the end, which decides
                // whether an EXC block exists.
                EXC_Transaction_Record excHeaderRecord = parserWorker.CurrentItem<EXC_Transaction_Record>();
                if (excHeaderRecord != null)
                {
                    List<TransactionRecordBase> excBodyRecords = new List<TransactionRecordBase>();
                    revBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                    // Without a type check, all remaining records go into the EXC block.
                    while (revBodyRecord != null)
                    {
                        excBodyRecords.Add(revBodyRecord);
                        parserWorker.NextRecord();
                        revBodyRecord = parserWorker.CurrentItem<TransactionRecordBase>();
                    }

                    // Like the REV, the EXC block is parsed into its detail lists.
                    this.Transaction_WorkEXC = new Transaction_WorkEXC(excHeaderRecord, excBodyRecords);
                    this.Transaction_WorkEXC.Parse();

                }
            }
        }
        public override bool FittingTransaction
        {
            get
            {
                // A type of exactly "REV" fits; a blank type makes the getter look for a
                // REV_Transaction_Record by exact type in Records; any other type does not fit.
                if (ACK_AcknowledgementOfTransaction.OriginalTransactionType.Equals("REV"))
                {
                    return true;
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(ACK_AcknowledgementOfTransaction.OriginalTransactionType))
                    {
                        foreach (TransactionRecordBase record in Records)
                        {
                            if (record.GetType().Equals(typeof(REV_Transaction_Record)))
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
