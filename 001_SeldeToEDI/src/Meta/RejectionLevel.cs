using System.ComponentModel;

namespace SeldeTo.EDI.Meta
{
    /// <summary>
    /// Determines the granularity of the rejection. F.e. if an error level with error level record is set the entire message holding this record is dropped.
    /// </summary>
    public enum RejectionLevel
    {
        //Note that the numbering of the enum is important, since they are used to indexing the enum in
        //a list to give the enum a processing order.
        [Description("Entire File is rejected")]
        File = 0,

        /// <summary>
        /// Values are fixed explicitly because they act as list indexes; renumbering changes the
        /// processing order.
        /// </summary>
        [Description("Entire Group is rejected")]
        Group = 1,

        [Description("Entire Transaction is rejected")]
        Transaction = 2,

        [Description("Entire Record is rejected")]
        Record = 3,

        [Description("Field is rejected and a default value is specified for the field")]
        Field = 4,

        /// <summary>
        /// Kept last so that known levels keep indexes 0 to 4.
        /// </summary>
        [Description("The provided Rejection Level Code is unknown")]
        Unknown = 5,
    }
}
