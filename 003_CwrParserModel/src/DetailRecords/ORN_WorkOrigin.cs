/*
 * Maps one ORN line to a record of production and audiovisual identifiers and validates three
 * cross-field rules, each of which links the fields involved to its error. Intended Purpose is the
 * only mandatory field and is also checked against a lookup list. The rules run independently, so
 * one record can raise several errors.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("ORN")]
    public class ORN_WorkOrigin : TransactionRecordBase
    {
        public ORN_WorkOrigin() : base("ORN") { }

        public ORN_WorkOrigin(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("ORN", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // A LIB purpose needs a CD identifier; a whitespace-only value counts as missing.
            if (IntendedPurpose.Equals("LIB"))
                if (string.IsNullOrWhiteSpace(CdIdentifier))
                    ValidationResult.Add("ORN", ValidationLevel.Error, 1, $"Intended Purpose is [LIB], but no CD Identifier has been entered.", LineNumber,
                        ValidatedFields.Create(this, nameof(IntendedPurpose), this, nameof(CdIdentifier)));

            // At least one of Production Title and Library must hold text, whatever the purpose.
            if (string.IsNullOrWhiteSpace(ProductionTitle) && string.IsNullOrWhiteSpace(Library))
                ValidationResult.Add("ORN", ValidationLevel.Error, 10, "Production Title and Library are both empty.", LineNumber,
                    ValidatedFields.Create(this, nameof(ProductionTitle), this, nameof(Library)));

            // FIL and TEL tighten rule 10: with purpose FIL, an empty title and Library "X" pass
            // rule 10 but still raise error 13.
            if (IntendedPurpose.Equals("FIL") || IntendedPurpose.Equals("TEL"))
                if (string.IsNullOrWhiteSpace(ProductionTitle))
                    ValidationResult.Add("ORN", ValidationLevel.Error, 13, $"Intended Purpose is [{IntendedPurpose}], but Production Title is empty.", LineNumber,
                        ValidatedFields.Create(this, nameof(IntendedPurpose), this, nameof(ProductionTitle)));
        }

        /// <summary>
        /// This lookup uses Transaction rejection level, unlike the Record level of the society
        /// code lookup below.
        /// </summary>
        [StringPosition(19, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "Intended Purpose")]
        [Mandatory]
        [JsonShort("inp")]
        public string IntendedPurpose { get; set; }

        [StringPosition(22, 60)]
        [JsonShort("prt")]
        public string ProductionTitle { get; set; }

        [StringPosition(82, 15)]
        [JsonShort("cdi")]
        public string CdIdentifier { get; set; }

        [StringPosition(97, 4)]
        [JsonShort("cat")]
        public string CatNumber { get; set; }

        [StringPosition(101, 60)]
        [JsonShort("lib")]
        public string Library { get; set; }

        /// <summary>
        /// Positions run without gaps from 19 to 301, for example 22+60=82 for the title and
        /// 101+60=161 for the library, so a width change moves every later start.
        /// </summary>
        [StringPosition(161, 1)]
        [JsonShort("blt")]
        public string Bltvr { get; set; }

        /// <summary>
        /// The four V-ISAN parts fill 162 to 186 in one run, with widths 8, 12, 4 and 1.
        /// </summary>
        [StringPosition(162, 8)]
        [JsonShort("viv")]
        public string VIsanVersion { get; set; }

        [StringPosition(170, 12)]
        [JsonShort("vii")]
        public string VIsanIsan { get; set; }

        [StringPosition(182, 4)]
        [JsonShort("vie")]
        public string VIsanEpisode { get; set; }

        [StringPosition(186, 1)]
        [JsonShort("vic")]
        public string VIsanCheckDigit { get; set; }

        [StringPosition(187, 12)]
        [JsonShort("prn")]
        public string ProductionNumber { get; set; }

        [StringPosition(199, 60)]
        [JsonShort("ept")]
        public string EpisodeTitle { get; set; }

        [StringPosition(259, 20)]
        [JsonShort("epn")]
        public string EpisodeNumber { get; set; }

        [StringPosition(279, 4)]
        [JsonShort("yrp")]
        public string YearOfProduction { get; set; }

        [StringPosition(283, 3)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Society Code")]
        [JsonShort("avs")]
        public string AviSocietyCode { get; set; }

        [StringPosition(286, 15)]
        [JsonShort("avn")]
        public string AviNumber { get; set; }
    }
}
