/*
 * Parses sample files with a `CwrValidationManager` and checks the validation messages that
 * result. The theory maps each sample to a rule id and asserts a message names the expected record
 * type and property. Other tests cover a clean file, duplicate work numbers, and stray records
 * that fall outside their block. They also cover blank optional fields, filename rules,
 * acknowledgements, and a file whose parse error prevents rule checks. The last test follows the
 * validation manager's parent links from a record up to the transmission.
 */
using System.IO;
using System.Linq;
using DevFsFunctions.Logging;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Validation;
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// Validation through Parse with a CwrValidationManager: a valid file stays clean, each broken
    /// rule is reported on its record and field.
    /// </summary>
    public class ValidationTests
    {
        [Fact]
        public void ValidNwrFileGivesNoMessages()
        {
            // A valid single-work file gives one transaction, no messages and no logged error.
            var result = TestData.ParseValidated("CW240015SAM_GEM.V21");

            Assert.Equal(1, result.TransactionCount);
            Assert.Empty(result.AllValidationMessages);
            Assert.Equal(0, result.Log.CountByType(EnumLogLevel.Error));
        }

        [Fact]
        public void RuleFirstNamedByItsIdTakesItsOwnLevelWhenBroken()
        {
            // A filter preset asks for its rule ids before any file broke them; only this test
            // validates the file that breaks NWR/REV/ISW/EXC-13.
            var named = ValidationMessageTypeProvider.Instance.GetById("NWR/REV/ISW/EXC-13");

            var result = TestData.ParseValidated("CW240011SAM_GEM.V21");

            // `First` throws if the rule never fired, so this line also asserts that the file
            // breaks it.
            var type = result.AllValidationMessages.Select(m => m.ValidationMessageType).First(t => t.Id == named.Id);
            // The provider must give back the very instance that was requested before validation.
            // That instance must carry the rule's own error and record-rejection levels.
            Assert.Same(named, type);
            Assert.Equal(ValidationLevel.Error, type.ValidationLevel);
            Assert.Equal(RejectionLevel.Record, type.RejectionLevel);
        }

        /// <summary>
        /// Several rows share a file, since one sample can break more than one rule; each row
        /// checks one rule id.
        /// </summary>
        [Theory]
        [InlineData("CW240020SAM_GEM.V21", "HDR-3", "HDR", "SenderID")]
        [InlineData("CW240031GEM_SAM.V21", "HDR-4", "HDR", "SenderID")]
        [InlineData("CW240021SAM_GEM.V21", "GRH-2", "GRH", "TransactionTypeVersionNumber")]
        [InlineData("CW240021SAM_GEM.V21", "GRT-2", "GRT", "TransactionCount")]
        [InlineData("CW240021SAM_GEM.V21", "GRT-3", "GRT", "RecordCount")]
        [InlineData("CW240021SAM_GEM.V21", "TRL-3", "TRL", "RecordCount")]
        [InlineData("CW240022SAM_GEM.V21", "NWR/REV/ISW/EXC-4", "SPU", "PrOwnershipShare")]
        [InlineData("CW240022SAM_GEM.V21", "NWR/REV/ISW/EXC-9", "SWR", "PrOwnershipShare")]
        [InlineData("CW240023SAM_GEM.V21", "SPT-13", "SPT", "SequenceNumber")]
        [InlineData("CW240023SAM_GEM.V21", "SPU-5", "SPU", "PublisherType")]
        [InlineData("CW240032SAM_GEM.V21", "SPU-32", "SPU", "PublisherType")]
        [InlineData("CW240024SAM_GEM.V21", "SWR-1", "SWR", "InterestedPartyNumber")]
        [InlineData("CW240024SAM_GEM.V21", "SWT-3", "SWT", "PrCollectionShare")]
        [InlineData("CW240024SAM_GEM.V21", "PWR-1", "PWR", "PublisherIpNumber")]
        [InlineData("CW240025SAM_GEM.V21", "OPU-27", "OPU", "SpecialAgreementsIndicator")]
        [InlineData("CW240025SAM_GEM.V21", "OWR-6", "OWR", "WriterUnknownIndicator")]
        [InlineData("CW240025SAM_GEM.V21", "ALT-1", "ALT", "TitleType")]
        [InlineData("CW240026SAM_GEM.V21", "Field-1", "NWR", "WorkTitle")]
        [InlineData("CW240026SAM_GEM.V21", "Field-2", "HDR", "CreationDate")]
        [InlineData("CW240026SAM_GEM.V21", "Field-3", "NWR", "LanguageCode")]
        [InlineData("CW240027SAM_GEM.V21", "AGR-5", "IPA", "PerformingRightsShare")]
        [InlineData("CW240027SAM_GEM.V21", "AGR-7", "AGR", "RetentionEndDate")]
        [InlineData("CW240027SAM_GEM.V21", "IPA-3", "IPA", "PerformingRightsShare")]
        [InlineData("CW240028GEM_SAM.V21", "ACK-9", "ACK", "CreationTitle")]
        public void BrokenRuleIsReportedOnItsRecordAndField(string file, string ruleId, string recordType, string field)
        {
            var result = TestData.ParseValidated(file);

            // At least one message of the rule must exist before the field check below.
            var messages = result.AllValidationMessages.Where(m => m.ValidationMessageType.Id == ruleId).ToList();
            Assert.NotEmpty(messages);
            // A message passes if any of its validated fields points at a record of the expected
            // type and at the named property. `TargetProperty` may be null, and the `?.` operator
            // handles that.
            Assert.Contains(messages, m => m.ValidatedFields.Items.Any(f => f.TargetRecord.RecordType == recordType && f.TargetProperty?.Name == field));
        }

        [Fact]
        public void EveryWorkSharingASubmitterWorkNumberIsWarned()
        {
            var result = TestData.ParseValidated("CW240022SAM_GEM.V21");

            // Both work records sharing the submitter work number are warned.
            var messages = result.AllValidationMessages.Where(m => m.ValidationMessageType.Id == "NWR/REV/ISW/EXC-3").ToList();
            Assert.Equal(2, messages.Select(m => m.ValidatedFields.Items.Single().TargetRecord).Distinct().Count());
            // Each names the line of the other work record.
            Assert.Equal(new[] { "in line(s) [27].", "in line(s) [3]." }, messages.OrderBy(m => m.Line).Select(m => m.Reason.Substring(m.Reason.IndexOf("in line(s)"))));
        }

        [Theory]
        [InlineData("CW240032SAM_GEM.V21", 3)]
        [InlineData("CW240013GEM_SAM.V21", 13)]
        public void RecordsLeftOutsideTheirBlockAreValidatedWithoutFailing(string file, int strayIndex)
        {
            var rows = File.ReadAllLines(TestData.Path(file)).ToList();
            // An agreement party's NPA after the work header, or between an ACK and its AGR,
            // leaves itself and every later record of the transaction outside their blocks.
            var npa = File.ReadAllLines(TestData.Path("CW240012SAM_GEM.V21"))[5];
            // The new line keeps the NPA prefix and content but takes characters 3 to 18 from the
            // row it is inserted before. This gives it that row's transaction and record numbers,
            // so only its position is out of place.
            rows.Insert(strayIndex, npa.Substring(0, 3) + rows[strayIndex].Substring(3, 16) + npa.Substring(19));
            var manager = TestData.CreateManager(out var validationManager);

            var result = manager.Parse(rows, file, false, validationManager);

            // Validating the stray records must not log an error.
            Assert.Equal(0, result.Log.CountByType(EnumLogLevel.Error));
            // The acquirer SPU of the work is no chain's first record.
            Assert.Equal(file == "CW240032SAM_GEM.V21", result.AllValidationMessages.Any(m => m.ValidationMessageType.Id == "SPU-32" && m.Line == 12));
        }

        [Fact]
        public void BlankOrWellFormedOptionalFieldsAreNotReportedAsInvalid()
        {
            // One manager and validation manager serve both parses below.
            var manager = TestData.CreateManager(out var validationManager);
            var work = File.ReadAllLines(TestData.Path("CW240015SAM_GEM.V21"));
            // A work that is no composite leaves composite type and count blank.
            work[2] = work[2].Substring(0, 139) + "   " + work[2].Substring(142, 55) + "   " + work[2].Substring(200);
            // In `work[2]`, characters 139–141 and 197–199 are overwritten with spaces. In
            // `agreement[2]`, the 18 characters from position 74 become two indicator-and-date
            // pairs.
            var agreement = File.ReadAllLines(TestData.Path("CW240012SAM_GEM.V21"));
            // Prior royalties from 2022-12-01 and post-term collection until 2030-01-01.
            agreement[2] = agreement[2].Substring(0, 74) + "D20221201D20300101" + agreement[2].Substring(92);

            var workMessages = manager.Parse(work, "CW240015SAM_GEM.V21", false, validationManager).AllValidationMessages;
            var agreementMessages = manager.Parse(agreement, "CW240012SAM_GEM.V21", false, validationManager).AllValidationMessages;

            // A blank composite type and count must not raise `NWR/REV/ISW/EXC-20`, and
            // well-formed agreement dates must raise no `AGR-` rule.
            Assert.DoesNotContain(workMessages, m => m.ValidationMessageType.Id == "NWR/REV/ISW/EXC-20");
            Assert.DoesNotContain(agreementMessages, m => m.ValidationMessageType.Id.StartsWith("AGR-"));
        }

        [Fact]
        public void WronglyNamedFileGivesFilenameMessagesAmongAllMessages()
        {
            var rows = File.ReadAllLines(TestData.Path("CW240015SAM_GEM.V21"));
            var manager = TestData.CreateManager(out var validationManager);

            var wrongName = manager.Parse(rows, "SAMPLE.V22", false, validationManager);
            var ids = wrongName.AllValidationMessages.Select(m => m.ValidationMessageType.Id).ToList();
            // The name breaks all five filename rules; the ids are sorted, so the order in which
            // they are reported does not matter.
            Assert.Equal(new[] { "Filename-1", "Filename-2", "Filename-3", "Filename-4", "Filename-5" }, ids.Where(i => i.StartsWith("Filename")).OrderBy(i => i));
            // Every file-level message must also appear in `AllValidationMessages`.
            Assert.All(wrongName.ValidationResult.Items, m => Assert.Contains(m, wrongName.AllValidationMessages));

            var noExtension = manager.Parse(rows, "CW240015SAM_GEM", false, validationManager);
            // Without an extension the version is an empty string, which is itself reported as
            // `Filename-1`.
            Assert.Equal("", noExtension.Version);
            Assert.Contains(noExtension.AllValidationMessages, m => m.ValidationMessageType.Id == "Filename-1");
        }

        [Fact]
        public void AcknowledgementsWithTheirWorksAndAgreementsAreValidated()
        {
            var result = TestData.ParseValidated("CW240013GEM_SAM.V21");

            Assert.Equal(0, result.Log.CountByType(EnumLogLevel.Error));
            // The acknowledgement sample raises exactly one message, `ACK-1`, across its works and
            // agreements.
            Assert.Equal(new[] { "ACK-1" }, result.AllValidationMessages.Select(m => m.ValidationMessageType.Id));
        }

        [Fact]
        public void FileWithParseErrorIsNotValidated()
        {
            var result = TestData.ParseValidated("CW240029SAM_GEM.V21");

            // One logged parse error and only the `Prefix-1` message: no record rules are applied
            // to a file that failed to parse.
            Assert.Equal(1, result.Log.CountByType(EnumLogLevel.Error));
            Assert.Equal(new[] { "Prefix-1" }, result.AllValidationMessages.Select(m => m.ValidationMessageType.Id));
        }

        [Fact]
        public void ParentsLeadFromEveryRecordToTheTransmission()
        {
            var manager = TestData.CreateManager(out var validationManager);
            var result = manager.Parse(TestData.Path("CW240012SAM_GEM.V21"), false, validationManager);
            var agreement = (CwrParser.Model.Hierarchy.Transaction_AGR)result.Hierarchy.Groups[0].Transactions[0];
            var assignor = agreement.Territory_Information[1].AssignorInformations[0];

            // `GetParent` goes from the NPA to its assignor, then to the territory block holding
            // that assignor.
            Assert.Same(assignor, validationManager.GetParent(assignor.NPA_NonRomanAlphabetAgreementPartyName));
            Assert.Same(agreement.Territory_Information[1], validationManager.GetParent(assignor));
            // `GetTransaction` jumps from a record straight to its enclosing transaction.
            Assert.Same(agreement, validationManager.GetTransaction(assignor.IPA_InterestedPartyOfAgreement));
            Assert.Same(result.Hierarchy.Groups[0], validationManager.GetParent(agreement));
            Assert.Same(result.Hierarchy, validationManager.GetParent(result.Hierarchy.Trailer));
            // The parents continue through the group to the transmission; the transmission itself
            // is the root and has no parent.
            Assert.Null(validationManager.GetParent(result.Hierarchy));
        }
    }
}
