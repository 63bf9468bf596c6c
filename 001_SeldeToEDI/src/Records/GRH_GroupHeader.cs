/*
 * Holds the group header record and its two own rules, which the shared validation run calls
 * through FieldLevelValidation on each record. It uses the manager's parent map to find its group
 * and that group's transmission. The properties carry position, format and mandatory attributes.
 * The same run checks the blank, format and lookup rules those attributes describe right after
 * this method.
 */
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;

namespace SeldeTo.EDI.Records
{
    /// <summary>
    /// Group header record. A group holds the transactions of one transaction type; the groups of
    /// a transmission are numbered from 1.
    /// </summary>
    [BradetroEDIRecord("GRH")]
    public class GRH_GroupHeader : BradetroEDIRecordBase
    {
        public GRH_GroupHeader()
            : base("GRH")
        {
        }

        public GRH_GroupHeader(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("GRH", line, lineNumber, parserResultItem, cache)
        {
        }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // GRH-1: the group ID is the group's position in the transmission.
            var grp = validationManager.GetParent(this) as Group;
            // The header's parent is its Group and the group's parent is its Transmission. If
            // either link is missing, grp is null or GetParent yields null, and GRH-1 is skipped
            // rather than reported.
            if (validationManager.GetParent(grp) is Transmission transmission)
            {
                var expected = transmission.Groups.IndexOf(grp) + 1;
                // TryParse reads the zero-padded field as a number, so "00003" in the third group
                // (IndexOf 2, expected 3) passes. A blank or non-numeric ID is reported here and
                // also by the attribute checks.
                if (!int.TryParse(GroupID, out var groupId) || groupId != expected)
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 1,
                        "The group ID is [" + GroupID + "], but this is group [" + expected + "] of the transmission.",
                        LineNumber, ValidatedFields.Create(this, nameof(GroupID)));
            }

            // GRH-2
            if (!"02.10".Equals(TransactionTypeVersionNumber))
                ValidationResult.Add(RecordType, ValidationLevel.Field, 2,
                    "The version number for the transaction type is [" + TransactionTypeVersionNumber + "], but [02.10] is expected for CWR v2.1.",
                    LineNumber, ValidatedFields.Create(this, nameof(TransactionTypeVersionNumber)));
        }

        /// <summary>
        /// Each field starts where the previous one ends (3+3=6, 6+5=11, 11+5=16, 16+10=26), so
        /// changing a length means moving every field after it.
        /// </summary>
        [StringPosition(  3,    3)][DataType(DataTypEnumeration.ListOrTableLookup,  RejectionLevel.File,  "Transaction Type")][Mandatory][JsonShort("ttp")] public string TransactionType               { get; set; }
        [StringPosition(  6,    5)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.File,  "")][Mandatory][JsonShort("gid")] public string GroupID                       { get; set; }
        [StringPosition( 11,    5)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.File,  "")][Mandatory][JsonShort("ver")] public string TransactionTypeVersionNumber  { get; set; }
        /// <summary>
        /// The last two fields have no [Mandatory], so a blank value there is not reported; a
        /// filled one is still checked against its DataType.
        /// </summary>
        [StringPosition( 16,   10)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][JsonShort("bat")] public string BatchRequest                  { get; set; }
        [StringPosition( 26,    2)][DataType(DataTypEnumeration.ListOrTableLookup,  RejectionLevel.Field,  "")][JsonShort("sdt")] public string SubmissionDistributionType    { get; set; }
    }
}
