// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).

namespace MBOClassRepresentation.Classes
{
    /// <summary>Use of another work as a component of a composite work.</summary>
    public class WorkComponent
    {
        public WorkComponent()
        {
        }

        public WorkComponent(Work usedWork)
        {
            UsedWork = usedWork;
        }

        public Work UsedWork { get; set; }
        public string InternalID { get; set; }
        /// <summary>Duration of the used part (CWR hhmmss text).</summary>
        public string DurationOfUsage { get; set; }
    }
}
