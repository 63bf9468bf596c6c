// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>Type of a work title (CWR Title Type).</summary>
    public enum EnumWorkTitleType
    {
        Unknown = 0,

        AlternativeTitle = 1,                         // AT
        AlternativeLanguageTitle = 2,                 // AL (import name)
        AlternateLanguage = AlternativeLanguageTitle, // AL (export name)
        ExtendedTitle = 3,                            // ET (import name)
        EmbaddedTitle = ExtendedTitle,                // ET (export name)
        TitleFromPublisherForEditionOrPrinting = 4,   // TE (import name)
        FormerTitle = TitleFromPublisherForEditionOrPrinting, // TE (export name)
        FormalTitle = 5,                              // FT (import name)
        FilmPublicTitle = FormalTitle,                // FT (export name)
        IncorrectTitle = 6,                           // IT (import name)
        InsteadTitle = IncorrectTitle,                // IT (export name)
        Other = 7,                                    // OT (import name)
        OriginalTitle = Other,                        // OT (export name)
        TrueTitle = 8,                                // TT (import name)
        ToRecordTitle = TrueTitle,                    // TT (export name)
        OriginalTitleForLanguageVersion = 9,          // OL (import name)
        Translation = OriginalTitleForLanguageVersion, // OL (export name)
        OriginalWorkTitleCopyright = 10,              // PT (import name)
        PaletteTitle = OriginalWorkTitleCopyright,    // PT (export name)
        RevisedTitle = 11,                            // RT (import name)
        RomanTitle = RevisedTitle,                    // RT (export name)
    }
}
