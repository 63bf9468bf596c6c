/*
 * Declares the MSG record, which carries a message about another record: its type and level, the
 * sequence number and type of the record it refers to, a validation number and free text. It has
 * no checks of its own, so FieldLevelValidation adds nothing to its ValidationResult.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using System;

namespace SeldeTo.EDI.Records
{
    [BradetroEDIRecord("MSG")]
    public class MSG_Message : TransactionRecordBase
    {
        public MSG_Message()
            : base("MSG")
        {
        }

        public MSG_Message(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("MSG", line, lineNumber, parserResultItem, cache)
        {
        }
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
        }
        /// <summary>
        /// Fields run end to end from column 19 to 184; MessageText is mandatory, so a line shorter
        /// than 185 characters gets a short-line entry from the base parser.
        /// </summary>
        [StringPosition( 19,    1)][DataType(DataTypEnumeration.ListOrTableLookup,  RejectionLevel.Record,  "Message Type")][Mandatory][JsonShort("mst")] public string MessageType                     { get; set; }
        [StringPosition( 20,    8)][DataType(DataTypEnumeration.Numeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("ors")] public string OriginalRecordSequenceNumber   { get; set; }
        [StringPosition( 28,    3)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("ort")] public string OriginalRecordType          { get; set; }
        [StringPosition( 31,    1)][DataType(DataTypEnumeration.ListOrTableLookup,  RejectionLevel.Record,  "Message Level")][Mandatory][JsonShort("msl")] public string MessageLevel                  { get; set; }
        [StringPosition( 32,    3)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("vln")] public string ValidationNumber               { get; set; }
        [StringPosition( 35,  150)][DataType(DataTypEnumeration.Alphanumeric,  RejectionLevel.Field,  "")][Mandatory][JsonShort("txt")] public string MessageText                     { get; set; }
    }
}
