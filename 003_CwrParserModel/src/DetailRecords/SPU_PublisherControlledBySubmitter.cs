/*
 * Adds SPU-only checks on top of the shared publisher validation. It first runs the base checks,
 * then requires an interested party number and a publisher type, expects an empty unknown
 * indicator, and checks where a publisher of type AQ sits. The AQ check climbs the validation
 * manager's parent links from this record to its PublisherInformation and then to the
 * ControlledPublisherInformation. That block supplies both the chain's first SPU and the original
 * publisher's type.
 */
using SeldeTo;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Extensions;
using System;
using System.Linq;

namespace CwrParser.Model.DetailRecords
{
    [BradetroEDIRecord("SPU")]
    public class SPU_PublisherControlledBySubmitter
        : SPU_OPU_RecordBase
    {
        #region Constructors, Factories, Object Methods

        /// <summary>
        /// Constructor (Empty Record)
        /// </summary>
        public SPU_PublisherControlledBySubmitter()
            : base("SPU")
        {

        }


        /// <summary>
        /// Constructor (Parsing a BradetroEDIRecord)
        /// </summary>
        /// <param name="line"></param>
        /// <param name="lineNumber"></param>
        /// <param name="parserResultItem"></param>
        public SPU_PublisherControlledBySubmitter(string line, int lineNumber, SeldeTo.EDI.BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache)
            : base("SPU", line, lineNumber, parserResultItem, cache)
        { }
        #endregion


        #region Record Level Validation
        /// <summary>
        /// Record Level Validation
        /// </summary>
        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // Running the shared checks first places their findings ahead of the SPU-specific ones
            // in ValidationResult.
            base.FieldLevelValidation(validationManager);

            // The interested party number is optional in the shared layout but expected on an SPU.
            // The SPT check against this value relies on it being present.
            if (string.IsNullOrWhiteSpace(InterestedPartyNumber))
                ValidationResult.Add("SPU", ValidationLevel.Warning, 2, "Record Type is [SPU], but no Interested Party Number has been entered.", LineNumber, ValidatedFields.Create(this, nameof(InterestedPartyNumber)));


            if (string.IsNullOrWhiteSpace(PublisherType))
                ValidationResult.Add("SPU", ValidationLevel.Warning, 5, "Record Type is [SPU], but no Publisher Type has been entered.", LineNumber, ValidatedFields.Create(this, nameof(PublisherType)));


            // Any non-blank indicator gives warning 7, including "N", because an SPU names a
            // controlled publisher.
            if (!string.IsNullOrWhiteSpace(PublisherUnknownIndicator))
                ValidationResult.Add("SPU", ValidationLevel.Warning, 7, $"Record Type is [SPU], but Publisher Unknown Indicator is [{PublisherUnknownIndicator}].", LineNumber, ValidatedFields.Create(this, nameof(PublisherUnknownIndicator)));


            // The AQ rule has two parts. The record must be the chain's first SPU, and the chain's
            // original publisher must have type "E".
            if (PublisherType.Equals("AQ"))
            {
                // Walks two levels up, from the publisher block holding it (the parser starts a
                // chain with an AQ) to the controlled publisher block; an AQ outside a chain is
                // not its first record.
                PublisherInformation sp = validationManager.GetParent(this) as PublisherInformation;
                // If sp is null or its parent is not a ControlledPublisherInformation, cp is null
                // and the null-conditional checks below handle it.
                ControlledPublisherInformation cp = validationManager.GetParent(sp) as ControlledPublisherInformation;
                // A missing controlled block or an empty chain resolves to null, which this record
                // does not equal, so it is reported as not first. The else branch runs only after
                // this test passes, so cp is non-null there.
                if (!this.Equals(cp?.SubpublisherInformations.FirstOrDefault()?.SPU_PublisherControlledBySubmitter))
                    ValidationResult.Add("SPU", ValidationLevel.Warning, 32, "The [SPU] record with pulisher type [AQ] has to be the first [SPU] record in the (sub)publisher chain, but it's not.", LineNumber, ValidatedFields.Create(this, nameof(PublisherType)));
                else if (!cp.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter.PublisherType.Equals("E"))
                    ValidationResult.Add("SPU", ValidationLevel.Warning, 32, $"The [SPU] record with pulisher type [AQ] has to be in the publisher chain of an Original Publisher [E], but publisher type is [{cp.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter.PublisherType}].", LineNumber, ValidatedFields.Create(this, nameof(PublisherType), cp.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter, nameof(PublisherType)));
            }
        }
        #endregion
    }
}
