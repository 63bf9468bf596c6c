/*
 * Models a writer's territory line and checks it inside the writer block that encloses it.
 * FieldLevelValidation parses the three collection shares once and reuses them in every rule. The
 * rules warn on an inclusion with no shares, on an exclusion with shares, and on a repeated TIS
 * code among sibling SWTs. They report errors on a party number that differs from the parent SWR,
 * on shares above 100.00%, and on a sequence number that does not match the record's position.
 * Create builds a record from catalogue shares and numbers it with a counter that the caller owns.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("SWT")]
    public class SWT_WriterTerritoryOfControl : TransactionRecordBase
    {
        public SWT_WriterTerritoryOfControl() : base("SWT") { }

        public SWT_WriterTerritoryOfControl(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("SWT", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Unparseable or blank shares become 0, so they count as zero in every check below.
            int.TryParse(PrCollectionShare, out var prCollectionShare);
            int.TryParse(MrCollectionShare, out var mrCollectionShare);
            int.TryParse(SrCollectionShare, out var srCollectionShare);
            // Only an exact "I" is checked. A lowercase or any other value skips this warning.
            if (InclusionExclusionIndicator.Equals("I"))
                if (prCollectionShare == 0 && mrCollectionShare == 0 && srCollectionShare == 0)
                {
                    // Lists the indicator and all three share fields, because the warning concerns
                    // all of them together.
                    var validatedFields = ValidatedFields.Create(this, nameof(InclusionExclusionIndicator));
                    validatedFields.Add(this, nameof(PrCollectionShare));
                    validatedFields.Add(this, nameof(MrCollectionShare));
                    validatedFields.Add(this, nameof(SrCollectionShare));
                    ValidationResult.Add("SWT", ValidationLevel.Warning, 1, "The Inclusion/Exclusion Indicator is [I], but all shares are zero.", LineNumber, validatedFields);
                }

            // Any parent other than a ControlledWriterInformation makes swrr null: an SWT left
            // outside a writer block has no siblings or SWR to compare with.
            var swrr = validationManager.GetParent(this) as Hierarchy.ControlledWriterInformation;
            // Adds one warning per other SWT that has the same TIS code, so three siblings sharing
            // a code give this record two warnings. Each sibling reports its own duplicates when
            // it is validated.
            if (swrr != null)
            foreach (var swt in swrr.SWT_WriterTerritoriesOfControl)
                if (!swt.Equals(this))
                    if (swt.TisNumericCode.Equals(TisNumericCode))
                        ValidationResult.Add("SWT", ValidationLevel.Warning, 2, "There is another [SWT] record with the TIS-Code [" + TisNumericCode + "] at line [" + swt.LineNumber + "].", LineNumber, ValidatedFields.Create(this, nameof(TisNumericCode), swt, nameof(TisNumericCode)));

            // Only the shares above zero are listed. For example, with pr 0 and mr 2500 the
            // warning names just the indicator and MrCollectionShare.
            if (InclusionExclusionIndicator.Equals("E"))
                if (prCollectionShare + mrCollectionShare + srCollectionShare > 0)
                {
                    var validatedFields = ValidatedFields.Create(this, nameof(InclusionExclusionIndicator));
                    if(prCollectionShare>0) validatedFields.Add(this, nameof(PrCollectionShare));
                    if (mrCollectionShare>0) validatedFields.Add(this, nameof(MrCollectionShare));
                    if (srCollectionShare>0) validatedFields.Add(this, nameof(SrCollectionShare));
                    ValidationResult.Add("SWT", ValidationLevel.Warning, 3, "The Inclusion/Exclusion Indicator is [E], but not all Collection Shares are zero.", LineNumber, validatedFields);
                }

            // The party number must match the enclosing SWR's number exactly, with an ordinal
            // comparison and no trimming.
            if (swrr != null && !swrr.SWR_WriterControlledBySubmitter.InterestedPartyNumber.Equals(InterestedPartyNumber))
                ValidationResult.Add("SWT", ValidationLevel.Error, 2, "The Interested Party Number of this record is [" + InterestedPartyNumber + "], but it is [" + swrr.SWR_WriterControlledBySubmitter.InterestedPartyNumber + "] in the preceding [SWR] record.",
                    LineNumber, ValidatedFields.Create(this, nameof(InterestedPartyNumber), swrr.SWR_WriterControlledBySubmitter, nameof(InterestedPartyNumber)));

            // Same hundredths scale as in the SWR record, so 10001 and above is reported, for
            // example 15000 as "150.00%".
            if (prCollectionShare > 10000)
                ValidationResult.Add("SWT", ValidationLevel.Error, 3, "The Performance Collection Share is [" + (System.Convert.ToDouble(prCollectionShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(PrCollectionShare)));
            if (mrCollectionShare > 10000)
                ValidationResult.Add("SWT", ValidationLevel.Error, 4, "The Mechanicals Collection Share is [" + (System.Convert.ToDouble(mrCollectionShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(MrCollectionShare)));
            if (srCollectionShare > 10000)
                ValidationResult.Add("SWT", ValidationLevel.Error, 5, "The Synchronisation Collection Share is [" + (System.Convert.ToDouble(srCollectionShare) / 100).ToString("0.00") + "%].", LineNumber, ValidatedFields.Create(this, nameof(SrCollectionShare)));
            // Finds this record's position in the block and requires the sequence number to be its
            // 1-based position padded to three digits. For example, index 0 expects "001" and
            // index 11 expects "012", which is the same format Create writes.
            if (swrr != null)
            for (var x = 0; x < swrr.SWT_WriterTerritoriesOfControl.Count; x++)
                if (swrr.SWT_WriterTerritoriesOfControl[x].Equals(this))
                    if (!SequenceNumber.Equals((x + 1).ToString("000")))
                        ValidationResult.Add("SWT", ValidationLevel.Error, 10, "This is the [" + (x + 1) + ".] [SWT] entry after the [SWT], but the Sequence Number is [" + SequenceNumber + "].", LineNumber, ValidatedFields.Create(this, nameof(SequenceNumber)));
                    
        }

        /// <summary>
        /// Start and length again, with each field starting right after the previous one: 28, 33
        /// and 38 for the three five-column shares.
        /// </summary>
        [StringPosition(19, 9)]
        [Mandatory]
        [JsonShort("ipn")]
        public string InterestedPartyNumber { get; set; }

        [StringPosition(28, 5)]
        [JsonShort("prc")]
        public string PrCollectionShare { get; set; }

        [StringPosition(33, 5)]
        [JsonShort("mrc")]
        public string MrCollectionShare { get; set; }

        [StringPosition(38, 5)]
        [JsonShort("src")]
        public string SrCollectionShare { get; set; }

        [StringPosition(43, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Inclusion Exclusion Indicator")]
        [Mandatory]
        [JsonShort("iei")]
        public string InclusionExclusionIndicator { get; set; }

        [StringPosition(44, 4)]
        [DefaultFormat(DefaultFormatEnumeration.TisCode)]
        [Mandatory]
        [JsonShort("tis")]
        public string TisNumericCode { get; set; }

        [StringPosition(48, 1)]
        [JsonShort("shc")]
        public string SharesChange { get; set; }

        [StringPosition(49, 3)]
        [Mandatory]
        [JsonShort("sqn")]
        public string SequenceNumber { get; set; }

        #region Create

        /// <summary>
        /// Builds an SWT from catalogue shares and advances the caller's counter, so consecutive
        /// calls number records 001, 002, 003 and so on.
        /// </summary>
        public static SWT_WriterTerritoryOfControl Create(CollectionShare collectionShare, Author author, ref int sequenceNumber, bool include, int tisCode, DevFsFunctions.Logging.Log log)
        {
            var swtr = new SWT_WriterTerritoryOfControl();
            // The party-number check above compares this value with the enclosing SWR, so it has
            // to be the same identifier used for that writer's SWR.
            swtr.InterestedPartyNumber = author.InternalIdentifier;
            swtr.PrCollectionShare = Functions.Converter.Double2Cwr(collectionShare.CollectionSharePerformance, 5, 2, log);
            swtr.MrCollectionShare = Functions.Converter.Double2Cwr(collectionShare.CollectionShareMechanical, 5, 2, log);
            swtr.SrCollectionShare = Functions.Converter.Double2Cwr(collectionShare.CollectionShareSynchronisation, 5, 2, log);
            // True gives "I" and false gives "E", the two values the validation above
            // distinguishes.
            swtr.InclusionExclusionIndicator = include ? "I" : "E";
            // Pads the TIS code to four digits, for example 36 becomes "0036".
            swtr.TisNumericCode = tisCode.ToString("0000");
            swtr.SharesChange = Functions.Converter.NullableBool2Cwr(collectionShare.SharesChange, false);
            // The record takes the counter's current value before it is incremented, so a first
            // call with 1 gives "001" and leaves the counter at 2.
            swtr.SequenceNumber = sequenceNumber.ToString("000");
            sequenceNumber++;
            return swtr;
        }
        #endregion
    }
}
