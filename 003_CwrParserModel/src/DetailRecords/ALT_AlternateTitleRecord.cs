/*
 * Represents a CWR ALT detail record: an alternate title, a two-character title type and an
 * optional language code, each at a fixed position in the record line. A record is built either by
 * the parsing constructor from a raw line or by CreateFromMBO from a WorkTitle, whose title type
 * WorkTitleType2CwrCode turns into a CWR code. FieldLevelValidation then checks the title type
 * against the language code and adds rejections to ValidationResult.
 */
using System;

using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Validation;

using MBOClassRepresentation.Classes;
using DevFsFunctions.Logging;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// The ALT tag here matches the tag both constructors pass to the base class.
    /// </summary>
    [BradetroEDIRecord("ALT")]
    public class ALT_AlternateTitleRecord : TransactionRecordBase
    {
        #region //--- Constructor -------------------------------------------
        /// <summary>
        /// Builds an empty ALT record with no line; CreateFromMBO uses it and fills the properties
        /// itself.
        /// </summary>
        public ALT_AlternateTitleRecord()
            : base("ALT")
        {
        }

        /// <summary>
        /// Parsing constructor: passes the raw line, its line number, the parser result and the
        /// attribute cache to the base together with the ALT tag.
        /// </summary>
        public ALT_AlternateTitleRecord(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("ALT", line, lineNumber, parserResultItem, cache)
        {
        }
        #endregion
        //--- cObject members ------------------------------------------
        #region //--- FieldLevelValidation ----------------------------------
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // string.Equals is ordinal and case-sensitive, so only an exact "OT" is rejected;
            // CreateFromMBO yields "OT" for an OriginalTitle, so such records fail this check.
            if(TitleType.Equals("OT"))
                ValidationResult.Add("ALT", ValidationLevel.Rejection, RejectionCode.UnexpectedRecordEncounteredOrRecordOutOfOrder, "Titel Type is [OT] (Original Title), which is not allowed for an Alternative Title.", LineNumber, ValidatedFields.Create(this, "TitleType"));
            // OL and AL both need a language; a LanguageCode that is null, empty or only
            // whitespace adds a rejection naming both fields.
            if(TitleType.Equals("OL") || TitleType.Equals("AL"))
                if(string.IsNullOrWhiteSpace(LanguageCode))
                    ValidationResult.Add("ALT", ValidationLevel.Rejection, RejectionCode.ConditionalDependenceViolation, "Title Type is [" + TitleType + "], but Language Code is empty.", LineNumber, ValidatedFields.Create(this, "TitleType", this, "LanguageCode"));


        }
        #endregion

        //--- CWR Fields ---------------------------------------------
        #region //--- Alternate Title ------------------------------------------
        [StringPosition(19, 60), Mandatory]
        [JsonShort("atl")]
        public string AlternateTitle { get; set; }
        #endregion
        #region //--- Title Type -----------------------------------------------
        /// <summary>
        /// Start 19 plus length 60 ends the title at 79, where this two-character field begins, and
        /// 79 plus 2 gives 81 for LanguageCode, so the three fields lie back to back. A failed
        /// lookup here carries RejectionLevel.Record, while LanguageCode carries
        /// RejectionLevel.Field.
        /// </summary>
        [StringPosition(79, 2), DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "Title Type"), Mandatory]
        [JsonShort("tlt")]
        public string TitleType { get; set; }
        #endregion
        #region //--- Language Code --------------------------------------------
        /// <summary>
        /// Not marked Mandatory; FieldLevelValidation requires it only when TitleType is OL or AL.
        /// </summary>
        [StringPosition(81, 2), DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Field, "CIS Language Code")]
        [JsonShort("lng")]
        public string LanguageCode { get; set; }
        #endregion

        //--- MBO Import ---------------------------------------------
        #region //--- CreateFromMBO -----------------------------------------
        public static ALT_AlternateTitleRecord CreateFromMBO(WorkTitle workTitle, Log log)
        {
            ALT_AlternateTitleRecord result = new ALT_AlternateTitleRecord();
            // NameDisplay and LanguageTag are assigned as they are.
            result.AlternateTitle = workTitle.NameDisplay;
            // For example a Translation title becomes "OL", which makes LanguageTag required under
            // FieldLevelValidation.
            result.TitleType = WorkTitleType2CwrCode(workTitle.WorkTitleType, log);
            result.LanguageCode = workTitle.LanguageTag;

            return result;
        }
        #endregion
        #region //--- WorkTitleType2CwrCode --------------------
        /// <summary>
        /// Unknown and any value not listed both give an empty code, but only the default branch
        /// writes an error to the given log.
        /// </summary>
        private static string WorkTitleType2CwrCode(MBOClassRepresentation.Individuals.EnumWorkTitleType workTitleType, Log log)
        {
            switch(workTitleType)
            {
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.AlternativeTitle:     return "AT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.AlternateLanguage:    return "AL";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.EmbaddedTitle:        return "ET";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.FormerTitle:          return "TE";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.FilmPublicTitle:      return "FT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.InsteadTitle:         return "IT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.OriginalTitle:        return "OT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.ToRecordTitle:        return "TT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.Translation:          return "OL";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.PaletteTitle:         return "PT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.RomanTitle:           return "RT";
                case MBOClassRepresentation.Individuals.EnumWorkTitleType.Unknown:              return "";
                default:
                    {
                        log.Add("The work title type [" + workTitleType.ToString() + "] is unknown. Unable to create CwrCode", EnumLogLevel.Error, LogMsgType.Internal);
                        return string.Empty;
                    }
            }
        }
        #endregion
    }
}
