/*
 * Models the INS record that sums up a work's instrumentation and checks it against its
 * surroundings. FieldLevelValidation gets the enclosing InstrumentationInformation and, from it,
 * the Transaction_Work. It then compares the header's distribution category, this record's
 * standard instrumentation and description, and the count of IND records held by the parent. The
 * three checks are independent, so one record can collect several warnings.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// 4.13.1 INS Instrumentation Summary
    /// </summary>
    [BradetroEDIRecord("INS")]
    public class INS_InstrumentationSummary : TransactionRecordBase
    {
        public INS_InstrumentationSummary() : base("INS") { }
        public INS_InstrumentationSummary(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : 
            base("INS", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The hierarchy is INS, then InstrumentationInformation, then Transaction_Work. An INS
            // left outside that block has no work or IND records to look at.
            InstrumentationInformation parent = validationManager.GetParent(this) as InstrumentationInformation;
            Transaction_Work transactionParent = validationManager.GetParent(parent) as Transaction_Work;

            // Warning 6 needs a category of exactly SER, since Equals is case-sensitive. It also
            // needs all three ways of describing instrumentation to be empty: no standard code, no
            // description and zero IND records. Any one of them being present silences it.
            if (transactionParent != null && transactionParent.TransactionHeader.MusicalWorkDistributionCategory.Equals("SER"))
                if (string.IsNullOrWhiteSpace(StandardInstrumentation) && parent.IND_InstrumentationDetails.Count == 0 && string.IsNullOrWhiteSpace(InstrumentationDescription))
                    ValidationResult.Add("INS", ValidationLevel.Warning, 6, "Musical Work Distribution Category is [SER], but Standard Instrumentation Type and " 
                        + "Instrumentation Description are not entered and there are no IND records.",
                        LineNumber, ValidatedFields.Create(transactionParent.TransactionHeader, nameof(NwrRevIswExcRecord.MusicalWorkDistributionCategory), this, 
                        nameof(StandardInstrumentation), this, nameof(InstrumentationDescription)));

            // A description beside a standard code gets warning 7. If there are also IND records,
            // the next check adds a second warning 7, so a record with a code, a description and
            // two IND records draws two messages with the same number.
            if (!string.IsNullOrWhiteSpace(InstrumentationDescription))
                if (!string.IsNullOrWhiteSpace(StandardInstrumentation))
                    ValidationResult.Add("INS", ValidationLevel.Warning, 7, "Standard Instrumentation Type is [" + StandardInstrumentation +
                        "], so the Instrumentation Description [" + InstrumentationDescription + "] will be ignored.", LineNumber,
                        ValidatedFields.Create(this, nameof(StandardInstrumentation), this, nameof(InstrumentationDescription)));

            // This warning fires when IND records exist beside a description. It reuses warning
            // number 7.
            if (parent?.IND_InstrumentationDetails.Count > 0 && !string.IsNullOrWhiteSpace(InstrumentationDescription))
                ValidationResult.Add("INS", ValidationLevel.Warning, 7, "There are [" + parent.IND_InstrumentationDetails.Count.ToString() + "] [IND] records, " +
                    "so the Instrumentation Description [" + InstrumentationDescription + "] will be ignored.", LineNumber, 
                    ValidatedFields.Create(this, nameof(InstrumentationDescription)));
        }

        /// <summary>
        /// Fields sit end to end: voices at 19 with width 3, the standard code at 22 with width 3,
        /// and the description at 25 with width 50.
        /// </summary>
        [StringPosition(19, 3)]
        [Mandatory]
        [JsonShort("nov")]
        public string NumberOfVoices { get; set; }
                
        [StringPosition(22, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Standard Instrumentation")]
        [JsonShort("sin")]
        public string StandardInstrumentation { get; set; }
        
        [StringPosition(25, 50)]
        [JsonShort("ind")]
        public string InstrumentationDescription { get; set; }
    }
}
