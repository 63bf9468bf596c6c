/*
 * Names information categories, each with display text in its Description attribute. notSet is
 * declared first, so it holds 0 and is the value an unassigned field of this enum type has.
 */
using System.ComponentModel;

namespace SeldeTo
{
    public enum BradetroInformationCategory_OBSOLETE
    {
        [Description("not set")]
        notSet,
        [Description("Society Code")]
        SocietyCode,
        [Description("Writer Designation")]
        WriterDesignation,
        [Description("Title Type")]
        TitleType,
        [Description("Transaction Type")]
        TransactionType,
        [Description("Agreement Role Code")]
        AgreementRoleCode,
        [Description("Agreement Type")]
        AgreementType,
        [Description("BLTVR")]
        BLTVR,
        [Description("CIS Language Code")]
        CISLanguageCode,
        [Description("Composite Type")]
        CompositeType,
        [Description("CWR Work Type")]
        CWRWorkType
    }
}
