/*
 * Base for acknowledgement transactions, exposing the header as a typed acknowledgement record.
 */
using Newtonsoft.Json;
using SeldeTo.EDI.Records;
using CwrParser.Model.TransactionHeaderRecords;
using System.Collections.Generic;
using JSON = SeldeTo.EDI.JSON;
namespace CwrParser.Model.Hierarchy
{
    public abstract class Transaction_ACK : CwrTransactionBase
    {
        public Transaction_ACK(ACK_AcknowledgementOfTransaction baseRecord, List<TransactionRecordBase> transactionRecords)
            : base(baseRecord, transactionRecords) { }

        [JSON.JsonShort("ACK")]
        public ACK_AcknowledgementOfTransaction ACK_AcknowledgementOfTransaction => _transactionHeaderRecord as ACK_AcknowledgementOfTransaction;
    }
}
