/*
 * Holds a performing artist's name and IPI numbers for a PER line and builds one from an Artist
 * object. The record adds no field-level checks of its own.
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
    [BradetroEDIRecord("PER")]
    public class PER_PerformingArtist : TransactionRecordBase
    {
        public PER_PerformingArtist() : base("PER") { }

        public PER_PerformingArtist(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("PER", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager) { }

        [StringPosition(19, 45)]
        [Mandatory]
        [JsonShort("pal")]
        public string PerformingArtistLastName { get; set; }

        [StringPosition(64, 30)]
        [JsonShort("paf")]
        public string PerformingArtistFirstName { get; set; }

        [StringPosition(94, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("pai")]
        public string PerformingArtistIpiNameNumber { get; set; }

        [StringPosition(105, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("pab")]
        public string PerformingArtistIpiBaseNumber { get; set; }

        public static PER_PerformingArtist CreateFromWelrano(Artist artist, Log log)
        {
            var me = new PER_PerformingArtist();


            // Records whether a split first and last name was found; if none was, the display name
            // is used as the last name.
            bool gotSplitName = false;

            // Matches the exact type ArtistPerson, not its subclasses; the loop has no break, so
            // the last matching entry's names win.
            foreach (var oc in artist.OtherClassesOfSameEntity)
                if (oc.GetType() == typeof(ArtistPerson))
                {
                    var p = oc as ArtistPerson;
                    me.PerformingArtistLastName = p.LastName;
                    me.PerformingArtistFirstName = p.FirstName;
                    gotSplitName = true;
                }


            // The fallback puts the whole display name in the mandatory last-name field and leaves
            // the first name unset.
            if (!gotSplitName)
                me.PerformingArtistLastName = artist.NameDisplay;


            me.PerformingArtistIpiBaseNumber = artist.IpiBaseNumber;

            // Only the first IPI name number fits the single field, and any further numbers are
            // dropped.
            if (artist.IpiNameNumbers.Count > 0)
                me.PerformingArtistIpiNameNumber = artist.IpiNameNumbers[0];

            return me;
        }
    }
}
