// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>Role of an author on a work (CWR Writer Designation Code).</summary>
    public enum EnumAuthorRole
    {
        NotDefined = 0,                         // initial value (import name)
        Unknown = NotDefined,                   // not set (export name)

        Adaptor = 1,                            // AD (import name)
        Adapter = Adaptor,                      // AD (export name)
        Arranger = 2,                           // AR
        Author = 3,                             // A  (import name)
        VersionAuthor = Author,                 // A  (export name)
        Composer = 4,                           // C
        CompositeAuthor = 5,                    // CA (import name)
        ComposerAndAuthor = CompositeAuthor,    // CA (export name)
        SubArranger = 6,                        // SR
        SubAuthor = 7,                          // SA
        Translator = 8,                         // TR
        PivotComposerAuthor = 9,                // PA (import name)
        PublisherACapella = PivotComposerAuthor, // PA (export name)
    }
}
