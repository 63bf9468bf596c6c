/*
 * Checks a group trailer against the group it closes, which the validation manager returns as this
 * record's parent. The stated group ID and the transaction and record counts are compared with the
 * group header and with the transactions actually parsed. Each mismatch or non-numeric count
 * becomes a field-level entry numbered 1 to 3.
 */
using System.IO;
using System.Linq;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;

namespace SeldeTo.EDI.Records
{
    [BradetroEDIRecord("GRT")]
    public class GRT_GroupTrailer : BradetroEDIRecordBase
    {
        public GRT_GroupTrailer()
            : base("GRT")
        {
        }

        public GRT_GroupTrailer(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("GRT", line, lineNumber, parserResultItem, cache)
        {
        }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The parent is expected to be a Group, and its Header, Trailer and Transactions are
            // all read below.
            var grp = validationManager.GetParent(this) as Group;

            // GRT-1: Field Level Validation GroupID
            if (!grp.Header.GroupID.Equals(grp.Trailer.GroupID))
                ValidationResult.Add(RecordType, ValidationLevel.Field, 1,
                    "The id of the trailer is [" + grp.Trailer.GroupID + "] but the id of the header is [" + grp.Header.GroupID + "].",
                    LineNumber,
                    ValidatedFields.Create(this, nameof(GroupID), grp.Header, nameof(GroupID)));

            // A count that is not a number gets the same rule number 2 as a wrong count, but a
            // different message.
            if (int.TryParse(TransactionCount, out var statedTransactionCount))
            {
                // GRT-2: Field Level Validation Transaction Count
                if (!statedTransactionCount.Equals(grp.Transactions.Count))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 2, "The count is [" + statedTransactionCount + "] but there are [" + grp.Transactions.Count + "] transactions in that group.", LineNumber, ValidatedFields.Create(this, nameof(TransactionCount)));
            }
            else
                ValidationResult.Add(RecordType, ValidationLevel.Field, 2, "The transaction count [" + TransactionCount + "] is not a number.", LineNumber, ValidatedFields.Create(this, nameof(TransactionCount)));


            // The 2 counts the group's own header and trailer, so transactions holding 4, 2 and 5
            // records give an expected 13.
            var actualRecordCount = 2 + grp.Transactions.Sum(trans => trans.Records.Count());
            if (int.TryParse(RecordCount, out var statedRecordCount))
            {
                // GRT-3: Field Level Validation Record Count
                if (!statedRecordCount.Equals(actualRecordCount))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 3, "The count is [" + statedRecordCount + "] but there are [" + actualRecordCount + "] records in that group.", LineNumber, ValidatedFields.Create(this, nameof(RecordCount)));
            }
            else
                ValidationResult.Add(RecordType, ValidationLevel.Field, 3, "The record count [" + RecordCount + "] is not a number.", LineNumber, ValidatedFields.Create(this, nameof(RecordCount)));
        }

        /// <summary>
        /// Fields run end to end from column 3 to 36, so a full GRT line has 37 characters; only
        /// the first three fields are mandatory for the base parser's short-line check.
        /// </summary>
        [StringPosition(  3,    5)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("gid")] public string GroupID                { get; set; }
        [StringPosition(  8,    8)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("tcn")] public string TransactionCount        { get; set; }
        [StringPosition( 16,    8)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("rcn")] public string RecordCount             { get; set; }
        [StringPosition( 24,    3)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][JsonShort("cur")] public string CurrencyIndicator     { get; set; }
        [StringPosition( 27,   10)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][JsonShort("mon")] public string TotalMonetaryValue     { get; set; }
    }
}
