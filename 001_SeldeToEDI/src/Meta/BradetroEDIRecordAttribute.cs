namespace SeldeTo.EDI.Meta {
    using System;
    using System.Collections.Concurrent;

    /// <summary>
    /// Attribute of a class stating its record prefix.
    /// </summary>
    public class BradetroEDIRecordAttribute : Attribute {
        /// <summary>
        /// The record prefix.
        /// </summary>
        public string RecordPrefix {
            get;
            private set;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="recordPrefix">The record prefix.</param>
        public BradetroEDIRecordAttribute( string recordPrefix ) {
            // BradetroEDIRecordClassAttributeCache groups record classes by this prefix, and several
            // classes may share the same prefix.
            this.RecordPrefix = recordPrefix;
        }//BradetroEDIRecordAttribute()

    }//BradetroEDIRecordAttribute

}//Namespace SeldeTo.EDI.Meta
