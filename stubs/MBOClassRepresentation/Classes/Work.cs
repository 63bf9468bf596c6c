// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;
using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>
    /// A musical work with its titles, society registrations, author shares and recordings.
    /// </summary>
    public class Work : ItemBase
    {
        private bool? _isWorkRecorded;

        public Work(string title)
            : base(title)
        {
            WorkTitles = new List<WorkTitle>();
            WorkRegisteredWithSocieties = new List<WorkRegisteredWithSociety>();
            Recordings = new List<Recording>();
            PerformingArtists = new List<Artist>();
            AuthorWorkRightShares = new List<AuthorWorkRightShare>();
            CompositeComponents = new List<WorkComponent>();
        }

        /// <summary>Submitter work number.</summary>
        public string InternalID { get; set; }
        /// <summary>Language code of the lyrics.</summary>
        public string TextLanguage { get; set; }
        public string Iswc { get; set; }
        /// <summary>Duration as "hh:mm:ss".</summary>
        public string Duration { get; set; }
        public string WorkCatalogueNumber { get; set; }
        public string OpusNumber { get; set; }
        public string DateOfPublicationOfPrintedEdition { get; set; }

        public EnumMusicalWorkDistributionCategory MusicalWorkDistributionCategory { get; set; }
        public EnumTextMusicRelationShip TextMusicRelationship { get; set; }
        public EnumWorkCompositeType CompositeType { get; set; }
        public EnumWorkExcerptType WorkExcerptType { get; set; }
        public EnumMusicArrangementType MusicArrangementType { get; set; }
        public EnumLyricAdaptationType LyricAdaptationType { get; set; }

        public bool? IsOriginalWork { get; set; }
        public bool? ExceptionalClauseGEMA { get; set; }

        /// <summary>
        /// Explicitly set value; when never set, a work with recordings counts as recorded and one
        /// without is unknown (null).
        /// </summary>
        public bool? IsWorkRecorded
        {
            get
            {
                if (_isWorkRecorded.HasValue)
                    return _isWorkRecorded;
                if (Recordings.Count > 0)
                    return true;
                return null;
            }
            set { _isWorkRecorded = value; }
        }

        /// <summary>Component count as stated in the source data.</summary>
        public int CompositeComponentCount { get; set; }

        /// <summary>The work this one is a version of.</summary>
        public Work OriginalWork { get; set; }

        public IList<WorkTitle> WorkTitles { get; }
        public IList<WorkRegisteredWithSociety> WorkRegisteredWithSocieties { get; }
        public IList<Recording> Recordings { get; }
        public IList<Artist> PerformingArtists { get; }
        /// <summary>Filled by <see cref="AuthorWorkRightShare.Create(Author, EnumAuthorRole, Work)"/>.</summary>
        public IList<AuthorWorkRightShare> AuthorWorkRightShares { get; }
        public IList<WorkComponent> CompositeComponents { get; }
    }
}
