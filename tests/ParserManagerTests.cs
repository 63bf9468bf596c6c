/*
 * Drives the parser manager without a validation manager (null) and checks what its overloads
 * return. File path, `StreamReader`, line array and the event-driven asynchronous call must all
 * yield the same envelope. Faults in file structure show up as file-level validation messages even
 * without validation. Each test creates its own manager. An unknown record prefix adds one logged
 * error, a missing file gives a result with no hierarchy, and a short line names the positions of
 * the field it cuts off.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using DevFsFunctions.Logging;
using SeldeTo.EDI;
using SeldeTo.EDI.Validation;
using Xunit;

namespace CwrValidator.Tests
{
    public class ParserManagerTests
    {
        [Fact]
        public void EnvelopeOnlyFileGivesOneGroupThroughEveryOverload()
        {
            var file = TestData.Path("CW240001SAM_GEM.V21");
            var manager = TestData.CreateManager();

            // The fourth entry goes through `ParseAsync`, which waits for the `ParserFinished`
            // event instead of taking a return value.
            var results = new List<BradetroEDIParserResult>
            {
                manager.Parse(file, false, null),
                manager.Parse(new StreamReader(file), file, false, null),
                manager.Parse(File.ReadAllLines(file), file, false, null),
                TestData.ParseAsync(manager, file, null)
            };

            // Every overload must give the same single group, header values and error-free log.
            foreach (var result in results)
            {
                var group = Assert.Single(result.Hierarchy.Groups);
                Assert.Equal("NWR", group.Header.TransactionType);
                Assert.Equal("00001", group.Header.GroupID);
                Assert.Equal("02.10", group.Header.TransactionTypeVersionNumber);
                Assert.Equal("SAMPLE MUSIC PUBLISHING", result.Hierarchy.Header.SenderName);
                Assert.Equal(0, result.Log.CountByType(EnumLogLevel.Error));
            }
        }

        [Fact]
        public void StructuralFaultsBecomeFileMessagesAndUnknownLinesAreSkipped()
        {
            var noTrailer = TestData.CreateManager().Parse(TestData.Path("CW240002SAM_GEM.V21"), false, null);
            // The file has no trailer, which is reported as `File-4`.
            Assert.Contains(noTrailer.ValidationResult.Items, m => m.ValidationMessageType.Id == "File-4");

            var unknownLine = TestData.CreateManager().Parse(TestData.Path("CW240003SAM_GEM.V21"), false, null);
            // The reason names the unknown prefix in brackets, the line is kept out of `Flat`, and
            // exactly one error is logged.
            Assert.Contains(unknownLine.ValidationResult.Items, m => m.ValidationMessageType.Id == "Prefix-1" && m.Reason.Contains("[XYZ]"));
            Assert.DoesNotContain(unknownLine.Flat, r => r.RecordType == "XYZ");
            Assert.Equal(1, unknownLine.Log.CountByType(EnumLogLevel.Error));

            // The group header is followed by a publisher record instead of a transaction header.
            var rows = File.ReadAllLines(TestData.Path("CW240015SAM_GEM.V21")).Where(r => !r.StartsWith("NWR")).ToList();
            var noTransactionHeader = TestData.CreateManager().Parse(rows, "CW240015SAM_GEM.V21", false, null);
            Assert.Contains(noTransactionHeader.ValidationResult.Items, m => m.ValidationMessageType.Id == "Transaction-1");
            // Unlike the unknown prefix, a missing transaction header becomes a message only, with
            // nothing logged as an error.
            Assert.Equal(0, noTransactionHeader.Log.CountByType(EnumLogLevel.Error));
        }

        [Fact]
        public void MissingFileGivesResultWithLoggedError()
        {
            // The second argument is `true` here, as in `ParseAsync`, where `Parse` returns null.
            // A missing file still returns a result at once, with its error in the log.
            var result = TestData.CreateManager().Parse(TestData.Path("CW249999NOT_HER.V21"), true, null);

            Assert.NotNull(result);
            Assert.Null(result.Hierarchy);
            Assert.Contains(result.Log.Entries, e => e.Level == EnumLogLevel.Error && e.Message.Contains("not found"));
        }

        [Fact]
        public void ShortLineNamesTheFieldPositions()
        {
            // The single header line has 20 characters and ends inside the `SenderName` range of
            // positions 15 to 59. The reason therefore names that field and the positions it
            // should cover.
            var rows = new[] { "HDRPB000000123SAMPLE" };
            var result = TestData.CreateManager().Parse(rows, "CW240004SAM_GEM.V21", false, null);

            Assert.Contains(result.ValidationResult.Items, m => m.Reason.Contains("[SenderName] is marked from [15] to [59]"));
        }
    }
}
