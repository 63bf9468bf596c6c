// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation
{
    /// <summary>
    /// Common base of the named catalogue items (works, publishers, authors, artists, societies ...).
    /// Equality is reference equality, so hash sets keep each object once.
    /// </summary>
    public abstract class ItemBase
    {
        protected ItemBase(string nameDisplay)
        {
            NameDisplay = nameDisplay;
        }

        /// <summary>The name shown for this item.</summary>
        public string NameDisplay { get; set; }
    }
}
