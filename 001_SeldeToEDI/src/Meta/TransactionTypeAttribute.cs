namespace SeldeTo.EDI.Meta {
    using System;

    /// <summary>
    /// Attribute of a class stating its transaction type.
    /// </summary>
    public class TransactionTypeAttribute : Attribute {
        /// <summary>
        /// The transaction type.
        /// </summary>
        public string TransactionType {
            get;
            private set;
        }//TransactionType

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="transactionType">The transaction type.</param>
        public TransactionTypeAttribute( string transactionType ) {
            // BradetroEDITransactionTypeCache groups transaction classes by this value, and several
            // classes may share the same type.
            this.TransactionType = transactionType;
        }//TransactionTypeAttribute()

    }//TransactionTypeAttribute

}//Namespace SeldeTo.EDI.Meta
