// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR USA License Indicator.</summary>
    public enum EnumUsaLicenceIndicator
    {
        Unknown = 0,
        ASCAP = 1,
        BMI = 2,
        SESAC = 3,
    }
}
