// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Music Arrangement.</summary>
    public enum EnumMusicArrangementType
    {
        NotSet = 0,

        NewArrangement = 1,                 // NEW (import name)
        New = NewArrangement,               // NEW (export name)
        Arrangement = 2,                    // ARR
        AdmissionOrDelete = 3,              // ADM (import name)
        Adaption = AdmissionOrDelete,       // ADM (export name)
        Unspecified = 4,                    // UNS (import name)
        Unstructured = Unspecified,         // UNS (export name)
        OriginalCompostion = 5,             // ORI (import name)
        Original = OriginalCompostion,      // ORI (export name)
    }
}
