/*
 * Parses sample files without validation and checks the object model built for each CWR
 * transaction type. `NWR` builds a nested publisher chain, writers and detail records. `REV`,
 * `ISW` and `EXC` with `EWT` each build their own transaction, and `AGR` builds territory blocks
 * with assignors and acquirers. ACK transactions wrap the acknowledged work or agreement. Two
 * tests splice lines from other samples into a file before parsing, keeping its record numbering
 * consistent. `SingleTransaction` asserts that a group holds exactly one transaction of the
 * expected class and returns it.
 */
using System.IO;
using System.Linq;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;
using SeldeTo.EDI;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// Each CWR transaction type is built into its transaction and information classes.
    /// </summary>
    public class StructureTests
    {
        /// <summary>
        /// Fails unless group `group` (the first by default) holds exactly one transaction, and
        /// unless that transaction is a `T`; the typed transaction is returned.
        /// </summary>
        private static T SingleTransaction<T>(BradetroEDIParserResult result, int group = 0) where T : class
        {
            return Assert.IsType<T>(Assert.Single(result.Hierarchy.Groups[group].Transactions));
        }

        [Fact]
        public void NwrBuildsPublisherChainWritersAndDetails()
        {
            var result = TestData.CreateManager().Parse(TestData.Path("CW240010SAM_GEM.V21"), false, null);
            var work = SingleTransaction<Transaction_WorkNWR>(result);

            Assert.Equal("SAMPLE SONG", work.TransactionHeader.WorkTitle);
            Assert.Equal("SW0001", work.TransactionHeader.SubmitterWorkNumber);
            Assert.Equal("T0345246801", work.TransactionHeader.Iswc);
            Assert.Equal("POP", work.TransactionHeader.MusicalWorkDistributionCategory);

            // The file has one controlled publisher chain. Its original publisher holds the SPU
            // with its NPN and SPT, and administrators and sub-publishers hang off the chain.
            var chain = Assert.Single(work.ControlledPublisherInformations);
            Assert.Equal("E", chain.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter.PublisherType);
            Assert.Equal("EDITION SAMPLE NPN", chain.OriginalPublisherInformation.NPN_NonRomanAlphabetPublisherName.PublisherName);
            Assert.Equal("2136", Assert.Single(chain.OriginalPublisherInformation.SPT_PublisherTerritoriesOfControl).TisNumericCode);
            Assert.Equal("ADMIN SAMPLE", Assert.Single(chain.AdministratorInformations).SPU_PublisherControlledBySubmitter.PublisherName);
            // The sub-publisher carries its own territory record and its administering
            // sub-publisher.
            var sub = Assert.Single(chain.SubpublisherInformations);
            Assert.Equal("02500", Assert.Single(sub.SPT_PublisherTerritoriesOfControl).PrCollectionShare);
            Assert.Equal("SUBADMIN SAMPLE", Assert.Single(sub.AdministeringSubPublishers).SPU_PublisherControlledBySubmitter.PublisherName);
            Assert.Equal("OTHER PUBLISHER", Assert.Single(work.OPU_OtherPublishers).PublisherName);

            // There are two controlled writers; the second one is checked, so the order of the
            // writers in the file is kept.
            Assert.Equal(2, work.ControlledWriterInformations.Count);
            var writer = work.ControlledWriterInformations[1];
            Assert.Equal("AUTHOR", writer.SWR_WriterControlledBySubmitter.WriterLastName);
            Assert.Equal("02500", writer.SWR_WriterControlledBySubmitter.PrOwnershipShare);
            Assert.Single(writer.SWT_WriterTerritoriesOfControl);
            // The PWR record is attached to the writer it follows.
            Assert.Equal("W00000002", Assert.Single(writer.PWR_PublishersForWriter).WriterIpNumber);
            Assert.Equal("OTTO", Assert.Single(work.OWR_OtherWriters).WriterFirstName);

            Assert.Equal("AT", Assert.Single(work.ALT_AlternateTitleRecords).TitleType);
            Assert.Equal("THE PERFORMERS", Assert.Single(work.PER_PerformingArtists).PerformingArtistLastName);
            Assert.Equal("DEA122300001", work.REC_RecordingDetail.Isrc);
            Assert.Equal("SAMPLE FILM", work.ORN_WorkOrigin.ProductionTitle);
            // Instrumentation detail records nest inside a single instrumentation block.
            Assert.Equal("PIA", Assert.Single(Assert.Single(work.InstrumentationInformations).IND_InstrumentationDetails).InstrumentCode);
            Assert.Equal("SAMPLE COMPONENT", work.InformationsForComponents[0].COM_CompositeComponent.Title);
            Assert.Equal("SAMPLE NOTE", Assert.Single(work.ARI_AdditionalRelatedInformations).Note);
        }

        [Fact]
        public void RevIswAndExcWithEwtEachBuildTheirTransaction()
        {
            var result = TestData.CreateManager().Parse(TestData.Path("CW240011SAM_GEM.V21"), false, null);

            // Each group of this file holds one transaction: `REV` in the first, `ISW` in the
            // second and `EXC` in the third.
            Assert.Equal(3, result.Hierarchy.Groups.Count);
            Assert.Equal("REVISED SONG", SingleTransaction<Transaction_WorkREV>(result, 0).TransactionHeader.WorkTitle);
            Assert.Equal("SW0003", SingleTransaction<Transaction_WorkISW>(result, 1).TransactionHeader.SubmitterWorkNumber);
            var exc = SingleTransaction<Transaction_WorkEXC>(result, 2);
            // The EWT record of an excerpt is held in the transaction's `InformationForExcerpts`.
            Assert.Equal("ENTIRE WORK", exc.InformationForExcerpts.EWT_EntireWorkTitleForExcerpts.EntireWorkTitle);
        }

        [Fact]
        public void AgrBuildsEveryTerritoryBlockWithItsParties()
        {
            var result = TestData.CreateManager().Parse(TestData.Path("CW240012SAM_GEM.V21"), false, null);
            var agr = SingleTransaction<Transaction_AGR>(result);

            Assert.Equal("OS", agr.AGR_Transaction_Record.AgreementType);
            Assert.Equal("20230101", agr.AGR_Transaction_Record.AgreementStartDate);
            Assert.Equal("S", agr.AGR_Transaction_Record.SalesOrManufactureClause);
            // There are two territory blocks in file order, each with exactly one TER record.
            Assert.Equal(new[] { "2136", "0276" }, agr.Territory_Information.Select(t => Assert.Single(t.TER_TerritoryInAgreement).TisNumericCode));
            // Both blocks must hold the same two assignors and two acquirers in the same order, so
            // the parties are attached to every territory block.
            foreach (var block in agr.Territory_Information)
            {
                Assert.Equal(new[] { "EDITION SAMPLE", "SECOND ASSIGNOR" }, block.AssignorInformations.Select(a => a.IPA_InterestedPartyOfAgreement.InterestedPartyLastName));
                // Only the first assignor has a non-Roman name record.
                Assert.Equal("EDITION NPA", block.AssignorInformations[0].NPA_NonRomanAlphabetAgreementPartyName.InterestedPartyName);
                Assert.Equal(new[] { "SUBPUB SAMPLE", "SECOND ACQUIRER" }, block.AcquirerInformations.Select(a => a.IPA_InterestedPartyOfAgreement.InterestedPartyLastName));
            }
            // The agreement transaction carries no validation results.
            Assert.Empty(agr.ValidationResult);
        }

        [Fact]
        public void AckCarriesItsWorkAndMsgAttachesToTheFollowingRecord()
        {
            var result = TestData.CreateManager().Parse(TestData.Path("CW240013GEM_SAM.V21"), false, null);
            var transactions = result.Hierarchy.Groups[0].Transactions;

            // The first acknowledgement wraps the complete NWR it acknowledges, including its
            // writers.
            var ack = Assert.IsType<Transaction_ACK4NWR>(transactions[0]);
            Assert.Equal("AS", ack.ACK_AcknowledgementOfTransaction.TransactionStatus);
            Assert.Equal("SW0001", ack.Transaction_WorkNWR.TransactionHeader.SubmitterWorkNumber);
            // The MSG record ends up in the `Messages` of the work header that follows it.
            Assert.Equal("FIELD CORRECTED", Assert.Single(ack.Transaction_WorkNWR.TransactionHeader.Messages).MessageText);
            Assert.Single(ack.Transaction_WorkNWR.ControlledWriterInformations);

            var rejected = Assert.IsType<Transaction_ACK4REV>(transactions[1]);
            Assert.Equal("RJ", rejected.ACK_AcknowledgementOfTransaction.TransactionStatus);
            // For the rejected REV the MSG is kept among the transaction's own records.
            Assert.Contains(rejected.Records, r => r.RecordType == "MSG");

            var agreement = Assert.IsType<Transaction_ACK4AGR>(transactions[2]).Transaction_AGR;
            Assert.Equal("AGR001", agreement.AGR_Transaction_Record.SubmitterAgreementNumber);
            // An acknowledgement of an agreement wraps the agreement with its single territory
            // block and two acquirers.
            Assert.Equal(2, Assert.Single(agreement.Territory_Information).AcquirerInformations.Count);
            Assert.Equal(0, result.Log.CountByType(DevFsFunctions.Logging.EnumLogLevel.Error));
        }

        [Fact]
        public void AcknowledgedWorksReadTheirExcerptBlocks()
        {
            // `works[2]`, `works[13]` and `works[14]` are the REV, EXC and EWT lines of the other
            // sample, as the comment below states.
            var rows = File.ReadAllLines(TestData.Path("CW240013GEM_SAM.V21")).ToList();
            var works = File.ReadAllLines(TestData.Path("CW240011SAM_GEM.V21"));
            // EXC and EWT after the acknowledged NWR; REV, EXC and EWT of the second transaction after
            // the REV acknowledgement's message.
            rows.InsertRange(12, new[] { works[2], works[13], works[14] }.Select(r => r.Substring(0, 3) + "00000001" + r.Substring(11)));
            // The insert at index 12 runs before this one at index 10. Inserting the higher index
            // first keeps the lower index pointing at the intended row. The first insert replaces
            // the eight characters after each record prefix with "00000001" before adding the
            // lines.
            rows.InsertRange(10, new[] { works[13], works[14] });

            var transactions = TestData.CreateManager().Parse(rows, "CW240013GEM_SAM.V21", false, null).Hierarchy.Groups[0].Transactions;

            // Each acknowledgement gains a `Transaction_WorkEXC` whose EWT was read from the
            // inserted lines.
            Assert.Equal("ENTIRE WORK", Assert.IsType<Transaction_ACK4NWR>(transactions[0]).Transaction_WorkEXC.InformationForExcerpts.EWT_EntireWorkTitleForExcerpts.EntireWorkTitle);
            Assert.Equal("ENTIRE WORK", Assert.IsType<Transaction_ACK4REV>(transactions[1]).Transaction_WorkEXC.InformationForExcerpts.EWT_EntireWorkTitleForExcerpts.EntireWorkTitle);
        }

        [Fact]
        public void SocBuildsItsTransaction()
        {
            var result = TestData.CreateManager().Parse(TestData.Path("CW240014GEM_SAM.V21"), false, null);

            // The pattern match gives null if the first record is no SOC record, and the equality
            // assert then fails.
            Assert.Equal("SW0001", SingleTransaction<Transaction_SOC>(result).Records[0] is CwrParser.Model.TransactionHeaderRecords.SOC_Transaction_Record soc ? soc.SubmitterCreationNumber : null);
        }
    }
}
