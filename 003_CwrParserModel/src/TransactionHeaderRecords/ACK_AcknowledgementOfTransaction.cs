/*
 * Describes the ACK record of a fixed-width CWR line. Each public property is bound to a start
 * position and length, a short JSON name and, for some, mandatory or data-type rules. The
 * constructors pass the record code "ACK", the line text, line number, parser result and attribute
 * cache to the base class. FieldLevelValidation adds a rule that links two of the fields.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Validation;
using System;

namespace CwrParser.Model.TransactionHeaderRecords
{
    [BradetroEDIRecord("ACK")]
    public class ACK_AcknowledgementOfTransaction : TransactionHeaderRecordBase
    {
        #region Constructors: Public
        public ACK_AcknowledgementOfTransaction() : base("ACK") { }

        public ACK_AcknowledgementOfTransaction(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("ACK", line, lineNumber, parserResultItem, cache) { }
        #endregion

        /// <summary>
        /// Rule RTT26: when the original transaction type is NWR or REV, the creation title must
        /// not be null, empty or whitespace. Otherwise a semantic message with code 9 is added that
        /// names both fields, and any other transaction type skips the check.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            //RTT26
            if (OriginalTransactionType.Equals("NWR") || OriginalTransactionType.Equals("REV"))
            {
                if (string.IsNullOrWhiteSpace(CreationTitle))
                    ValidationResult.Add("ACK", ValidationLevel.Semantical, 9,
                        "The original transaction type is [" + OriginalTransactionType + "], but the creation title is empty.",
                        LineNumber,
                        ValidatedFields.Create(this, nameof(OriginalTransactionType), this, nameof(CreationTitle)));
            }
        }

        #region Properties: Public
        /// <summary>
        /// The positions run on without gaps, each start being the previous start plus its length:
        /// 19+8=27, 27+6=33, 33+5=38, and so on up to 149+8=157. Changing one length therefore
        /// shifts every later field.
        /// </summary>
        [StringPosition(19, 8)]
        [JsonShort("cdt")]
        [Mandatory()]
        public string CreationDate { get; set; }

        [StringPosition(27, 6)]
        [JsonShort("ctm")]
        [Mandatory()]
        public string CreationTime { get; set; }

        [StringPosition(33, 5)]
        [JsonShort("ogi")]
        public string OriginalGroupID { get; set; }

        [StringPosition(38, 8)]
        [JsonShort("ots")]
        public string OriginalTransactionSequenceNumber { get; set; }

        /// <summary>
        /// A bad original transaction type is rejected at file level, while a bad transaction
        /// status further down is rejected only at transaction level.
        /// </summary>
        [StringPosition(46, 3)]
        [JsonShort("ott")]
        [DataType(DataTypEnumeration.Alphanumeric, RejectionLevel.File, "Original Transaction Type")]
        public string OriginalTransactionType { get; set; }

        [StringPosition(49, 60)]
        [JsonShort("ctt")]
        public string CreationTitle { get; set; }

        [StringPosition(109, 20)]
        [JsonShort("scn")]
        public string SubmitterCreationNumber { get; set; }

        [StringPosition(129, 20)]
        [JsonShort("rcn")]
        public string RecipientCreationNumber { get; set; }

        [StringPosition(149, 8)]
        [JsonShort("prd")]
        [Mandatory()]
        public string ProcessingDate { get; set; }

        [StringPosition(157, 2)]
        [JsonShort("tst")]
        [Mandatory()]
        [DataType(DataTypEnumeration.Alphanumeric, RejectionLevel.Transaction, "Transaction Status")]
        public string TransactionStatus { get; set; }
        #endregion
    }
}
