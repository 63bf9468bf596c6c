/*
 * Handles an acknowledgement that refers to an agreement. FittingTransaction decides whether an
 * acknowledgement is of this kind; Parse then takes the agreement records out of it and builds a
 * nested agreement transaction from them.
 */
using Newtonsoft.Json;
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.TransactionHeaderRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.Hierarchy
{
    [JSON.JsonShort("tACKAGR")]
    [TransactionType("ACK")]
    public class Transaction_ACK4AGR : Transaction_ACK
    {
        public Transaction_ACK4AGR(ACK_AcknowledgementOfTransaction baseRecord, List<TransactionRecordBase> transactionRecords)
            : base(baseRecord, transactionRecords) { }

        [JSON.JsonShort("AGR")]
        public Transaction_AGR Transaction_AGR { get; set; }

        /// <summary>
        /// Reads a copy of Records through a worker that shares this transaction's validation
        /// result, so messages raised while reading end up on this transaction.
        /// </summary>
        public override void Parse()
        {
            BradetroEDIParserWorkerData workerData = new BradetroEDIParserWorkerData(new List<BradetroEDIRecordBase>(Records), ValidationResult);
            workerData.NextRecord();

            // ---------------------------- ACK ------------------------------
            AGR_Transaction_Record transactionHeaderRecord = workerData.CurrentItem<AGR_Transaction_Record>("ACK", ValidationLevel.COMPLETELY, 2);

            // Nothing is built when no agreement header is found, leaving Transaction_AGR null.
            if (transactionHeaderRecord != null)
            {
                // ---------------------------- AGR ------------------------------
                List<TransactionRecordBase> agrRecords = new List<TransactionRecordBase>();
                TransactionRecordBase currentItem = workerData.CurrentItem<TransactionRecordBase>();
                // Takes records from the worker's current position until the list ends or an EXC
                // record appears, so any EXC record and everything after it stay out of the
                // agreement.
                while (currentItem != null && !currentItem.GetType().Equals(typeof(EXC_Transaction_Record)))
                {
                    agrRecords.Add(currentItem);
                    workerData.NextRecord();
                    currentItem = workerData.CurrentItem<TransactionRecordBase>();
                }

                // The nested transaction gets the agreement record as its header and the collected
                // records as its body, and is parsed straight away.
                this.Transaction_AGR = new Transaction_AGR(transactionHeaderRecord, agrRecords);
                this.Transaction_AGR.Parse();
            }
        }

        /// <summary>
        /// A stated original type of "AGR" matches at once. Any other non-blank type such as "NWR"
        /// does not match, even when an agreement record is present.
        /// </summary>
        public override bool FittingTransaction
        {
            get
            {
                if (ACK_AcknowledgementOfTransaction.OriginalTransactionType.Equals("AGR"))
                    return true;

                // if missing we check the inner records 
                if (string.IsNullOrWhiteSpace(ACK_AcknowledgementOfTransaction.OriginalTransactionType))
                {
                    foreach (var item in Records)
                    {
                        // The comparison uses the exact runtime type, so a class derived from the
                        // agreement record would not count here.
                        if (item.GetType().Equals(typeof(AGR_Transaction_Record)))
                            return true;
                    }
                }
                return false;
            }
        }
    }
}
