/*
 * Specialises the shared SPU/OPU publisher record for OPU lines and adds two checks after the base
 * class's field validation.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("OPU")]
    public class OPU_OtherPublisher : SPU_OPU_RecordBase
    {
        public OPU_OtherPublisher() : base("OPU") { }

        public OPU_OtherPublisher(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : base("OPU", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Runs the shared publisher checks before the two OPU-only rules below.
            base.FieldLevelValidation(validationManager);

            // When the Unknown Indicator is Y, the publisher name must be blank; a whitespace-only
            // name counts as blank.
            if (PublisherUnknownIndicator.Equals("Y"))
                if (!string.IsNullOrWhiteSpace(PublisherName))
                    ValidationResult.Add("OPU", ValidationLevel.Error, 8, $"Record Type is [OPU] and Publisher Unknown Indicator is [Y], but Publisher Name is set to [{PublisherName}].", LineNumber,
                        ValidatedFields.Create(this, nameof(PublisherName), this, nameof(PublisherUnknownIndicator)));

            // Only blank or L is allowed: "L" or "   " pass, while "N" raises error 27.
            if (!SpecialAgreementsIndicator.Equals("L") && !string.IsNullOrWhiteSpace(SpecialAgreementsIndicator))
                ValidationResult.Add("OPU", ValidationLevel.Error, 27, $"Record Type is [OPU], but Special Agreements Indicator is [{SpecialAgreementsIndicator}].", LineNumber,
                    ValidatedFields.Create(this, nameof(SpecialAgreementsIndicator)));
        }
    }
}
