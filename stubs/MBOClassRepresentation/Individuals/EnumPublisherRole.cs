// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>Role of a publisher on a work (CWR Publisher Type).</summary>
    public enum EnumPublisherRole
    {
        Unknown = 0,

        AdministratorsControllerCollecting = 1,                     // AQ (import name)
        Administrator = AdministratorsControllerCollecting,         // AQ (export name)
        AdministratorsControlledByAdministrator = 2,                // AM (import name)
        AuthorControlledPublisher = AdministratorsControlledByAdministrator, // AM (export name)
        AdministratorsWithSubpublishingAgreement = 3,               // PA (import name)
        PublisherACapella = AdministratorsWithSubpublishingAgreement, // PA (export name)
        Publishers = 4,                                             // E  (import name)
        Original = Publishers,                                      // E  (export name)
        SubpublisherHoldingReturnRights = 5,                        // ES (import name)
        SubAdministrator = SubpublisherHoldingReturnRights,         // ES (export name)
        Subpublisher = 6,                                           // SE (import name)
        SubPublisher = Subpublisher,                                // SE (export name)
    }
}
