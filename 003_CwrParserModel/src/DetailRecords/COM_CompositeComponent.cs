/*
 * Models the COM record of a composite work and builds it from a WorkComponent. Parsing fills the
 * fixed-width fields through the base constructor. FieldLevelValidation walks up two levels with
 * validationManager.GetParent to reach the work transaction, reads its header's CompositeType and
 * checks the second writer's names. CreateFromMBO goes the other way: it copies title, ISWC,
 * internal ID, duration and the first two authors of the used work into a new record, or logs an
 * error and returns null when that work or its authors are missing.
 */
using SeldeTo.EDI;
using SeldeTo.EDI.JSON;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using CwrParser.Model.TransactionHeaderRecords;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Hierarchy;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using System;

namespace CwrParser.Model.DetailRecords
{
    /// <summary>
    /// 4.7.2.1.1 COM Composite Component
    /// </summary>
    [BradetroEDIRecord("COM")]
    public class COM_CompositeComponent : TransactionRecordBase
    {
        public COM_CompositeComponent() : base("COM") { }
        public COM_CompositeComponent(string line, int lineNumber, BradetroEDIParserResult parserResultItem, BradetroEDIRecordAttributeCache cache) : 
            base("COM", line, lineNumber, parserResultItem, cache) { }

        public override void FieldLevelValidation(ValidationManagerBase validationManager)
        {
            // The hierarchy is COM, then InformationForComponents, then Transaction_Work. A COM
            // left outside that block has no work header to look at.
            InformationForComponents parent = validationManager.GetParent(this) as InformationForComponents;
            Transaction_Work transactionParent = validationManager.GetParent(parent) as Transaction_Work;

            // When the COM has no Transaction_Work grandparent, the header check is skipped rather
            // than failing. Otherwise a blank CompositeType in the header gives warning 1, which
            // points at the header field, not at this record.
            if (transactionParent != null && string.IsNullOrWhiteSpace(transactionParent.TransactionHeader.CompositeType))
                ValidationResult.Add("COM", ValidationLevel.Warning, 1, "No Composite Type entered in the Transaction Header.",
                    LineNumber, ValidatedFields.Create(transactionParent.TransactionHeader, nameof(NwrRevIswExcRecord.CompositeType)));

            // Info 7 flags a second writer given only by first name, and its message tells the
            // user that name will be ignored.
            if (!string.IsNullOrWhiteSpace(Writer2FirstName))
                if (string.IsNullOrWhiteSpace(Writer2LastName))
                    ValidationResult.Add("COM", ValidationLevel.Info, 7, "Writer 2 First Name is [" + Writer2FirstName + "], but no Writer 2 Last Name is entered. Writer 2 First Name will be ignored.",
                        base.LineNumber, ValidatedFields.Create(this, nameof(Writer2FirstName), this, nameof(Writer2LastName)));
        }

        [StringPosition(19, 60)]
        [Mandatory]
        [JsonShort("ttl")]
        public string Title { get; set; }

        [StringPosition(79, 11)]
        [JsonShort("isw")]
        public string IswcOfComponent { get; set; }

        [StringPosition(90, 14)]
        [JsonShort("swn")]
        public string SubmitterWorkNumber { get; set; }

        [StringPosition(104, 6)]
        [JsonShort("dur")]
        public string Duration { get; set; }


        [StringPosition(110, 45)]
        [Mandatory]
        [JsonShort("w1l")]
        public string Writer1LastName { get; set; }

        [StringPosition(155, 30)]
        [JsonShort("w1f")]
        public string Writer1FirstName { get; set; }

        [StringPosition(185, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("w1i")]
        public string Writer1IpiNameNr { get; set; }


        [StringPosition(196, 45)]
        [JsonShort("w2l")]
        public string Writer2LastName { get; set; }

        [StringPosition(241, 30)]
        [JsonShort("w2f")]
        public string Writer2FirstName { get; set; }

        [StringPosition(271, 11)]
        [DefaultFormat(DefaultFormatEnumeration.IpiNameNr)]
        [JsonShort("w2i")]
        public string Writer2IpiNameNr { get; set; }


        [StringPosition(282, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("w1b")]
        public string Writer1IpiBaseNr { get; set; }

        [StringPosition(295, 13)]
        [DefaultFormat(DefaultFormatEnumeration.IpiBaseNr)]
        [JsonShort("w2b")]
        public string Writer2IpiBaseNr { get; set; }

        /// <summary>
        /// On either failure it returns null, never a partial record, so callers must check the
        /// result. Each failure also writes an Error entry with DataNotSet to the log.
        /// </summary>
        public static COM_CompositeComponent CreateFromMBO(WorkComponent component, Log log)
        {
            COM_CompositeComponent result = new COM_CompositeComponent();
            // Every later line reads UsedWork, so this null check has to come first.
            if (component.UsedWork == null)
            {
                log.Add("The work used for the CompositeComponent is not set. Unable to create CWR", EnumLogLevel.Error, LogMsgType.DataNotSet);                
                return null;
            }
            result.Title = component.UsedWork.NameDisplay;
            result.IswcOfComponent = component.UsedWork.Iswc;
            result.SubmitterWorkNumber = component.InternalID;
            result.Duration = component.DurationOfUsage;
            // Index 0 below would throw on an empty list, so a work with no authors stops here.
            if (component.UsedWork.AuthorWorkRightShares.Count == 0)
            {
                log.Add("No author set for the used component ["+ result.Title + "]. Unable to create CWR", EnumLogLevel.Error, LogMsgType.DataNotSet);
                return null;
            }            
            result.Writer1LastName = component.UsedWork.AuthorWorkRightShares[0].Author.LastName;
            result.Writer1FirstName = component.UsedWork.AuthorWorkRightShares[0].Author.FirstName;
            result.Writer1IpiBaseNr = component.UsedWork.AuthorWorkRightShares[0].Author.IpiBaseNumber;
            // Only the first IPI name number is copied, and an author with none leaves
            // Writer1IpiNameNr null.
            if (component.UsedWork.AuthorWorkRightShares[0].Author.IpiNameNumbers.Count > 0)
                result.Writer1IpiNameNr = component.UsedWork.AuthorWorkRightShares[0].Author.IpiNameNumbers[0];
            // Authors beyond the second are dropped. A work with three authors fills Writer1 from
            // index 0 and Writer2 from index 1, and index 2 is never read. With one author the
            // Writer2 fields stay null.
            if (component.UsedWork.AuthorWorkRightShares.Count > 1)
            {
                result.Writer2LastName = component.UsedWork.AuthorWorkRightShares[1].Author.LastName;
                result.Writer2FirstName = component.UsedWork.AuthorWorkRightShares[1].Author.FirstName;
                result.Writer2IpiBaseNr = component.UsedWork.AuthorWorkRightShares[1].Author.IpiBaseNumber;
                if (component.UsedWork.AuthorWorkRightShares[1].Author.IpiNameNumbers.Count > 0)
                    result.Writer2IpiNameNr = component.UsedWork.AuthorWorkRightShares[1].Author.IpiNameNumbers[0];
            }
            return result;
        }

    }
}
