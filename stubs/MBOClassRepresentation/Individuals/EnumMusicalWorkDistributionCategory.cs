// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Musical Work Distribution Category.</summary>
    public enum EnumMusicalWorkDistributionCategory
    {
        NotSet = 0,                 // not set (export name)
        Undefined = NotSet,         // empty field (import name)

        JazzClassical = 1,          // JAZ (import name)
        Jazz = JazzClassical,       // JAZ (export name)
        Popular = 2,                // POP (import name)
        Pop = Popular,              // POP (export name)
        Serious = 3,                // SER
        Unclassified = 4,           // UNC
    }
}
