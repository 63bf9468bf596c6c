// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation.Classes
{
    /// <summary>A release (album, single ...) carrying recordings. Callers only pass it around.</summary>
    public class Release : ItemBase
    {
        public Release(string name)
            : base(name)
        {
        }
    }
}
