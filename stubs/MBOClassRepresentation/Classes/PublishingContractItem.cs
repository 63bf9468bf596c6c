// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>
    /// A publisher's contract on a work: either in a publisher chain (original publisher, with
    /// administrators/sub-publishers as children) or representing an author's share.
    /// </summary>
    public class PublishingContractItem
    {
        private PublishingContractItem(Publisher publisher, Work work)
        {
            Publisher = publisher;
            Work = work;
        }

        /// <summary>
        /// Contract in a publisher chain (parent: the original publisher's contract for
        /// administrators and sub-publishers). Not added to publisher.OwnsWorkRightShares (callers
        /// do that).
        /// </summary>
        public static PublishingContractItem Create(Publisher publisher, PublishingContractItem parent, Work work)
        {
            return new PublishingContractItem(publisher, work);
        }

        /// <summary>
        /// Publisher representing an author's share; registers itself in
        /// authorWorkRightShare.PublishersRepresentAuthor.
        /// </summary>
        public static PublishingContractItem Create(Publisher publisher, AuthorWorkRightShare authorWorkRightShare, Work work)
        {
            var item = new PublishingContractItem(publisher, work);
            if (authorWorkRightShare != null)
                authorWorkRightShare.PublishersRepresentAuthor.Add(item);
            return item;
        }

        public Publisher Publisher { get; }
        /// <summary>The work this contract is on (the MBO2CWR export finds a publisher's contract by it).</summary>
        public Work Work { get; }

        public EnumPublisherRole PublisherRole { get; set; }
        public EnumPublisherAgreementType PublisherAgreementType { get; set; }
        public string AgreementNumberByPublisher { get; set; }
        public string AgreementNumberBySociety { get; set; }
        public string InternationalStandardAgreementCode { get; set; }
        public bool? FirstRecordingRefusal { get; set; }
        public EnumUsaLicenceIndicator UsaLicenceIndicator { get; set; }
    }
}
