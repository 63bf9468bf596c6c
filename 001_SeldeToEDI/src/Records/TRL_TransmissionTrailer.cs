/*
 * Checks the three counts in the transmission trailer against the transmission that the validation
 * manager returns as this record's parent. The group, transaction and record counts are worked out
 * again from the parsed hierarchy. Each mismatch or non-numeric value becomes a field-level entry
 * numbered 1 to 3.
 */
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using System.Linq;

namespace SeldeTo.EDI.Records
{
    [BradetroEDIRecord("TRL")]
    public class TRL_TransmissionTrailer : BradetroEDIRecordBase
    {
        public TRL_TransmissionTrailer()
            : base("TRL")
        {
        }

        public TRL_TransmissionTrailer(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("TRL", line, lineNumber, parserResultItem, cache)
        {
        }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The parent is expected to be a Transmission, and its Groups list supplies all three
            // actual counts.
            var transmission = validationManager.GetParent(this) as Transmission;

            //  TRL-1
            if (int.TryParse(GroupCount, out var grpCount))
            {
                if (!grpCount.Equals(transmission.Groups.Count))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 1, "The group count is [" + grpCount +
                        "] but there are [" + transmission.Groups.Count + "] groups in that transmission.",
                        LineNumber, ValidatedFields.Create(this, nameof(GroupCount)));
            }
            else
                ValidationResult.Add(RecordType, ValidationLevel.Field, 1,
                    "The group count [" + GroupCount + "] is not a number.",
                    LineNumber, ValidatedFields.Create(this, nameof(GroupCount)));


            //  TRL-2
            var actualTransactionCount = 0;
            // Sums transactions over all groups, so groups holding 3 and 4 transactions give 7.
            foreach (var grp in transmission.Groups)
                actualTransactionCount += grp.Transactions.Count;
            if (int.TryParse(TransactionCount, out var statedTransactionCount))
            {
                if (!actualTransactionCount.Equals(statedTransactionCount))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 2,
                        "The transaction count is [" + statedTransactionCount + "] but there are [" + actualTransactionCount + "] transactions in that transmission.",
                        LineNumber, ValidatedFields.Create(this, nameof(TransactionCount)));
            }
            else
                ValidationResult.Add(RecordType, ValidationLevel.Field, 2,
                    "The transaction count [" + TransactionCount + "] is not a number.",
                    LineNumber, ValidatedFields.Create(this, nameof(TransactionCount)));


            // Starts at 2 for the transmission header and trailer and adds 2 per group, the same 2
            // that the group trailer check counts for its header and trailer. Groups with
            // transactions of 3 and 4 records and of 5 records give 2 + 2 + 3 + 4 + 2 + 5 = 18.
            var recordCount = 2;
            foreach (var grp in transmission.Groups)
            {
                recordCount += 2;
                foreach (var trans in grp.Transactions)
                    recordCount += trans.Records.Count();
            }

            // As with the other counts, a non-numeric value is reported under the same rule number
            // as a mismatch.
            if (int.TryParse(RecordCount, out var iRecCount))
            {
                //  TRL-3
                if (!iRecCount.Equals(recordCount))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 3,
                        "The record count is [" + iRecCount + "] but there are [" + recordCount + "] records in that transmission.",
                        LineNumber, ValidatedFields.Create(this, nameof(RecordCount)));
            }
            else
                ValidationResult.Add(RecordType, ValidationLevel.Field, 3,
                    "The record count [" + RecordCount + "] is not a number.",
                    LineNumber, ValidatedFields.Create(this, nameof(RecordCount)));
        }


        /// <summary>
        /// Fields cover columns 3 to 23, so a complete TRL line has 24 characters.
        /// </summary>
        [StringPosition( 3,    5)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("gcn")] public string GroupCount       { get; set; }
        [StringPosition( 8,    8)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("tcn")] public string TransactionCount { get; set; }
        [StringPosition(16,    8)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("rcn")] public string RecordCount      { get; set; }
    }
}
