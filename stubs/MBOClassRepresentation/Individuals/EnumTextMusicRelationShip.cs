// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Text Music Relationship.</summary>
    public enum EnumTextMusicRelationShip
    {
        NotSet = 0,

        InstrumentalUntilied = 1,           // MUS (import name)
        MusicOnly = InstrumentalUntilied,   // MUS (export name)
        MusicWithText = 2,                  // MTX
        Text = 3,                           // TXT (import name)
        TextOnly = Text,                    // TXT (export name)
    }
}
