/*
 * Converts a parsed sample transmission into host business objects with CwrToMBO and checks its
 * works, parties and shares. It then goes back to CWR through MBO2CWR and the record factories.
 * Each single record is written as a line, read back through the record's own parsing constructor
 * and compared by reflection, property by property, with the record parsed from the file. Whole
 * transmissions are written as lines and parsed again with validation, so a field that is written
 * wrong shows up as a validation message or a failed count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CwrParser.Model.DetailRecords;
using CwrParser.Model.Hierarchy;
using CwrParserPlugin.Functions;
using CwrParserPlugin.Models;
using DevFsFunctions.Logging;
using MBOClassRepresentation.Classes;
using SeldeTo;
using SeldeTo.EDI;
using SeldeTo.EDI.Hierarchy;
using SeldeTo.EDI.Meta;
using SeldeTo.EDI.Records;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// CWR to the host's business objects (CwrToMBO) and back to CWR records (MBO2CWR and the
    /// record factories), and the writing of a transmission as lines.
    /// </summary>
    public class ConversionTests
    {
        /// <summary>
        /// Parsed and validated once for the whole class. The test that must change the header
        /// parses its own copy instead.
        /// </summary>
        private static readonly BradetroEDIParserResult Parsed = TestData.ParseValidated("CW240030GEM_SAM.V21");
        /// <summary>
        /// The cast assumes that the first transaction of the first group is a work transaction.
        /// </summary>
        private static Transaction_Work ParsedWork => (Transaction_Work)Parsed.Hierarchy.Groups[0].Transactions[0];

        /// <summary>
        /// With false the conversion runs synchronously and returns its result; with true Parse
        /// returns null and the result arrives through ParserFinished.
        /// </summary>
        private static CwrToMBOParseResult Convert() => new CwrToMBO().Parse(Parsed.Hierarchy, false);

        /// <summary>
        /// Reads a written line back through the record class's own parsing constructor.
        /// </summary>
        private static T ReadBack<T>(T record) where T : BradetroEDIRecordBase
        {
            var line = record.ToLine(new Log());
            // Requires each record type to have a public constructor taking the line, an int, a
            // parser result and an attribute cache. A fresh result and cache keep the read-back
            // apart from the shared sample.
            return (T)Activator.CreateInstance(typeof(T), line, 1, new BradetroEDIParserResult(), new BradetroEDIRecordAttributeCache());
        }

        private static void AssertSameFields(object original, object written, params string[] fields)
        {
            foreach (var field in fields)
            {
                var property = original.GetType().GetProperty(field);
                // Properties are looked up on the original's type, so both objects must share that
                // type, and a misspelt name throws a NullReferenceException. The static Equals
                // treats two nulls as equal, and the message puts both values in brackets so that
                // blanks and padding show.
                Assert.True(Equals(property.GetValue(original), property.GetValue(written)), field + ": [" + property.GetValue(original) + "] was written as [" + property.GetValue(written) + "]");
            }
        }

        [Fact]
        public void WorksSharesAndPartiesComeFromTheTransmission()
        {
            var result = Convert();

            var works = result.DataSet.OfType<Work>().ToList();
            // Works are compared unsorted, so they must come out in file order. Authors are sorted
            // first because their order is not checked.
            Assert.Equal(new[] { "SAMPLE SONG", "REVISED SONG" }, works.Select(w => w.NameDisplay));
            Assert.Equal(new[] { "ANNA WRITER", "BEN AUTHOR", "OTTO OTHER" }, result.DataSet.OfType<Author>().Select(a => a.NameDisplay).OrderBy(n => n));
            Assert.Equal(4, result.DataSet.OfType<Publisher>().Count());
            Assert.Equal("GEMA", Assert.Single(result.DataSet.OfType<CopyrightCollectingSociety>()).NameDisplay);
            Assert.Contains(result.Log.Entries, e => e.Message.Contains("[GEMA0002] carries no work"));

            var work = works[0];
            Assert.Contains(work.WorkTitles, t => t.NameDisplay == "SAMPLE SONG ALTERNATIVE");
            Assert.Equal(3, work.AuthorWorkRightShares.Count);
            Assert.Single(work.PerformingArtists);
            var registration = Assert.Single(work.WorkRegisteredWithSocieties);
            Assert.Equal("GEMA", registration.CopyrightCollectingSociety.NameDisplay);
            // The original publisher holds 50 for performance and 100 for mechanical with one
            // collection share, while the subpublisher's single collection share is 25 for
            // performance.
            var original = registration.OwnershipShares.OfType<OwnershipSharePublisher>().First();
            Assert.Equal(50d, original.OwnershipSharePerformance);
            Assert.Equal(100d, original.OwnershipShareMechanical);
            Assert.Equal(new[] { 2136 }, Assert.Single(original.CollectionShares).IncludingTerritory);
            var subPublisher = registration.OwnershipShares.OfType<OwnershipSharePublisher>().Single(s => s.Publisher.NameDisplay == "SUBPUB SAMPLE");
            Assert.Equal(25d, Assert.Single(subPublisher.CollectionShares).CollectionSharePerformance);
            Assert.Equal(new[] { 276 }, subPublisher.CollectionShares[0].IncludingTerritory);
            Assert.Equal(2, registration.OwnershipShares.OfType<OwnershipShareAuthor>().Count(s => s.OwnershipSharePerformance == 25d));
        }

        [Fact]
        public void AsyncConversionGivesTheSameResultAsSync()
        {
            var converter = new CwrToMBO();
            CwrToMBOParseResult asyncResult = null;
            var progress = new List<int>();
            using (var finished = new ManualResetEventSlim())
            {
                // Progress events may come from another thread, so the list is filled under a
                // lock.
                converter.ParserProgressChanged += (s, e) => { lock (progress) progress.Add(e.ProgressPercentage); };
                converter.ParserFinished += (s, e) => { asyncResult = e.theArgument; finished.Set(); };
                // In asynchronous mode Parse returns null at once, and the result comes only
                // through the event.
                Assert.Null(converter.Parse(Parsed.Hierarchy, true));
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
            }

            // Compares the type name and display name of every object, sorted, so the order in
            // which the asynchronous run adds objects does not matter. Deeper content is not
            // compared.
            Func<CwrToMBOParseResult, string[]> names = r => r.DataSet.Select(x => x.GetType().Name + ":" + x.NameDisplay).OrderBy(x => x).ToArray();
            Assert.Equal(names(Convert()), names(asyncResult));
            // The highest reported progress must reach 100 percent.
            Assert.Equal(100, progress.Max());
        }

        [Fact]
        public void FailingAsyncConversionFinishesWithoutResult()
        {
            // A separate parse, because the header is changed below and the shared sample must
            // stay as it is.
            var transmission = TestData.CreateManager().Parse(TestData.Path("CW240030GEM_SAM.V21"), false, null).Hierarchy;
            // A transmission built in code may leave the sender type unset.
            transmission.Header.SenderType = null;
            var converter = new CwrToMBO();
            // Starts non-null so that Assert.Null proves the event itself delivered null.
            var payload = new CwrToMBOParseResult();
            using (var finished = new ManualResetEventSlim())
            {
                converter.ParserFinished += (s, e) => { payload = e.theArgument; finished.Set(); };
                Assert.Null(converter.Parse(transmission, true));
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
            }

            Assert.Null(payload);
        }

        [Fact]
        public void RecordsBuiltFromTheObjectsWriteTheOriginalFields()
        {
            var converted = Convert();
            var work = converted.DataSet.OfType<Work>().First();
            var registration = work.WorkRegisteredWithSocieties[0];
            var log = new Log();
            var parsedWork = ParsedWork;
            // The first controlled publisher chain of the parsed work supplies the original SPU
            // and SPT records for the comparisons below.
            var chain = parsedWork.ControlledPublisherInformations[0];

            var share = work.AuthorWorkRightShares.First(a => a.Author.NameDisplay == "ANNA WRITER");
            // Each check builds a record from a converted object, reads it back and compares the
            // listed fields with the parsed record. An empty or shifted field therefore fails,
            // showing both values.
            AssertSameFields(parsedWork.ControlledWriterInformations[0].SWR_WriterControlledBySubmitter, ReadBack(MBO2CWR.CreateSWRFromMBO(share, BradetroCodes.Instance, registration, log)),
                "WriterLastName", "WriterFirstName", "WriterDesignationCode", "PrAffiliationSocietyNumber", "PrOwnershipShare", "MrSociety", "MrOwnershipShare", "SrSociety", "SrOwnershipShare");
            var other = work.AuthorWorkRightShares.First(a => a.Author.NameDisplay == "OTTO OTHER");
            AssertSameFields(parsedWork.OWR_OtherWriters[0], ReadBack(MBO2CWR.Create(other, BradetroCodes.Instance, registration, log)), "WriterLastName", "WriterDesignationCode", "PrOwnershipShare");

            var publisher = converted.DataSet.OfType<Publisher>().Single(p => p.NameDisplay == "EDITION SAMPLE");
            // The sequence is set before each publisher factory call because the written
            // PublisherSequenceNumber is compared with the parsed one. It is passed by ref, so the
            // factory may advance it.
            int sequence = 1;
            AssertSameFields(chain.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter, ReadBack(MBO2CWR.Create(publisher.OwnsWorkRightShares[0], ref sequence, BradetroCodes.Instance, registration, log)),
                "PublisherSequenceNumber", "PublisherName", "PublisherType", "PrAffiliationSocietyNumber", "PrOwnershipShare", "MrSociety", "MrOwnershipShare", "SrSociety", "SrOwnershipShare");
            var otherPublisher = converted.DataSet.OfType<Publisher>().Single(p => p.NameDisplay == "OTHER PUBLISHER");
            sequence = 2;
            AssertSameFields(parsedWork.OPU_OtherPublishers[0], ReadBack(MBO2CWR.CreateOPUFromMbo(otherPublisher.OwnsWorkRightShares[0], ref sequence, BradetroCodes.Instance, registration, log)), "PublisherSequenceNumber", "PublisherName", "PublisherType");

            var subShare = registration.OwnershipShares.OfType<OwnershipSharePublisher>().Single(s => s.Publisher.NameDisplay == "SUBPUB SAMPLE");
            var collection = subShare.CollectionShares[0];
            int sptSequence = 1;
            // The territory factories get the territory code to write, here the first included
            // territory of the collection share.
            AssertSameFields(chain.SubpublisherInformations[0].SPT_PublisherTerritoriesOfControl[0], ReadBack(SPT_PublisherTerritoryOfControl.CreateFromMbo(collection, subShare.Publisher, ref sptSequence, true, collection.IncludingTerritory[0], log)),
                "PrCollectionShare", "MrCollectionShare", "SrCollectionShare", "InclusionExclusionIndicator", "TisNumericCode", "SequenceNumber");
            var authorShare = registration.OwnershipShares.OfType<OwnershipShareAuthor>().First(s => s.Author.NameDisplay == "ANNA WRITER");
            int swtSequence = 1;
            AssertSameFields(parsedWork.ControlledWriterInformations[0].SWT_WriterTerritoriesOfControl[0], ReadBack(SWT_WriterTerritoryOfControl.Create(authorShare.CollectionShares[0], authorShare.Author, ref swtSequence, true, authorShare.CollectionShares[0].IncludingTerritory[0], log)),
                "PrCollectionShare", "InclusionExclusionIndicator", "TisNumericCode", "SequenceNumber");

            var alternative = work.WorkTitles.Single(t => t.NameDisplay == "SAMPLE SONG ALTERNATIVE");
            AssertSameFields(parsedWork.ALT_AlternateTitleRecords[0], ReadBack(ALT_AlternateTitleRecord.CreateFromMBO(alternative, log)), "AlternateTitle", "TitleType");
            AssertSameFields(parsedWork.PER_PerformingArtists[0], ReadBack(PER_PerformingArtist.CreateFromWelrano(work.PerformingArtists[0], log)), "PerformingArtistLastName");
            // Only the record type is checked for the recording, which is built with null as its
            // second argument.
            Assert.Equal("REC", ReadBack(REC_RecordingDetail.CreateFromWelrano(work.Recordings[0], null, log)).RecordType);
            // None of the factory calls above may have logged an error.
            Assert.Equal(0, log.CountByType(EnumLogLevel.Error));
        }

        [Fact]
        public void TransmissionWrittenAsLinesParsesBackWithoutMessages()
        {
            var result = TestData.ParseValidated("CW240015SAM_GEM.V21");
            var log = new Log();

            // Turns the parsed hierarchy into records, with Publisher as the sender type, and each
            // record into one line.
            var lines = result.Hierarchy.ToRecordList(EnumSenderType.Publisher, 123, "SAMPLE MUSIC PUBLISHING", log).Select(r => r.ToLine(log)).ToList();

            var manager = TestData.CreateManager(out var validationManager);
            // The lines are parsed again with validation, so any field written wrong would appear
            // as a message.
            var reparsed = manager.Parse(lines, "CW240015SAM_GEM.V21", false, validationManager);
            Assert.Equal(1, reparsed.TransactionCount);
            Assert.Empty(reparsed.AllValidationMessages);
            // The second record of the transaction must carry record number 00000001, which checks
            // the numbering written inside a transaction.
            Assert.Equal("00000001", reparsed.Hierarchy.Groups[0].Transactions[0].Records[1].RecordNumber);
        }

        /// <summary>
        /// The converted sample with the host's IDs, as the host hands its works to the export.
        /// </summary>
        private static CwrToMBOParseResult ConvertWithHostIds()
        {
            var converted = Convert();
            // One counter runs across works, authors and publishers, so every id differs. Two
            // works get WORK1 and WORK2, three authors W3 to W5, and four publishers P6 to P9.
            int id = 1;
            foreach (var work in converted.DataSet.OfType<Work>())
                work.InternalID = "WORK" + id++;
            foreach (var author in converted.DataSet.OfType<Author>())
                author.InternalIdentifier = "W" + id++;
            foreach (var publisher in converted.DataSet.OfType<Publisher>())
                publisher.InternalID = "P" + id++;
            return converted;
        }

        [Fact]
        public void ExportedWorksParseBackAsOneNewAndOneRevisedWorkWithoutRejection()
        {
            var works = ConvertWithHostIds().DataSet.OfType<Work>().ToList();
            // Publishers that represent an author of either work count as controlled. ItemBase
            // keeps reference equality, so the set holds each publisher object once.
            var controlledPublishers = new HashSet<Publisher>(works.SelectMany(w => w.AuthorWorkRightShares).SelectMany(a => a.PublishersRepresentAuthor).Select(p => p.Publisher));
            var log = new Log();

            // The first work goes out as a new work and the second as a revised one, both for
            // GEMA.
            var transmission = MBO2CWR.CreateTransmission(new[] { works[0] }, new[] { works[1] }, controlledPublishers, "GEMA", "CONTACT", "C1", BradetroCodes.Instance, log);
            var lines = transmission.ToRecordList(EnumSenderType.Publisher, 123, "SAMPLE MUSIC PUBLISHING", log).Select(r => r.ToLine(log)).ToList();

            Assert.Equal(0, log.CountByType(EnumLogLevel.Error));
            var manager = TestData.CreateManager(out var validationManager);
            var reparsed = manager.Parse(lines, "CW240001123_GEMA.V21", false, validationManager);
            // Each work sits alone in its own group, NWR first and REV second.
            Assert.Equal(new[] { "NWR", "REV" }, reparsed.Hierarchy.Groups.Select(g => g.Transactions.Single().TransactionType));
            // Messages whose rejection level compares at or below Transaction fail the test;
            // messages of any other level are allowed.
            Assert.DoesNotContain(reparsed.AllValidationMessages, m => m.ValidationMessageType.RejectionLevel <= RejectionLevel.Transaction);
            var written = (Transaction_Work)reparsed.Hierarchy.Groups[0].Transactions[0];
            Assert.Equal("WORK1", written.TransactionHeader.SubmitterWorkNumber);
            // Of the four converted publishers, one controlled chain of type E is written and the
            // other three as OPU records.
            Assert.Equal(new[] { "E" }, written.ControlledPublisherInformations.Select(c => c.OriginalPublisherInformation.SPU_PublisherControlledBySubmitter.PublisherType));
            Assert.Equal(3, written.OPU_OtherPublishers.Count);
            // Two controlled writers each carry one PWR and one SWT, while the third writer goes
            // out as an OWR record.
            Assert.Equal(2, written.ControlledWriterInformations.Count(c => c.PWR_PublishersForWriter.Count == 1 && c.SWT_WriterTerritoriesOfControl.Count == 1));
            Assert.Single(written.OWR_OtherWriters);
            Assert.Single(written.ALT_AlternateTitleRecords);
            Assert.Single(written.PER_PerformingArtists);
            Assert.NotNull(written.REC_RecordingDetail);
        }

        [Fact]
        public void PartiesWithoutAnOwnershipShareAreWrittenWithZeroShares()
        {
            var work = ConvertWithHostIds().DataSet.OfType<Work>().First();
            var registration = work.WorkRegisteredWithSocieties[0];
            var writer = work.AuthorWorkRightShares.First(a => a.Author.NameDisplay == "ANNA WRITER");
            var publisher = writer.PublishersRepresentAuthor[0].Publisher;
            // ToList copies the matches first, because removing items from the collection while
            // enumerating it would throw.
            foreach (var share in registration.OwnershipShares.Where(s => (s as OwnershipShareAuthor)?.Author == writer.Author || (s as OwnershipSharePublisher)?.Publisher == publisher).ToList())
                registration.OwnershipShares.Remove(share);
            var log = new Log();
            int sequence = 1;

            var transmission = MBO2CWR.CreateTransmission(new[] { work }, new Work[0], new HashSet<Publisher> { publisher }, "GEMA", "CONTACT", "C1", BradetroCodes.Instance, log);
            // The SPU is built directly, for a publisher that now has no ownership share on the
            // registration.
            var spu = MBO2CWR.Create(writer.PublishersRepresentAuthor[0], ref sequence, BradetroCodes.Instance, registration, log);

            var swr = Assert.Single(transmission.Groups).Transactions.Single().Records.OfType<SWR_WriterControlledBySubmitter>().Single(r => r.WriterLastName == "WRITER");
            // With no ownership share left, the writer's society number and shares are written as
            // zeros of the field width.
            Assert.Equal(new[] { "000", "00000", "00000" }, new[] { swr.PrAffiliationSocietyNumber, swr.PrOwnershipShare, swr.MrOwnershipShare });
            // The publisher's shares are zeros as well, and the special agreements indicator is
            // empty.
            Assert.Equal(new[] { "00000", "00000", "" }, new[] { spu.PrOwnershipShare, spu.SrOwnershipShare, spu.SpecialAgreementsIndicator });
        }

        [Fact]
        public void WorkWithoutRegistrationForTheReceivingSocietyIsLoggedAndLeftOut()
        {
            var works = ConvertWithHostIds().DataSet.OfType<Work>().ToList();
            // With its registrations cleared, the second work has none for GEMA.
            works[1].WorkRegisteredWithSocieties.Clear();
            var log = new Log();

            var transmission = MBO2CWR.CreateTransmission(works, new Work[0], new HashSet<Publisher>(), "GEMA", "CONTACT", "C1", BradetroCodes.Instance, log);

            // Only the first work is written. The second is left out and named in brackets in an
            // error entry.
            var written = (Transaction_WorkNWR)Assert.Single(Assert.Single(transmission.Groups).Transactions);
            Assert.Equal("SAMPLE SONG", written.NWR_Transaction_Record.WorkTitle);
            Assert.Contains(log.Entries, e => e.Level == EnumLogLevel.Error && e.Message.Contains("[REVISED SONG]"));
        }
    }
}
