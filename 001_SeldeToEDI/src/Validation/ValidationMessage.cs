using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Validation.ValidationMessageTypes;

namespace SeldeTo.EDI.Validation
{
    /// <summary>
    /// One broken rule: its type (context, level and number), the reason, the line and the fields
    /// it concerns. Created by ValidationResult.Add.
    /// </summary>
    public class ValidationMessage
    {
        internal ValidationMessage(ValidationMessageType validationMessageType, string reason, int line, ValidatedFields validatedFields)
        {
            ValidationMessageType = validationMessageType;
            Reason = reason;
            Line = line;
            ValidatedFields = validatedFields;
        }

        [JsonShort("typ")]
        public ValidationMessageType ValidationMessageType { get; }

        [JsonShort("rsn")]
        public string Reason { get; }

        [JsonShort("lnr")]
        public int Line { get; }

        [JsonShort("fld")]
        public ValidatedFields ValidatedFields { get; }

        [JsonShort("wtt")]
        public string WorkTitle { get; set; }

        [JsonShort("swn")]
        public string SubmitterWorkNumber { get; set; }
    }
}
