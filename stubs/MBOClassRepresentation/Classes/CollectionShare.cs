// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;

namespace MBOClassRepresentation.Classes
{
    /// <summary>
    /// Collection shares of an ownership share for a set of territories (TIS numeric codes).
    /// </summary>
    public class CollectionShare
    {
        private CollectionShare(OwnershipShare owner)
        {
            IncludingTerritory = new List<int>();
            ExcludingTerritory = new List<int>();
            if (owner != null)
                owner.CollectionShares.Add(this);
        }

        /// <summary>Creates a collection share and adds it to owner.CollectionShares.</summary>
        public static CollectionShare Create(OwnershipSharePublisher owner)
        {
            return new CollectionShare(owner);
        }

        /// <summary>Creates a collection share and adds it to owner.CollectionShares.</summary>
        public static CollectionShare Create(OwnershipShareAuthor owner)
        {
            return new CollectionShare(owner);
        }

        public double? CollectionSharePerformance { get; set; }
        public double? CollectionShareMechanical { get; set; }
        public double? CollectionShareSynchronisation { get; set; }
        public bool? SharesChange { get; set; }

        public IList<int> IncludingTerritory { get; }
        public IList<int> ExcludingTerritory { get; }
    }
}
