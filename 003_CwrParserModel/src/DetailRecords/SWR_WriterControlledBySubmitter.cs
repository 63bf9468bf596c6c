/*
 * Models the fixed-width writer detail line whose record type is passed in, with an SWR subclass
 * at the end. The abstract base maps column ranges to string properties and short JSON keys, and
 * its FieldLevelValidation appends errors to ValidationResult. Those errors cover a missing last
 * name, ownership shares above 100.00%, and a rule for MOD versions that looks at the other writer
 * blocks of the enclosing work. SWR_WriterControlledBySubmitter fixes the type to "SWR", runs the
 * base checks first and then adds its own checks on the party number, the unknown indicator and
 * the designation code.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    public abstract class SWR_OWR_RecordBase : TransactionRecordBase
    {
        /// <summary>
        /// Takes only the record type, with no source line, so the properties are assigned by the
        /// caller afterwards.
        /// </summary>
        public SWR_OWR_RecordBase(string recordType) : base(recordType) { }

        /// <summary>
        /// Passes the raw line, its line number, the parser result and the attribute cache through
        /// to the base class together with the record type.
        /// </summary>
        public SWR_OWR_RecordBase(string recordType, string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base(recordType, line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Returns nothing and only appends to ValidationResult, so one record can collect several
        /// errors from one call.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // An SWR always needs a last name. If the same record also has an indicator other than
            // "Y", the check below adds a second error 3 for the same field.
            if (RecordType.Equals("SWR"))
                if (string.IsNullOrWhiteSpace(WriterLastName))
                    ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 3, "The record type is [SWR], but the Writer Last Name field is empty.", LineNumber, ValidatedFields.Create(this, nameof(WriterLastName)));
            // The comparison is ordinal and exact, so a blank, lowercase or any other value than
            // "Y" means the writer counts as known and must have a last name.
            if (!WriterUnknownIndicator.Equals("Y"))
                if (string.IsNullOrWhiteSpace(WriterLastName))
                    ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 3, "The Writer Unknown Indicator is [" + WriterUnknownIndicator + "], but the Writer Last Name field is empty.",
                        LineNumber, ValidatedFields.Create(this, nameof(WriterUnknownIndicator), this, nameof(WriterLastName)));
            // A share that fails to parse, such as a blank one, stays 0 and passes. Shares are
            // hundredths of a percent, so "12500" parses to 12500, which exceeds 10000 and is
            // reported as "125.00%".
            int.TryParse(PrOwnershipShare, out var prOwnershipShare);
            if (prOwnershipShare > 10000)
                ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 11, "The Performance Ownership Share is [" + (System.Convert.ToDouble(prOwnershipShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(PrOwnershipShare)));
            int.TryParse(MrOwnershipShare, out var mrOwnershipShare);
            if (mrOwnershipShare > 10000)
                ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 13, "The Mechanicals Ownership Share is [" + (System.Convert.ToDouble(mrOwnershipShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(MrOwnershipShare)));
            int.TryParse(SrOwnershipShare, out var srOwnershipShare);
            if (srOwnershipShare > 10000)
                ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 15, "The Synchronisation Ownership Share is [" + (System.Convert.ToDouble(srOwnershipShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(SrOwnershipShare)));

            // Climbs one parent at a time until it reaches the Transaction_Work, which holds both
            // the transaction header and every controlled writer block of the work.
            object parent = this;
            while (!(parent is Hierarchy.Transaction_Work)) parent = validationManager.GetParent(parent);
            var transactionWork = parent as Hierarchy.Transaction_Work;
            // The zero test compares the text, so only the exact string "00000" counts as zero
            // here. For example, "0" or a blank field does not trigger the MOD rule.
            if (transactionWork != null)
                if (transactionWork.TransactionHeader.VersionType.Equals("MOD"))
                    if (WriterDesignationCode.Equals("C") || WriterDesignationCode.Equals("CA") || WriterDesignationCode.Equals("A"))
                        if (PrOwnershipShare.Equals("00000") && MrOwnershipShare.Equals("00000") && SrOwnershipShare.Equals("00000"))
                        {
                            // Set when at least one SWR in the work has designation AR, TR, SA, SR
                            // or AD and a positive sum of its three shares. The first match ends
                            // the loop. For example, an AR writer with 05000/00000/00000 sums to
                            // 5000 and suppresses error 20.
                            var anySwr = false;
                            foreach (var controlledWriterInformation in transactionWork.ControlledWriterInformations)
                                if (controlledWriterInformation.SWR_WriterControlledBySubmitter.WriterDesignationCode.Equals("AR")
                                    || controlledWriterInformation.SWR_WriterControlledBySubmitter.WriterDesignationCode.Equals("TR")
                                    || controlledWriterInformation.SWR_WriterControlledBySubmitter.WriterDesignationCode.Equals("SA")
                                    || controlledWriterInformation.SWR_WriterControlledBySubmitter.WriterDesignationCode.Equals("SR")
                                    || controlledWriterInformation.SWR_WriterControlledBySubmitter.WriterDesignationCode.Equals("AD"))
                                {
                                    int.TryParse(controlledWriterInformation.SWR_WriterControlledBySubmitter.PrOwnershipShare, out var otherPrShare);
                                    int.TryParse(controlledWriterInformation.SWR_WriterControlledBySubmitter.MrOwnershipShare, out var otherMrShare);
                                    int.TryParse(controlledWriterInformation.SWR_WriterControlledBySubmitter.SrOwnershipShare, out var otherSrShare);
                                    if (otherPrShare + otherMrShare + otherSrShare > 0)
                                    {
                                        anySwr = true;
                                        break;
                                    }
                                }
                            // The error names the header's VersionType by its literal property
                            // name, together with this record's designation code.
                            if (!anySwr) ValidationResult.Add("SWR/OWR", ValidationLevel.Error, 20, "Version Type is [MOD], Writer Designation Code is [" + WriterDesignationCode + "], shares are zero, and there is no another SWR with non-zero shares and Writer Designation of [AR], [TR], [SA], [SR] or [AD].",
                                LineNumber, ValidatedFields.Create(transactionWork.TransactionHeader, "VersionType", this, nameof(WriterDesignationCode)));
                        }
        }

        /// <summary>
        /// Each StringPosition gives a start column and a length, and each field begins where the
        /// previous one ends, for example 19 + 9 = 28 for the last name.
        /// </summary>
        [StringPosition(19, 9)]
        [Mandatory]
        [JsonShort("ipn")]
        public string InterestedPartyNumber { get; set; }

        [StringPosition(28, 45)]
        [JsonShort("wln")]
        public string WriterLastName { get; set; }

        [StringPosition(73, 30)]
        [JsonShort("wfn")]
        public string WriterFirstName { get; set; }

        [StringPosition(103, 1)]
        [JsonShort("wui")]
        public string WriterUnknownIndicator { get; set; }

        [StringPosition(104, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Writer Designation")]
        [JsonShort("wdc")]
        public string WriterDesignationCode { get; set; }

        [StringPosition(106, 9)]
        [JsonShort("tax")]
        public string TaxIDNumber { get; set; }

        [StringPosition(115, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("win")]
        public string WriterIpiNameNumber { get; set; }

        [StringPosition(126, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Society Code")]
        [JsonShort("pra")]
        public string PrAffiliationSocietyNumber { get; set; }

        /// <summary>
        /// Five digits in hundredths of a percent, so "10000" is the largest share the validation
        /// above accepts.
        /// </summary>
        [StringPosition(129, 5)]
        [JsonShort("pro")]
        public string PrOwnershipShare { get; set; }

        [StringPosition(134, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Society Code")]
        [JsonShort("mrs")]
        public string MrSociety { get; set; }

        [StringPosition(137, 5)]
        [JsonShort("mro")]
        public string MrOwnershipShare { get; set; }

        [StringPosition(142, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Society Code")]
        [JsonShort("srs")]
        public string SrSociety { get; set; }

        [StringPosition(145, 5)]
        [JsonShort("sro")]
        public string SrOwnershipShare { get; set; }

        [StringPosition(150, 1)]
        [JsonShort("rvi")]
        public string ReversionaryIndicator { get; set; }

        [StringPosition(151, 1)]
        [JsonShort("frr")]
        public string FirstRecordingRefusalIndicator { get; set; }

        [StringPosition(152, 1)]
        [JsonShort("wfh")]
        public string WorkForHireIndicator { get; set; }

        /// <summary>
        /// A single unused column between the work-for-hire indicator and the IPI base number,
        /// which keeps the later offsets at 154 and beyond.
        /// </summary>
        [StringPosition(153, 1)]
        [JsonShort("fl2")]
        public string Filler { get; set; }

        [StringPosition(154, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("wrb")]
        public string WriterIpiBaseNumber { get; set; }

        [StringPosition(167, 12)]
        [JsonShort("prn")]
        public string PersonalNumber { get; set; }

        [StringPosition(179, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "USA License Indicator")]
        [JsonShort("usa")]
        public string UsaLicenseIndicator { get; set; }
    }

    /// <summary>
    /// The attribute binds this class to the record type code "SWR".
    /// </summary>
    [BradetroEDIRecordAttribute("SWR")]
    public class SWR_WriterControlledBySubmitter : SWR_OWR_RecordBase
    {
        public SWR_WriterControlledBySubmitter() : base("SWR") { }

        public SWR_WriterControlledBySubmitter(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("SWR", line, lineNumber, parserResultItem, cache) { }
        /// <summary>
        /// The base checks run first, so the shared errors appear in ValidationResult before these
        /// SWR-only ones.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            base.FieldLevelValidation(validationManager);
            if (string.IsNullOrWhiteSpace(this.InterestedPartyNumber))
                ValidationResult.Add("SWR", ValidationLevel.Error, 1, "The record type is [SWR], but the Interested Party Number is empty.", LineNumber, ValidatedFields.Create(this, nameof(InterestedPartyNumber)));
            // For an SWR, any non-blank unknown indicator is an error, including "Y". The base
            // rule on the indicator therefore never excuses an SWR from having a last name.
            if (!string.IsNullOrWhiteSpace(WriterUnknownIndicator))
                ValidationResult.Add("SWR", ValidationLevel.Error, 4, "The record type is [SWR], but the Writer Unknown Indicator is set to [" + WriterUnknownIndicator + "].", LineNumber, ValidatedFields.Create(this, nameof(WriterUnknownIndicator)));
            if (string.IsNullOrWhiteSpace(this.WriterDesignationCode))
                ValidationResult.Add("SWR", ValidationLevel.Error, 7, "The record type is [SWR], but the Writer Designation Code is empty.", LineNumber, ValidatedFields.Create(this, nameof(WriterDesignationCode)));
        }
    }
}
