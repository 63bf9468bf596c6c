// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;

namespace MBOClassRepresentation.Classes
{
    /// <summary>A publisher (music publishing company).</summary>
    public class Publisher : ItemBase
    {
        public Publisher(string name)
            : base(name)
        {
            Names = new List<string>();
            if (name != null)
                Names.Add(name);
            IpiNameNumbers = new List<string>();
            OwnsWorkRightShares = new List<PublishingContractItem>();
        }

        /// <summary>All names this publisher is known by; starts with the constructor name.</summary>
        public IList<string> Names { get; }
        /// <summary>Interested party number used in CWR.</summary>
        public string InternalID { get; set; }
        public string TaxID { get; set; }
        public IList<string> IpiNameNumbers { get; }
        public string IpiBaseNumber { get; set; }

        /// <summary>Contract items held by this publisher (added by the caller, not by Create).</summary>
        public IList<PublishingContractItem> OwnsWorkRightShares { get; }
    }
}
