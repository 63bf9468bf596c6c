// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Excerpt Type. Note: Unknown is the UEX code, NotSet is the empty field.</summary>
    public enum EnumWorkExcerptType
    {
        NotSet = 0,

        MusicalMovement = 1,            // MOV (import name)
        Movement = MusicalMovement,     // MOV (export name)
        NonMusicalMovement = 2,         // UEX (import name)
        Unknown = NonMusicalMovement,   // UEX (export name)
    }
}
