// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;

namespace MBOClassRepresentation.Classes
{
    /// <summary>
    /// Common part of author and publisher ownership shares within one society registration.
    /// Shares are percentages (e.g. 33.33).
    /// </summary>
    public abstract class OwnershipShare
    {
        protected OwnershipShare(WorkRegisteredWithSociety workRegisteredWithSociety)
        {
            CollectionShares = new List<CollectionShare>();
            if (workRegisteredWithSociety != null)
                workRegisteredWithSociety.OwnershipShares.Add(this);
        }

        public CopyrightCollectingSociety PerformanceShareSociety { get; set; }
        public CopyrightCollectingSociety MechanicalShareSociety { get; set; }
        public CopyrightCollectingSociety SynchronisationShareSociety { get; set; }

        public double? OwnershipSharePerformance { get; set; }
        public double? OwnershipShareMechanical { get; set; }
        public double? OwnershipShareSynchronisation { get; set; }

        public bool? ReversionaryRights { get; set; }

        /// <summary>Territory collection shares; filled by CollectionShare.Create.</summary>
        public IList<CollectionShare> CollectionShares { get; }
    }
}
