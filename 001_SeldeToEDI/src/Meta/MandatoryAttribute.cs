namespace SeldeTo.EDI.Meta {
    using System;

    /// <summary>
    /// This class defines if a field is mandatory to be used in a message.
    /// </summary>
    public class MandatoryAttribute : Attribute {

        /// <summary>
        /// Default constructor.
        /// </summary>
        public MandatoryAttribute() {
        }//MandatoryAttribute()

    }//MandatoryAttribute

}//Namespace SeldeTo.EDI.Meta
