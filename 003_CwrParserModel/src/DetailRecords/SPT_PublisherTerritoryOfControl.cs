/*
 * Models one publisher territory-of-control line as a fixed-width SPT record: it is parsed from
 * text, validated against its siblings and its publisher block, and built from CollectionShare and
 * Publisher objects for output. Parsed records come through the constructor that takes the line,
 * its number, the parser result and the attribute cache. FieldLevelValidation reads the three
 * collection shares as integers in hundredths of a percent and checks the inclusion indicator
 * against them. When the validation manager reports a PublisherInformation parent, it also
 * compares this record with the other SPT entries and the SPU held there. CreateFromMbo fills a
 * fresh record and advances a sequence counter that the caller holds.
 */
using System;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Functions;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// The record type "SPT" ties text lines to this class. Each property's StringPosition(start,
    /// length) places it on the line, and the slots are contiguous: InterestedPartyNumber takes 9
    /// characters from 19, so Constant starts at 28 and PrCollectionShare at 34.
    /// </summary>
    [BradetroEDIRecord("SPT")]
    public class SPT_PublisherTerritoryOfControl
        : TransactionRecordBase
    {
        #region Constructors, Factories, Object Methods

        /// <summary>
        /// Constructor (Empty Record)
        /// </summary>
        public SPT_PublisherTerritoryOfControl()
            : base("SPT")
        {

        }


        /// <summary>
        /// Constructor (Parsing a BradetroEDIRecord)
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineNumber"></param>
        /// <param name="parserResultItem"></param>
        /// <param name="cache"></param>
        public SPT_PublisherTerritoryOfControl(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("SPT", line, lineNumber, parserResultItem, cache)
        { }
        #endregion


        #region Record Level Validation
        /// <summary>
        /// Record Level Validation
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Shares are parsed once and reused by every check below. A share that fails to parse,
            // such as a blank field, is left as 0 by TryParse and is treated as zero.
            int prShare, mrShare, srShare;
            int.TryParse(PrCollectionShare, out prShare);
            int.TryParse(MrCollectionShare, out mrShare);
            int.TryParse(SrCollectionShare, out srShare);
            // An inclusion ("I") record must carry some share. Blank or zero values in all three
            // share fields therefore give error 1, because unparsable shares count as zero.
            if (InclusionExclusionIndicator.Equals("I"))
                if (prShare == 0 && mrShare == 0 && srShare == 0)
                {
                    // The error marks the indicator together with all three shares, so each of
                    // these fields is shown as involved.
                    ValidatedFields fields = ValidatedFields.Create(this, "InclusionExclusionIndicator");
                    fields.Add(this, "PrCollectionShare");
                    fields.Add(this, "MrCollectionShare");
                    fields.Add(this, "SrCollectionShare");
                    ValidationResult.Add("SPT", ValidationLevel.Error, 1, $"The Inclusion/Exclusion Indicator is [I], but all shares are zero.", LineNumber, fields);
                }

            // The cast yields null if the parent is not a PublisherInformation: an SPT left
            // outside a publisher block has no siblings or SPU to compare with.
            PublisherInformation parent = validationManager.GetParent(this) as PublisherInformation;
            // Each other SPT under the same publisher with the same TIS code gives its own error
            // 5, naming that sibling's line. Two duplicates of this record therefore give two
            // errors here.
            if (parent != null)
            foreach (SPT_PublisherTerritoryOfControl spt in parent.SPT_PublisherTerritoriesOfControl)
                if (!spt.Equals(this) && spt.TisNumericCode.Equals(this.TisNumericCode))
                    ValidationResult.Add("SPT", ValidationLevel.Error, 5, $"There is another [SPT] record with the TIS-Code [{TisNumericCode}] at line [{spt.LineNumber}].", LineNumber, ValidatedFields.Create(this, "TisNumericCode", spt, "TisNumericCode"));

            // The SPT is expected to repeat the interested party number of the SPU in its
            // publisher block. A mismatch gives warning 2 rather than an error.
            if (parent != null && !parent.SPU_PublisherControlledBySubmitter.InterestedPartyNumber.Equals(this.InterestedPartyNumber))
                ValidationResult.Add("SPT", ValidationLevel.Warning, 2, $"The Interested Party Number of this record is [{InterestedPartyNumber}], but it is [{parent.SPU_PublisherControlledBySubmitter.InterestedPartyNumber}] in the preceding [SPU] record.", LineNumber, ValidatedFields.Create(this, "SequenceNumber"));

            // Shares are in hundredths, so 5000 means 50.00%. Performance is capped at half, and a
            // value of 5001 reports "50.01%".
            if (prShare > 5000)
                ValidationResult.Add("SPT", ValidationLevel.Warning, 6, $"The Performance Collection Share is [{(Convert.ToDouble(prShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(PrCollectionShare)));

            // Mechanical and synchronisation shares may reach 10000, which is 100.00%. Only values
            // above that are reported.
            if (mrShare > 10000)
                ValidationResult.Add("SPT", ValidationLevel.Warning, 7, $"The Mechanicals Collection Share is [{(Convert.ToDouble(mrShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(MrCollectionShare)));

            if (srShare > 10000)
                ValidationResult.Add("SPT", ValidationLevel.Warning, 8, $"The Synchronisation Collection Share is [{(Convert.ToDouble(srShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(SrCollectionShare)));

            // The expected sequence number is this record's 1-based position in the parent's SPT
            // list, formatted to three digits. For example, the third entry at index 2 must read
            // "003".
            if (parent != null)
            for (int i=0; i<parent.SPT_PublisherTerritoriesOfControl.Count; i++)
                if (parent.SPT_PublisherTerritoriesOfControl[i].Equals(this) && !SequenceNumber.Equals((i+1).ToString("000")))
                    ValidationResult.Add("SPT", ValidationLevel.Warning, 13, $"This is the [{(i+1).ToString()}.] [SPT] entry after the [SPU], but the Sequence Number is [{this.SequenceNumber}].", LineNumber, ValidatedFields.Create(this, nameof(SequenceNumber)));
        }
        #endregion


        #region BradetroEDI Field Definitions
        /// <summary>
        /// Interested Party Number
        /// </summary>
        [StringPosition(19, 9)]
        [Mandatory]
        [JsonShort("ipn")]
        public string InterestedPartyNumber { get; set; }


        /// <summary>
        /// Constant
        /// </summary>
        [StringPosition(28, 6)]
        [JsonShort("cns")]
        public string Constant { get; set; }


        /// <summary>
        /// PR Collection Share
        /// </summary>
        [StringPosition(34, 5)]
        [JsonShort("prc")]
        public string PrCollectionShare { get; set; }


        /// <summary>
        /// MR Collection Share
        /// </summary>
        [StringPosition(39, 5)]
        [JsonShort("mrc")]
        public string MrCollectionShare { get; set; }


        /// <summary>
        /// SR Collection Share
        /// </summary>
        [StringPosition(44, 5)]
        [JsonShort("src")]
        public string SrCollectionShare { get; set; }


        /// <summary>
        /// Inclusion/Exclusion Indicator
        /// </summary>
        [StringPosition(49, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Inclusion Exclusion Indicator")]
        [Mandatory]
        [JsonShort("iei")]
        public string InclusionExclusionIndicator { get; set; }


        /// <summary>
        /// TIS Numeric Code
        /// </summary>
        [StringPosition(50, 4)]
        [DefaultFormat(DefaultFormatEnumeration.TisCode)]
        [Mandatory]
        [JsonShort("tis")]
        public string TisNumericCode { get; set; }


        /// <summary>
        /// Shares Change
        /// </summary>
        [StringPosition(54, 1)]
        [JsonShort("shc")]
        public string ShareChanges { get; set; }


        /// <summary>
        /// Sequence Number
        /// </summary>
        [StringPosition(55, 3)]
        [Mandatory]
        [JsonShort("sqn")]
        public string SequenceNumber { get; set; }
        #endregion


        #region Mbo -> Cwr Factory
        /// <summary>
        /// Factory
        /// </summary>
        /// <param name="collectionShare"></param>
        /// <param name="publisher"></param>
        /// <param name="sequenceNumber"></param>
        /// <returns></returns>
        public static SPT_PublisherTerritoryOfControl CreateFromMbo(CollectionShare collectionShare, Publisher publisher, ref int sequenceNumber, bool include, int tisCode, Log log)
        {
            // The empty constructor gives a record of type "SPT" whose fields are filled below.
            // Constant is not assigned here.
            SPT_PublisherTerritoryOfControl r = new SPT_PublisherTerritoryOfControl();

            r.InterestedPartyNumber = publisher.InternalID;
            // Each double share is converted to the record's five-character share text with 2 as
            // its other argument, and conversion problems go to the supplied log.
            r.PrCollectionShare = Converter.Double2Cwr(collectionShare.CollectionSharePerformance, 5, 2, log);
            r.MrCollectionShare = Converter.Double2Cwr(collectionShare.CollectionShareMechanical, 5, 2, log);
            r.SrCollectionShare = Converter.Double2Cwr(collectionShare.CollectionShareSynchronisation, 5, 2, log);
            // The include flag selects the indicator that validation checks against the shares.
            // True gives "I" and false gives "E".
            r.InclusionExclusionIndicator = include ? "I" : "E";
            // The TIS code is zero-padded to its four-character slot, so Germany is "0276".
            r.TisNumericCode =tisCode.ToString("0000");
            r.ShareChanges = Converter.NullableBool2Cwr(collectionShare.SharesChange, false);
            // The counter's current value becomes the three-digit sequence number, so a counter of
            // 1 gives "001".
            r.SequenceNumber = sequenceNumber.ToString("000");

            // Advancing the caller's counter by ref lets successive calls number their records
            // 001, 002, 003 in call order. This matches the position check made during validation.
            sequenceNumber++;

            return r;
        }
        #endregion
    }
}
