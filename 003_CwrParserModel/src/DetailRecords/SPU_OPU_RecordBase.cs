/*
 * Holds the field layout and the validation shared by the SPU and OPU publisher records, which
 * pass their record type to the base constructors. The fields form one contiguous fixed-width
 * layout from character 19 to 182, each starting where the previous one ends. FieldLevelValidation
 * runs four groups of checks in turn. It looks for ownership shares on publisher types SE, AM, PA
 * and ES, checks that a publisher name is present, and checks that each ownership share is a
 * number within range. Last, it flags a publisher name that matches the Society Code table while
 * the IPI name number is missing. Each finding is added to ValidationResult with the line number
 * and the fields involved, and no finding stops the later checks.
 */
using SeldeTo;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Extensions;
using System;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// SPU_OPU Base Class
    /// </summary>
    public abstract class SPU_OPU_RecordBase
        : TransactionRecordBase
    {
        #region Constructors, Factories, Object Methods

        /// <summary>
        /// Constructor (Empty Record)
        /// </summary>
        public SPU_OPU_RecordBase(string recordType)
            : base(recordType)
        {

        }


        /// <summary>
        /// Constructor (Parsing a BradetroEDIRecord)
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineNumber"></param>
        /// <param name="parserResultItem"></param>
        public SPU_OPU_RecordBase(string recordType, string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base(recordType, line, lineNumber, parserResultItem, cache)
        { }
        #endregion


        #region Record Level Validation
        /// <summary>
        /// Record Level Validation
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            #region Checking Share Indicator
			// For these four publisher types any positive ownership share is an error. All
			// offending shares are gathered into a single error 3 rather than one error per share.
			if ((PublisherType.Equals("SE") || PublisherType.Equals("AM") || PublisherType.Equals("PA")) || PublisherType.Equals("ES"))
            {
                // The field set starts with PublisherType and gains each share found positive, so
                // the one error points at every field involved.
                ValidatedFields vf = ValidatedFields.Create(this, nameof(PublisherType));
                // Message pieces are appended here. If the string is still empty after the three
                // checks, no share was positive and no error is added.
                string fields = string.Empty;
                // One variable serves all three parses. Each TryParse overwrites it, so an
                // unparsable share never carries over the previous share's value.
                int rightsOwnershipShare;

                // A share that does not parse is skipped here. The numeric checks further down
                // report it as not a number.
                if (int.TryParse(PrOwnershipShare, out rightsOwnershipShare))
                    if (rightsOwnershipShare > 0)
                    {
                        // The text shows the share in percent with two decimals: "02500" parses to
                        // 2500 and is written as "25.00".
                        fields += $"Performance Ownership Share is [{(Convert.ToDouble(rightsOwnershipShare) / 100).ToString("0.00")}], ";
                        vf.Add(this, nameof(PrOwnershipShare));
					}

				// The mechanical share follows the same pattern, adding its own text and field
				// when it is above zero.
				if (int.TryParse(MrOwnershipShare, out rightsOwnershipShare))
					if (rightsOwnershipShare > 0)
					{
						fields += $"Mechanicals Ownership Share is [{(Convert.ToDouble(rightsOwnershipShare) / 100).ToString("0.00")}], ";
						vf.Add(this, nameof(MrOwnershipShare));
					}

				// The synchronisation share follows the same pattern. With PR 5000 and SR 10000,
				// the error lists both the 50.00 and the 100.00 share.
				if (int.TryParse(SrOwnershipShare, out rightsOwnershipShare))
					if (rightsOwnershipShare > 0)
					{
						fields += $"Synchronisation Ownership Share is [{(Convert.ToDouble(rightsOwnershipShare) / 100).ToString("0.00")}], ";
						vf.Add(this, nameof(SrOwnershipShare));
					}

				// The accumulated text ends with a trailing ", " and is passed through Shorten(2)
				// before it goes into the message.
				if (!string.IsNullOrWhiteSpace(fields))
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Error, 3, $"Publisher Type is [{PublisherType}], but {fields.Shorten(2)}.", LineNumber, vf);
            }

            // An SPU without a publisher name gets warning 4 whatever its unknown indicator. An
            // OPU has no such check here.
            if (RecordType.Equals("SPU"))
                if (string.IsNullOrWhiteSpace(PublisherName))
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 4, "Record Type is [SPU], but no Publisher Name has been entered.", LineNumber, ValidatedFields.Create(this, nameof(PublisherUnknownIndicator), this, nameof(PublisherName)));
			#endregion


			#region Checking Publisher Name
			// The name is required unless the unknown indicator is "Y". An SPU with an empty name
			// and any other indicator therefore gets warning 4 twice, once from each check.
			if (!PublisherUnknownIndicator.Equals("Y"))
                if (string.IsNullOrWhiteSpace(PublisherName))
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 4, $"Publisher Unknown Indicator is [{PublisherUnknownIndicator}], but no Publisher Name has been entered.", LineNumber, ValidatedFields.Create(this, nameof(PublisherUnknownIndicator), this, nameof(PublisherName)));
            #endregion


            #region Checking Publisher Collection Shares
            // These checks cover every publisher type, so a share on an SE type can give both the
            // error 3 above and a range warning here.
            int prShare, mrShare, srShare;

            // Blank or non-digit text fails to parse and gives warning 13 as not a number, so an
            // empty share field is reported here.
            if (int.TryParse(PrOwnershipShare, out prShare))
            {
                // Performance ownership above 5000, which is 50.00%, gives a warning. For example,
                // 6000 reports "60.00%".
                if (prShare > 5000)
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 13, $"The Performance Right Ownership Share is [{(Convert.ToDouble(prShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(PrOwnershipShare)));
            }
            else
                ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 13, $"The Performance Right Ownership Share [{PrOwnershipShare}] is not a number", LineNumber, ValidatedFields.Create(this, nameof(PrOwnershipShare)));


            // A mechanical share that fails to parse gives warning 16 in its not-a-number form.
            if (int.TryParse(MrOwnershipShare, out mrShare))
            {
                // Mechanical ownership may reach 10000, which is 100.00%. Only values above that
                // are reported.
                if (mrShare > 10000)
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 16, $"The Mechanicals Right Ownership Share is [{(Convert.ToDouble(mrShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(MrOwnershipShare)));
            }
            else
                ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 16, $"The Mechanicals Right Ownership Share [{MrOwnershipShare}] is not a number", LineNumber, ValidatedFields.Create(this, nameof(MrOwnershipShare)));


            // A synchronisation share that fails to parse gives warning 18 in its not-a-number
            // form.
            if (int.TryParse(SrOwnershipShare, out srShare))
            {
                // Synchronisation ownership uses the same 10000 ceiling as mechanicals.
                if (srShare > 10000)
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 18, $"The Synchronisation Right Ownership Share is [{(Convert.ToDouble(srShare) / 100).ToString("0.00")}%].", LineNumber, ValidatedFields.Create(this, nameof(SrOwnershipShare)));
            }
            else
                ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 18, $"The Synchronisation Right Ownership Share [{SrOwnershipShare}] is not a number", LineNumber, ValidatedFields.Create(this, nameof(SrOwnershipShare)));
            #endregion


            // The publisher name is looked up in the "Society Code" table, and a non-null result
            // is treated as a match. A publisher named like a society must then carry an IPI name
            // number, or warning 29 is added.
            if (BradetroCodes.Instance.GetInformationByName("Society Code", PublisherName, validationManager.Log) != null)
                if (string.IsNullOrWhiteSpace(PublisherIpiNameNumber))
                    ValidationResult.Add("SPU/OPU", ValidationLevel.Warning, 29, $"The Publisher Name [{PublisherName}] matches the name of a society in the Society Code table, and the Publisher IPI Name Number is missing.", LineNumber, ValidatedFields.Create(this, nameof(PublisherName), this, nameof(PublisherIpiNameNumber)));
        }
        #endregion


        #region BradetroEDI Field Definitions
        /// <summary>
        /// Publisher Sequence Number
        /// </summary>
        [StringPosition(19, 2)]
        [Mandatory]
        [JsonShort("psn")]
        public string PublisherSequenceNumber { get; set; }


        /// <summary>
        /// Publisher IP Number
        /// </summary>
        [StringPosition(21, 9)]
        [JsonShort("ipn")]
        public string InterestedPartyNumber { get; set; }


        /// <summary>
        /// Publisher Name
        /// </summary>
        [StringPosition(30, 45)]
        [JsonShort("pbl")]
        public string PublisherName { get; set; }


        /// <summary>
        /// Publisher Unknown Indicator
        /// </summary>
        [StringPosition(75, 1)]
        [JsonShort("pui")]
        public string PublisherUnknownIndicator { get; set; }


        /// <summary>
        /// Publisher Type
        /// </summary>
        [StringPosition(76, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Publisher Type")]
        [JsonShort("pbt")]
        public string PublisherType { get; set; }


        /// <summary>
        /// Tax ID Number
        /// </summary>
        [StringPosition(78, 9)]
        [JsonShort("tax")]
        public string TaxIDNumber { get; set; }


        /// <summary>
        /// Publisher Ipi Name Number
        /// </summary>
        [StringPosition(87, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("pin")]
        public string PublisherIpiNameNumber { get; set; }


        /// <summary>
        /// Submitter Agreement Number
        /// </summary>
        [StringPosition(98, 14)]
        [JsonShort("san")]
        public string SubmitterAgreementNumber { get; set; }


        /// <summary>
        /// PR Affiliation Society Number
        /// </summary>
        [StringPosition(112, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Society Code")]
        [JsonShort("pra")]
        public string PrAffiliationSocietyNumber { get; set; }


        /// <summary>
        /// PR Share
        /// </summary>
        [StringPosition(115, 5)]
        [JsonShort("pro")]
        public string PrOwnershipShare { get; set; }


        /// <summary>
        /// MR Affiliation Society Number
        /// </summary>
        [StringPosition(120, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Society Code")]
        [JsonShort("mrs")]
        public string MrSociety { get; set; }
		/// <summary>
		/// MR Share
		/// </summary>
		[StringPosition(123, 5)]
        [JsonShort("mro")]
        public string MrOwnershipShare { get; set; }


        /// <summary>
        /// SR Affiliation Society Number
        /// </summary>
        [StringPosition(128, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Society Code")]
        [JsonShort("srs")]
        public string SrSociety { get; set; }


        /// <summary>
        /// SR Share
        /// </summary>
        [StringPosition(131, 5)]
        [JsonShort("sro")]
        public string SrOwnershipShare { get; set; }


        /// <summary>
        /// Special Agreement Indicator
        /// </summary>
        [StringPosition(136, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Special Agreement Indicator")]
        [JsonShort("sai")]
        public string SpecialAgreementsIndicator { get; set; }


        /// <summary>
        /// First Recording Refusal Indicator
        /// </summary>
        [StringPosition(137, 1)]
        [JsonShort("frr")]
        public string FirstRecordingRefusalIndicator { get; set; }


        /// <summary>
        /// Filler
        /// </summary>
        [StringPosition(138, 1)]
        [JsonShort("fl1")]
        public string Filler { get; set; }


        /// <summary>
        /// Publisher IPI Base Number
        /// </summary>
        [StringPosition(139, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("pib")]
        public string PublisherIpiBaseNumber { get; set; }


        /// <summary>
        /// International Standard Agreement Code
        /// </summary>
        [StringPosition(152, 14)]
        [JsonShort("isa")]
        public string InternationalStandardAgreementCode { get; set; }


        /// <summary>
        /// Society-Assigned Agreement Number
        /// </summary>
        [StringPosition(166,14)]
        [JsonShort("saa")]
        public string SocietyassignedAgreementNumber { get; set; }


        /// <summary>
        /// Agreement Type
        /// </summary>
        [StringPosition(180, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Agreement Type")]
        [JsonShort("agt")]
        public string AgreementType { get; set; }


        /// <summary>
        /// USA License Indicator
        /// </summary>
        [StringPosition(182, 1)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "USA License Indicator")]
        [JsonShort("usa")]
        public string UsaLicenseIndicator { get; set; }
        #endregion
    }
}
