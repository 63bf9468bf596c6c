/*
 * Defines the SOC transaction header as fixed-position fields, each described by attributes for
 * its position, whether it is mandatory, lookup checks and a short JSON name. CwrTransactionBase
 * reads RecipientCreationNumber from it when no acknowledgement record comes first.
 */
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using JSON = SeldeTo.EDI.JSON;

namespace CwrParser.Model.TransactionHeaderRecords
{
    [BradetroEDIRecord("SOC")]
    public class SOC_Transaction_Record : TransactionHeaderRecordBase
    {
        public SOC_Transaction_Record()
            : base("SOC") { }
        public SOC_Transaction_Record(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("SOC", line, lineNumber, parserResultItem, cache) { }

        /// <summary>
        /// Left empty, so this record adds no field-level checks of its own; checks come only from
        /// the attributes on its properties.
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager) { }

        /// <summary>
        /// The fields follow each other with no gaps: each start is the previous start plus its
        /// length, for example 19 + 8 = 27 for CreationTime, and the last field ends at 157 + 2 =
        /// 159.
        /// </summary>
        [StringPosition(19, 8)]
        [Mandatory]
        [JSON.JsonShort("cdt")]
        public string CreationDate { get; set; }

        [StringPosition(27, 6)]
        [Mandatory]
        [JSON.JsonShort("ctm")]
        public string CreationTime { get; set; }

        [StringPosition(33, 5)]
        [JSON.JsonShort("ogi")]
        public string OriginalGroupID { get; set; }

        [StringPosition(38, 8)]
        [JSON.JsonShort("ots")]
        public string OriginalTransactionSequenceNumber { get; set; }

        /// <summary>
        /// A lookup failure here is marked for rejection at record level, while TransactionStatus
        /// is marked at transaction level.
        /// </summary>
        [StringPosition(46, 3)]
        [DataType(SeldeTo.EDI.Meta.DataTypEnumeration.ListOrTableLookup, SeldeTo.EDI.Meta.RejectionLevel.Record, "Original Transaction Type")]
        [JSON.JsonShort("ott")]
        public string OriginalTransactionType { get; set; }

        [StringPosition(49, 60)]
        [JSON.JsonShort("ctt")]
        public string CreationTitle { get; set; }

        [StringPosition(109, 20)]
        [JSON.JsonShort("scn")]
        public string SubmitterCreationNumber { get; set; }

        /// <summary>
        /// CwrTransactionBase.RecipientCreationNumber returns this value when an SOC record is the
        /// first acknowledgement or SOC record in a transaction.
        /// </summary>
        [StringPosition(129, 20)]
        [JSON.JsonShort("rcn")]
        public string RecipientCreationNumber { get; set; }

        [StringPosition(149, 8)]
        [Mandatory]
        [JSON.JsonShort("prd")]
        public string ProcessingDate { get; set; }

        /// <summary>
        /// Of the ten fields, only CreationDate, CreationTime, ProcessingDate and this status are
        /// marked mandatory.
        /// </summary>
        [StringPosition(157, 2)]
        [DataType(SeldeTo.EDI.Meta.DataTypEnumeration.ListOrTableLookup, SeldeTo.EDI.Meta.RejectionLevel.Transaction, "Transaction Status")]
        [Mandatory]
        [JSON.JsonShort("tst")]
        public string TransactionStatus { get; set; }
    }
}
