// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;
using MBOClassRepresentation.ValueWrapper;

namespace MBOClassRepresentation.Classes
{
    /// <summary>
    /// Registration of a work with one society, holding the author and publisher ownership shares
    /// for it.
    /// </summary>
    public class WorkRegisteredWithSociety : ItemBase
    {
        public WorkRegisteredWithSociety(string name)
            : base(name)
        {
            OwnershipShares = new List<OwnershipShare>();
        }

        public CopyrightCollectingSociety CopyrightCollectingSociety { get; set; }
        /// <summary>Null when no date is known.</summary>
        public DateTimeValueWrapper RegistrationDate { get; set; }
        public string SocietyWorkNumber { get; set; }

        /// <summary>
        /// Author and publisher shares; filled by OwnershipShareAuthor.Create and
        /// OwnershipSharePublisher.Create.
        /// </summary>
        public IList<OwnershipShare> OwnershipShares { get; }
    }
}
