/*
 * Maps the fixed-width line that describes the original work behind a version: its title, ISWC,
 * language, up to two writers, a source text and the submitter's work number. CreateFromMbo fills
 * one from a catalogue Work, and FieldLevelValidation adds no checks of its own.
 */
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using System.Linq;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("VER")]
    public class VER_OriginalWorkTitleForVersions : TransactionRecordBase
    {
        public VER_OriginalWorkTitleForVersions() : base("VER") { }

        public VER_OriginalWorkTitleForVersions(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("VER", line, lineNumber, parserResultItem, cache) { }
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
        }

        /// <summary>
        /// Start and length, for example 19 + 60 = 79 where the ISWC begins.
        /// </summary>
        [StringPosition(19, 60)]
        [Mandatory]
        [JsonShort("owt")]
        public string OriginalWorkTitle { get; set; }

        [StringPosition(79, 11)]
        [JsonShort("owi")]
        public string OriginalWorkIswc { get; set; }

        [StringPosition(90, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Transaction, "CIS Language Code")]
        [JsonShort("owl")]
        public string OriginalWorkLanguage { get; set; }

        [StringPosition(92, 45)]
        [JsonShort("w1l")]
        public string Writer1LastName { get; set; }

        [StringPosition(137, 30)]
        [JsonShort("w1f")]
        public string Writer1FirstName { get; set; }

        /// <summary>
        /// Source sits between writer 1's first name and writer 1's IPI numbers, so the columns are
        /// not grouped strictly by writer.
        /// </summary>
        [StringPosition(167, 60)]
        [JsonShort("src")]
        public string Source { get; set; }

        [StringPosition(227, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("w1i")]
        public string Writer1IpiNameNr { get; set; }

        [StringPosition(238, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("w1b")]
        public string Writer1IpiBaseNr { get; set; }

        [StringPosition(251, 45)]
        [JsonShort("w2l")]
        public string Writer2LastName { get; set; }

        [StringPosition(296, 30)]
        [JsonShort("w2f")]
        public string Writer2FirstName { get; set; }

        [StringPosition(326, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("w2i")]
        public string Writer2IpiNameNr { get; set; }

        [StringPosition(337, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("w2b")]
        public string Writer2IpiBaseNr { get; set; }

        [StringPosition(350, 14)]
        [JsonShort("swn")]
        public string SubmitterWorkNumber { get; set; }

        #region Create from MBO

        /// <summary>
        /// Copies title, ISWC and language directly. Writer data comes only from the first two
        /// entries of AuthorWorkRightShares, and the submitter work number comes from the catalogue
        /// number.
        /// </summary>
        public static VER_OriginalWorkTitleForVersions CreateFromMbo(Work originalWork, string sourceOfOriginalWork, Log log)
        {
            var ver = new VER_OriginalWorkTitleForVersions();
            ver.OriginalWorkTitle = originalWork.NameDisplay;
            ver.OriginalWorkIswc = originalWork.Iswc;
            ver.OriginalWorkLanguage = originalWork.TextLanguage;

            // With no right shares, all writer fields stay unassigned. With one entry, only writer
            // 1 is filled.
            if (originalWork.AuthorWorkRightShares.Count > 0)
            {
                ver.Writer1LastName = originalWork.AuthorWorkRightShares[0].Author.LastName;
                ver.Writer1FirstName = originalWork.AuthorWorkRightShares[0].Author.FirstName;
                ver.Writer1IpiBaseNr = originalWork.AuthorWorkRightShares[0].Author.IpiBaseNumber;
                // Only the first IPI name number is used. If the author has none, the name-number
                // field stays unassigned while the base number is still copied.
                if (originalWork.AuthorWorkRightShares[0].Author.IpiNameNumbers.Count > 0)
                    ver.Writer1IpiNameNr = originalWork.AuthorWorkRightShares[0].Author.IpiNameNumbers[0];
            }
            // Any entries after the second are ignored, because the line has columns for only two
            // writers.
            if (originalWork.AuthorWorkRightShares.Count > 1)
            {
                ver.Writer2LastName = originalWork.AuthorWorkRightShares[1].Author.LastName;
                ver.Writer2FirstName = originalWork.AuthorWorkRightShares[1].Author.FirstName;
                ver.Writer2IpiBaseNr = originalWork.AuthorWorkRightShares[1].Author.IpiBaseNumber;
                if (originalWork.AuthorWorkRightShares[1].Author.IpiNameNumbers.Count > 0)
                    ver.Writer2IpiNameNr = originalWork.AuthorWorkRightShares[1].Author.IpiNameNumbers[0];
            }

            ver.SubmitterWorkNumber = originalWork.WorkCatalogueNumber;
            // The source is free text supplied by the caller and is not read from the Work.
            ver.Source = sourceOfOriginalWork;
            return ver;
        }

        #endregion
    }
}
