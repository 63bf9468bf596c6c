/*
 * Declares a marker attribute with no properties, so code can only test for its presence.
 */
namespace SeldeTo.EDI.Meta {

    using System;

    public class SkipOnRecursionAttribute : System.Attribute {

        public SkipOnRecursionAttribute() {
        }//SkipOnRecursionAttribute()

    }//SkipOnRecursionAttribute

}//Namespace SeldeTo.EDI.Meta
