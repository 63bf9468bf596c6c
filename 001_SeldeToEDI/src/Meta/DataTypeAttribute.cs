namespace SeldeTo.EDI.Meta {
    using System;

    /// <summary>
    /// The DataTypeAttribute holds information about the data type of a field according to the BRADETRO specification.
    /// </summary>
    public class DataTypeAttribute : Attribute {
        //MARKER: Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="format">Provides the format type used in BRADETRO documentation.</param>
        /// <param name="rejectionLevel">Provides the rejection level used in the BRADETRO documentation.</param>
        /// <param name="lookupTableName">Provides the refernce to a lookup table.</param>
        public DataTypeAttribute(
            DataTypEnumeration format,
            RejectionLevel rejectionLevel = RejectionLevel.Field,
            string lookupTableName = ""
        ) {
            // Both optional arguments have defaults: field-level rejection and an empty lookup
            // table name, so a field without a lookup table gets an empty string rather than null.
            Format = format;
            RejectionLevel = rejectionLevel;
            LookupTableName = lookupTableName;
        }

        //MARKER: Properties
        /// <summary>
        /// The format of the field <see cref="DataTypEnumeration"/>.
        /// </summary>
        public DataTypEnumeration Format {
            get;
            private set;
        }//Format

        /// <summary>
        /// The rejection level <see cref="RejectionLevel"/>.
        /// </summary>
        public RejectionLevel RejectionLevel {
            get;
            private set;
        }//RejectionLevel

        /// <summary>
        /// Name of the table used for lookups
        /// </summary>
        public string LookupTableName {
            get;
            private set;
        }//LookupTableName

    }//DataTypeAttribute

}//Namespace SeldeTo.EDI.Meta
