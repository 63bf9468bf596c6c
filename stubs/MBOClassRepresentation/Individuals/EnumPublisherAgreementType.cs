// Stand-in for the host program's business-object model (not published), written from its callers
// (003_CwrParserModel, 004_CwrParserPlugin).
// Import (CwrToMBO) and export (MBO2CWR / 003 factories) use different names for the same CWR code;
// such names share one value so a work read from CWR writes back the same code.

namespace MBOClassRepresentation.Individuals
{
    /// <summary>CWR Agreement Type of a publishing contract.</summary>
    public enum EnumPublisherAgreementType
    {
        Unknown = 0,

        MultipleCoPublishingAgreement = 1,                  // OS (import name)
        Agency = MultipleCoPublishingAgreement,             // OS (export name)
        SoleCoPublishingAgreement = 2,                      // PS (import name)
        SubPublishing = SoleCoPublishingAgreement,          // PS (export name)
        AssignmentOfCopyrightToPublisher = 3,               // PG (import name)
        PartialControl = AssignmentOfCopyrightToPublisher,  // PG (export name)
        SubPublishingAgreement = 4,                         // OG (import name)
        URR = SubPublishingAgreement,                       // OG (export name)
    }
}
