// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;

namespace MBOClassRepresentation.Classes
{
    /// <summary>A performing artist (person or group).</summary>
    public class Artist : ItemBase
    {
        public Artist(string name)
            : base(name)
        {
            IpiNameNumbers = new List<string>();
            OtherClassesOfSameEntity = new List<ItemBase>();
        }

        public IList<string> IpiNameNumbers { get; }
        public string IpiBaseNumber { get; set; }

        /// <summary>Other views of the same entity, e.g. an <see cref="ArtistPerson"/> with the split name.</summary>
        public IList<ItemBase> OtherClassesOfSameEntity { get; }
    }
}
