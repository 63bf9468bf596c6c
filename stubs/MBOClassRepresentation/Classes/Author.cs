// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;

namespace MBOClassRepresentation.Classes
{
    /// <summary>A writer (composer, lyricist, arranger ...).</summary>
    public class Author : ItemBase
    {
        public Author(string name)
            : base(name)
        {
            IpiNameNumbers = new List<string>();
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>Interested party number used in CWR.</summary>
        public string InternalIdentifier { get; set; }
        public string TaxID { get; set; }
        public IList<string> IpiNameNumbers { get; }
        public string IpiBaseNumber { get; set; }
        public long? PersonalResidenceNumber { get; set; }
    }
}
