// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation.Classes
{
    /// <summary>A collecting society such as GEMA.</summary>
    public class CopyrightCollectingSociety : ItemBase
    {
        public CopyrightCollectingSociety(string name)
            : base(name)
        {
            Display = name;
        }

        /// <summary>Short display name (e.g. "GEMA"); starts as the constructor name.</summary>
        public string Display { get; set; }
    }
}
