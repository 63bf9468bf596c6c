// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Composite Type. The default (0) means "not composite".</summary>
    public enum EnumWorkCompositeType
    {
        NotComposite = 0,                       // import name
        NotSet = NotComposite,                  // export name

        CompositeOthers = 1,                    // COS (import name)
        Score = CompositeOthers,                // COS (export name)
        CompositeMedley = 2,                    // MED (import name)
        Medley = CompositeMedley,               // MED (export name)
        CompositePotpourri = 3,                 // POT (import name)
        PotPourri = CompositePotpourri,         // POT (export name)
        CompositeUnspecified = 4,               // UCO (import name)
        Unstructured = CompositeUnspecified,    // UCO (export name)
    }
}
