/*
 * Checks the header's sender identity and format version. The sender type decides which checks
 * run. PB, AA and WR need a sender ID, and numeric IDs are looked up in the submitter table. An SO
 * ID is matched by its last three characters against the society codes. For PB, AA and SO, the
 * sender name must match the name stored for the ID, and the version must be exactly 01.10. Each
 * finding is a field-level entry, with its rule number, in this record's ValidationResult.
 */
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using System;

namespace SeldeTo.EDI.Records
{
    [BradetroEDIRecord("HDR")]
    public class HDR_TransmissionHeader : BradetroEDIRecordBase
    {
        public HDR_TransmissionHeader()
            : base("HDR")
        {
        }

        public HDR_TransmissionHeader(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("HDR", line, lineNumber, parserResultItem, cache)
        {
        }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // These comparisons are ordinal and case-sensitive, unlike the OrdinalIgnoreCase tests
            // used for SO in rule 6 and for AA in rule 8.
            if (SenderType.Equals("PB") || SenderType.Equals("AA") ||
                SenderType.Equals("WR"))
            {
                if (string.IsNullOrWhiteSpace(SenderID))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 3,
                        "The sender ID has to be entered for sender type [" + SenderType + "]",
                        LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderID)));
                else
                {
                    // Only numeric IDs are looked up, so a non-numeric sender ID raises no entry
                    // under this rule.
                    if (int.TryParse(SenderID, out var iSenderId))
                        if (!BradetroCodes.Instance.SenderIdAndCodes.SubmitterNumberExists(iSenderId))
                            ValidationResult.Add(RecordType, ValidationLevel.Field, 3,
                                "The sender ID [" + SenderID + "] does not exist in the sender Id table for publishers.",
                               LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderID)));
                }
            }

            // SO is compared case-sensitively here, so rule 4 runs only for an upper-case SO.
            if (SenderType.Equals("SO"))
            {
                // Only the last three characters of an ID are looked up, so "123456789" is checked
                // as "789"; Math.Max keeps a shorter ID whole, so "12" is looked up as "12".
                if (string.IsNullOrWhiteSpace(SenderID))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 4,
                        "The sender ID has to be entered for sender type [" + SenderType + "].",
                        LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderID)));
                else if (BradetroCodes.Instance.GetInformationByCode("Society Code", SenderID.Substring(Math.Max(0, SenderID.Length - 3)), validationManager.Log) == null)
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 4,
                    "The sender ID[" + SenderID + "] does not exist in the lookup table for society codes.",
                    LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderID)));
            }

            if (SenderType.Equals("PB"))
            {
                //  HDR-5
                if (int.TryParse(SenderID, out var iSenderId))
                {
                    var sPublisherName = BradetroCodes.Instance.SenderIdAndCodes.PublisherNameBySubmitterNumber(iSenderId);
                    // Compared ignoring case, while rule 8 compares the AA publisher name
                    // case-sensitively.
                    if (!SenderName.Equals(sPublisherName, StringComparison.OrdinalIgnoreCase))
                        ValidationResult.Add(RecordType, ValidationLevel.Field, 5,
                            "For id [" + SenderID + "] the publisher name is [" + sPublisherName + "] in the sender id table, but your cwr file has the name [" + SenderName + "] for the publisher.",
                            LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderName)));
                }
            }

            // Unlike rule 4, this check skips null IDs and IDs shorter than three characters.
            if (SenderType.Equals("SO", StringComparison.OrdinalIgnoreCase) && SenderID != null && SenderID.Length >= 3)
            {
                //  HDR-6
                var sSocietyName = BradetroCodes.Instance.GetInformationByCode("Society Code", SenderID.Substring(SenderID.Length - 3),
                    validationManager.Log)?.Name;
                // If the society code is not found, sSocietyName is null and Equals returns false,
                // so a mismatch is reported with an empty name in the message.
                if (!SenderName.Equals(sSocietyName))
                    ValidationResult.Add(RecordType, ValidationLevel.Field, 6,
                        "For id [" + SenderID + "] the society name is [" + sSocietyName + "] in the lookup table, but your cwr file has the name [" + SenderName + "] for the society",
                        LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderName)));
            }

            if (SenderType.Equals("AA", StringComparison.OrdinalIgnoreCase))
            {
                //  HDR-8
                if (int.TryParse(SenderID, out var iSenderId))
                {
                    var sPublisherName = BradetroCodes.Instance.SenderIdAndCodes.PublisherNameBySubmitterNumber(iSenderId);
                    if (!SenderName.Equals(sPublisherName))
                        ValidationResult.Add(RecordType, ValidationLevel.Field, 8,
                            "For id [" + SenderID + "] the publisher name is [" + sPublisherName + "] in the sender id table, but your cwr file has the name [" + SenderName + "] for the publisher",
                            LineNumber, ValidatedFields.Create(this, nameof(SenderType), this, nameof(SenderName)));
                }
            }

            // HDR-9
            if (!EdiStandardVersionNumber.Equals("01.10"))
                ValidationResult.Add(RecordType, ValidationLevel.Field, 9,
                                "The EDI Standard Version Number is [" + EdiStandardVersionNumber + "] in this header.",
                               LineNumber, ValidatedFields.Create(this, nameof(EdiStandardVersionNumber)));


            // A numeric PB sender ID that is missing from the submitter table gets this rule 12
            // entry as well as the rule 3 entry added above.
            if (SenderType.Equals("PB"))
            {
                if (int.TryParse(SenderID, out var iSenderId))
                    if (!BradetroCodes.Instance.SenderIdAndCodes.SubmitterNumberExists(iSenderId))
                        ValidationResult.Add(RecordType, ValidationLevel.Field, 12,
                            "There is not entry for the sender id [" + SenderID + "] in the Sender ID & Codes table.",
                            LineNumber, ValidatedFields.Create(this, nameof(SenderID), this, nameof(SenderType)));
            }
        }
        /// <summary>
        /// Fields lie end to end from column 3 to 100, so a full HDR line has 101 characters.
        /// CharacterSet is the only optional field, so a line that ends after TransmissionDate at
        /// 86 characters is not reported as short.
        /// </summary>
        [StringPosition(  3,    2)][DataType(DataTypEnumeration.ListOrTableLookup,  RejectionLevel.File,  "Sender Type")][Mandatory][JsonShort("stp")] public string  SenderType               { get; set; }
        [StringPosition(  5,    9)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("sid")] public string  SenderID                 { get; set; }
        [StringPosition( 14,   45)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("snm")] public string  SenderName               { get; set; }
        [StringPosition( 59,    5)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("edi")] public string  EdiStandardVersionNumber { get; set; }
        [StringPosition( 64,    8)][DataType(DataTypEnumeration.Date,  RejectionLevel.File,  "")][Mandatory][JsonShort("cdt")] public string  CreationDate             { get; set; }
        [StringPosition( 72,    6)][DataType(DataTypEnumeration.TimeOrDuration,  RejectionLevel.Field,  "")][Mandatory][JsonShort("ctm")] public string  CreationTime             { get; set; }
        [StringPosition( 78,    8)][DataType(DataTypEnumeration.Date,  RejectionLevel.File,  "")][Mandatory][JsonShort("tdt")] public string  TransmissionDate         { get; set; }
        [StringPosition( 86,   15)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][JsonShort("cha")] public string  CharacterSet              { get; set; }
    }
}
