// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Lyric Adaptation.</summary>
    public enum EnumLyricAdaptationType
    {
        NotSet = 0,

        NewLyrics = 1,                                  // NEW (import name)
        New = NewLyrics,                                // NEW (export name)
        ModifiedLyrics = 2,                             // MOD (import name)
        Modified = ModifiedLyrics,                      // MOD (export name)
        WithoutText = 3,                                // NON (import name)
        NonMusical = WithoutText,                       // NON (export name)
        OriginalText = 4,                               // ORI (import name)
        Original = OriginalText,                        // ORI (export name)
        Repetition = 5,                                 // REP (import name)
        OriginalAbstract = Repetition,                  // REP (export name)
        AdmissionOrDelete = 6,                          // ADL (import name)
        AdaptationCreatedFromLyric = AdmissionOrDelete, // ADL (export name)
        Unspecified = 7,                                // UNS (import name)
        Unstructured = Unspecified,                     // UNS (export name)
        Translation = 8,                                // TRA (import name)
        Translated = Translation,                       // TRA (export name)
    }
}
