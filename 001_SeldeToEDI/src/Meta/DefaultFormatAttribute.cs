/*
 * Marks a positioned property with a DefaultFormatEnumeration value.
 * BradetroEDIRecordAttributeCache reads it per property and leaves the entry null when it is
 * absent.
 */
namespace SeldeTo.EDI.Meta {
    using System;

    public class DefaultFormatAttribute : Attribute {

        public DefaultFormatEnumeration DefaultFormat {
            get;
            private set;
        }//DefaultFormat

        public DefaultFormatAttribute(DefaultFormatEnumeration defaultFormat) {
            DefaultFormat = defaultFormat;
        }
    }//DefaultFormatAttribute

}//Namespace SeldeTo.EDI.Meta
