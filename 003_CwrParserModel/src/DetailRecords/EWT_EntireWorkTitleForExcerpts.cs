/*
 * Models the EWT record that names the whole work an excerpt comes from, with up to two writers.
 * Parsing goes through the base constructor, and FieldLevelValidation adds no results of its own.
 * CreateFromMBO fills a new record from a Work and a separately passed source string. Unlike the
 * COM builder it has no failure path: it never returns null and writes nothing to the log.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// 4.7.2.1.1 EWT Entire Work Title for Excerpts
    /// </summary>
    [BradetroEDIRecord("EWT")]
    public class EWT_EntireWorkTitleForExcerpts : TransactionRecordBase
    {
        public EWT_EntireWorkTitleForExcerpts() : base("EWT") { }
        public EWT_EntireWorkTitleForExcerpts(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : 
            base("EWT", line, lineNumber, parserResultItem, cache) { }        

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
        }

        /// <summary>
        /// Field starts run end to end. The title starts at 19 with width 60 and ends at 79, where
        /// IswcOfEntireWork begins. SubmitterWorkNumber, at 350 with width 14, is the last field
        /// and ends at 364.
        /// </summary>
        [StringPosition(19, 60)]
        [Mandatory]
        [JsonShort("ent")]
        public string EntireWorkTitle { get; set; }

        [StringPosition(79, 11)]
        [JsonShort("iew")]
        public string IswcOfEntireWork { get; set; }

        [StringPosition(90, 2)]
        [DataType(DataTypEnumeration.ListOrTableLookup, RejectionLevel.Record, "CIS Language Code")]
        [JsonShort("lng")]
        public string LanguageCode { get; set; }


        [StringPosition(92, 45)]
        [JsonShort("w1l")]
        public string Writer1LastName { get; set; }

        [StringPosition(137, 30)]
        [JsonShort("w1f")]
        public string Writer1FirstName { get; set; }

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

        /// <summary>
        /// excerptOf must not be null, since its properties are read without a check.
        /// </summary>
        public static EWT_EntireWorkTitleForExcerpts CreateFromMBO(Work excerptOf, string sourceOfOriginalWork, Log log)
        {
            EWT_EntireWorkTitleForExcerpts result = new EWT_EntireWorkTitleForExcerpts();
            result.EntireWorkTitle = excerptOf.NameDisplay;
            result.IswcOfEntireWork = excerptOf.Iswc;
            result.LanguageCode = excerptOf.TextLanguage;
            // Each writer slot is filled only if the work has that many authors. A work with no
            // authors therefore yields a record whose writer fields are all null, while title,
            // ISWC, language, work number and source are still set.
            if (excerptOf.AuthorWorkRightShares.Count > 0)
            {
                result.Writer1LastName = excerptOf.AuthorWorkRightShares[0].Author.LastName;
                result.Writer1FirstName = excerptOf.AuthorWorkRightShares[0].Author.FirstName;
                result.Writer1IpiBaseNr = excerptOf.AuthorWorkRightShares[0].Author.IpiBaseNumber;
                // As in COM, only the first IPI name number of an author is taken.
                if (excerptOf.AuthorWorkRightShares[0].Author.IpiNameNumbers.Count > 0)
                    result.Writer1IpiNameNr = excerptOf.AuthorWorkRightShares[0].Author.IpiNameNumbers[0];
            }
            // A third or later author is not copied.
            if (excerptOf.AuthorWorkRightShares.Count > 1)
            {
                result.Writer2LastName = excerptOf.AuthorWorkRightShares[1].Author.LastName;
                result.Writer2FirstName = excerptOf.AuthorWorkRightShares[1].Author.FirstName;
                result.Writer2IpiBaseNr = excerptOf.AuthorWorkRightShares[1].Author.IpiBaseNumber;
                if (excerptOf.AuthorWorkRightShares[1].Author.IpiNameNumbers.Count > 0)
                    result.Writer2IpiNameNr = excerptOf.AuthorWorkRightShares[1].Author.IpiNameNumbers[0];
            }
            // SubmitterWorkNumber comes from the work's WorkCatalogueNumber, and Source is
            // whatever the caller passes, including null.
            result.SubmitterWorkNumber = excerptOf.WorkCatalogueNumber;
            result.Source = sourceOfOriginalWork;
            return result;
        }

    }
}
