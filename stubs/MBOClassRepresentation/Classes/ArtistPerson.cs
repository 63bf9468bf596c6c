// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation.Classes
{
    /// <summary>The person behind an artist, with first and last name split.</summary>
    public class ArtistPerson : ItemBase
    {
        public ArtistPerson(string name)
            : base(name)
        {
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
