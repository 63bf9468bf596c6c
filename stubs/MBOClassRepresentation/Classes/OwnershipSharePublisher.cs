// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>A publisher's ownership share in a society registration.</summary>
    public class OwnershipSharePublisher : OwnershipShare
    {
        private OwnershipSharePublisher(Publisher publisher, EnumPublisherRole publisherRole, WorkRegisteredWithSociety workRegisteredWithSociety)
            : base(workRegisteredWithSociety)
        {
            Publisher = publisher;
            PublisherRole = publisherRole;
        }

        /// <summary>Creates the share and adds it to workRegisteredWithSociety.OwnershipShares.</summary>
        public static OwnershipSharePublisher Create(Publisher publisher, EnumPublisherRole publisherRole, Work work, WorkRegisteredWithSociety workRegisteredWithSociety)
        {
            return new OwnershipSharePublisher(publisher, publisherRole, workRegisteredWithSociety);
        }

        public Publisher Publisher { get; }
        public EnumPublisherRole PublisherRole { get; set; }
        public bool? LeadingPublisher { get; set; }
    }
}
