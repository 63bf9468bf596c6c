/*
 * Specialises the shared SWR/OWR writer record for OWR lines and adds one rule after the base
 * class's field validation.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("OWR")]
    public class OWR_OtherWriter : SWR_OWR_RecordBase
    {
        public OWR_OtherWriter() : base("OWR") { }

        public OWR_OtherWriter(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("OWR", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            base.FieldLevelValidation(validationManager);

            // An unknown writer must have a blank last name: indicator Y with last name "X" raises
            // error 6, while a whitespace-only name passes.
            if (WriterUnknownIndicator.Equals("Y"))
                if (!string.IsNullOrWhiteSpace(WriterLastName))
                    ValidationResult.Add("OWR", ValidationLevel.Error, 6, $"The record type is [OWR], the Writer Unknown Indicator is set to [Y] but the Writer Last Name is set to [{WriterLastName}].", LineNumber,
                        ValidatedFields.Create(this, nameof(WriterLastName), this, nameof(WriterUnknownIndicator)));
        }
    }
}
