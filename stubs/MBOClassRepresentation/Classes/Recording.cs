// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation.Classes
{
    /// <summary>A recording of a work.</summary>
    public class Recording : ItemBase
    {
        public Recording(string name)
            : base(name)
        {
        }

        public Work Work { get; set; }
        /// <summary>First release date as CWR text (YYYYMMDD).</summary>
        public string ReleaseDate { get; set; }
        /// <summary>Duration as CWR text (hhmmss).</summary>
        public string Duration { get; set; }
    }
}
