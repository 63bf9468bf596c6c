// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>An author's ownership share in a society registration.</summary>
    public class OwnershipShareAuthor : OwnershipShare
    {
        private OwnershipShareAuthor(Author author, EnumAuthorRole authorRole, WorkRegisteredWithSociety workRegisteredWithSociety)
            : base(workRegisteredWithSociety)
        {
            Author = author;
            AuthorRole = authorRole;
        }

        /// <summary>Creates the share and adds it to workRegisteredWithSociety.OwnershipShares.</summary>
        public static OwnershipShareAuthor Create(Author author, EnumAuthorRole authorRole, Work work, WorkRegisteredWithSociety workRegisteredWithSociety)
        {
            return new OwnershipShareAuthor(author, authorRole, workRegisteredWithSociety);
        }

        public Author Author { get; }
        public EnumAuthorRole AuthorRole { get; set; }
    }
}
