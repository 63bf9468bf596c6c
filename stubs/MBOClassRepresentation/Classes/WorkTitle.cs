// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

using MBOClassRepresentation.Individuals;

namespace MBOClassRepresentation.Classes
{
    /// <summary>One title of a work (the title text is NameDisplay).</summary>
    public class WorkTitle : ItemBase
    {
        public WorkTitle(string title)
            : base(title)
        {
        }

        public EnumWorkTitleType WorkTitleType { get; set; }

        /// <summary>Language code of the title.</summary>
        public string LanguageTag { get; set; }
    }
}
