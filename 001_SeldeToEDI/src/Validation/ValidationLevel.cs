using System.ComponentModel;

namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// The hierarchy in the CWR does not mirror the validation hierachy. In particular the REV (Revision) transaction is, while a transaction, validated in the Group environment, since it can be seen as on level higher than the other transactions.
    /// A deeper exploration of the hierarchy would result in separating every CWR transaction in its own group.
    /// </summary>
    public enum ValidationLevel
    {
        /// <summary>
        /// The underlying values are implicit, so inserting a member shifts the values of all
        /// members after it.
        /// </summary>
        [Description("File Level Validation")]
        [Abbreviation("FIL")]
        File,

        [Description("Transaction Level Validation")]
        [Abbreviation("TLV")]
        Transaction,

        [Description("Record Level Validation")]
        [Abbreviation("RLV")]
        Record,

        [Description("Field Level Validation")]
        [Abbreviation("FLV")]
        Field,

        // Severities and kinds of check that the CWR rules pass in the same place.
        [Description("No Severity")]
        [Abbreviation("NON")]
        None,

        [Description("Information")]
        [Abbreviation("INF")]
        Info,

        [Description("Warning")]
        [Abbreviation("WRN")]
        Warning,

        [Description("Error")]
        [Abbreviation("ERR")]
        Error,

        [Description("Structural Validation")]
        [Abbreviation("STR")]
        Structural,

        [Description("Exceptional Validation")]
        [Abbreviation("EXC")]
        Exceptional,

        [Description("Rejection")]
        [Abbreviation("REJ")]
        Rejection,

        [Description("Semantical Validation")]
        [Abbreviation("SEM")]
        Semantical,

        [Description("Hierarchy Validation")]
        [Abbreviation("HIE")]
        HIERARCHY,

        [Description("Completeness Validation")]
        [Abbreviation("CPL")]
        COMPLETELY
    }
}
