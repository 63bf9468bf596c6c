/*
 * Lets each ValidationLevel value carry a short label through an attribute on its enum field. The
 * label is read back by reflection, with the value's name as the fallback.
 */
namespace SeldeTo.EDI.Validation {
    using System;
    using System.Reflection;

    /// <summary>
    /// Defines an enumeration value abbreviation that is used when logging errors.
    /// </summary>
    public class AbbreviationAttribute : System.Attribute {
        public AbbreviationAttribute(string abbreviation) {
            Abbreviation = abbreviation;
        }

        public string Abbreviation {
            get;
        }

    }//AbbreviationAttribute

    public static class ValidationLevelExtension {

        public static string Abbreviation( this ValidationLevel validationLevel ) {

            // The value's name finds its enum field. A value without [Abbreviation] yields its
            // plain ToString() name instead.
            if(!(typeof(ValidationLevel).GetField( validationLevel.ToString() ).GetCustomAttribute( typeof(AbbreviationAttribute) ) is AbbreviationAttribute attribute)) return validationLevel.ToString();
            return attribute.Abbreviation;
        }
    }
}
