// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using System.Collections.Generic;
using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>An author's right in a work, with the publishers that represent the author.</summary>
    public class AuthorWorkRightShare
    {
        private AuthorWorkRightShare(Author author, EnumAuthorRole authorRole)
        {
            Author = author;
            AuthorRole = authorRole;
            PublishersRepresentAuthor = new List<PublishingContractItem>();
        }

        /// <summary>Creates the share and adds it to work.AuthorWorkRightShares.</summary>
        public static AuthorWorkRightShare Create(Author author, EnumAuthorRole authorRole, Work work)
        {
            var share = new AuthorWorkRightShare(author, authorRole);
            if (work != null)
                work.AuthorWorkRightShares.Add(share);
            return share;
        }

        /// <summary>Same as the other overload with role NotDefined.</summary>
        public static AuthorWorkRightShare Create(Author author, Work work)
        {
            return Create(author, EnumAuthorRole.NotDefined, work);
        }

        public Author Author { get; }
        public EnumAuthorRole AuthorRole { get; set; }
        public bool? FirstRecordingRefusal { get; set; }
        public bool? WorkForHire { get; set; }
        public EnumUsaLicenceIndicator UsaLicenceIndicator { get; set; }

        /// <summary>Filled by PublishingContractItem.Create(Publisher, AuthorWorkRightShare, Work).</summary>
        public IList<PublishingContractItem> PublishersRepresentAuthor { get; }
    }
}
