/*
 * Parses one validated sample file and checks both JSON forms produced by `ToJson`. The call with
 * flags `true, false, false` gives the full form under long property names. The call with flags
 * `true, true, true` gives the minimal form under short names, with no blank strings. Both
 * contract resolvers are also checked on a plain object with public fields. The last two tests
 * build property documentation from XML docs and turn it into a semicolon-separated short-name
 * table.
 */
using System.IO;
using System.Linq;
using System.Text;
using CwrParser.Functions;
using CwrParser.Model.TransactionHeaderRecords;
using DevFsFunctions.Documentation;
using DevFsFunctions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SeldeTo.EDI.JSON;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// The export view's two JSON forms and the short-name documentation.
    /// </summary>
    public class ExportTests
    {
        [Fact]
        public void FullJsonHoldsHierarchyMessagesAndLogUnderLongNames()
        {
            var result = TestData.ParseValidated("CW240025SAM_GEM.V21");

            var json = JObject.Parse(result.ToJson(true, false, false));

            // Goes through the hierarchy to the first transaction of the first group; the later
            // asserts read the work and its publisher chain from there.
            var transaction = json["Hierarchy"]["Groups"][0]["Transactions"][0];
            Assert.Equal("SAMPLE SONG", (string)transaction["TransactionHeader"]["WorkTitle"]);
            Assert.Equal("EDITION SAMPLE", (string)transaction["ControlledPublisherInformations"][0]["OriginalPublisherInformation"]["SPU_PublisherControlledBySubmitter"]["PublisherName"]);
            Assert.Equal("SAMPLE MUSIC PUBLISHING", (string)json["Hierarchy"]["Header"]["SenderName"]);
            // The count of three pins the whole set of messages this sample raises, so a new or
            // lost rule hit fails here too.
            var messages = json["AllValidationMessages"].Select(m => (string)m["ValidationMessageType"]["Id"]).ToList();
            Assert.Equal(3, messages.Count);
            Assert.Contains("ALT-1", messages);
            // A rule's result is attached to the record it checks: the ALT record carries its own
            // `ValidationResult`, naming `TitleType` as the field.
            Assert.Equal("TitleType", (string)transaction["ALT_AlternateTitleRecords"][0]["ValidationResult"][0]["ValidatedFields"][0]["PropertyName"]);
            // The full form also carries the parse log, which must have at least one entry.
            Assert.NotEmpty(json["Log"]["Entries"]);
        }

        /// <summary>
        /// Text held in public fields instead of properties.
        /// </summary>
        private class FieldHolder
        {
            /// <summary>
            /// Kept in the output because it holds text.
            /// </summary>
            public string Title = "SAMPLE SONG";
            /// <summary>
            /// A single space counts as blank, so both resolvers must leave this field out.
            /// </summary>
            public string Blank = " ";
        }

        [Fact]
        public void StringFieldsFollowTheBlankRuleInBothForms()
        {
            // Each resolver is run on its own; both must serialize public fields, not only
            // properties, and drop whitespace-only strings.
            foreach (var resolver in new DefaultContractResolver[] { JsonSerializationRules.Instance, JsonShortSerializer.Instance })
            {
                var json = JObject.Parse(JsonConvert.SerializeObject(new FieldHolder(), new JsonSerializerSettings { ContractResolver = resolver }));
                // Comparing the whole name sequence proves both rules at once: `Title` shows
                // fields are included, and the absence of `Blank` shows blanks are dropped.
                Assert.Equal(new[] { "Title" }, json.Properties().Select(p => p.Name));
            }
        }

        [Fact]
        public void MinimalJsonHoldsTransactionsUnderShortNamesWithoutBlanks()
        {
            var result = TestData.ParseValidated("CW240025SAM_GEM.V21");

            var json = JObject.Parse(result.ToJson(true, true, true));

            // The exact order of the top-level short keys is checked, so renaming or reordering
            // any of them fails.
            Assert.Equal(new[] { "i", "fnm", "str", "log", "stp", "sid", "snm" }, json.Properties().Select(p => p.Name));
            var work = json["i"][0];
            Assert.Equal("SAMPLE SONG", (string)work["bs"]["ttl"]);
            // The `JObject` indexer gives null for a missing key, so these asserts prove `ext` and
            // `NATs` are left out rather than written as empty values.
            Assert.Null(work["bs"]["ext"]);
            Assert.Null(work["NATs"]);
            Assert.Equal("ALT-1", (string)work["ALTs"][0]["val"][0]["typ"]["id"]);
            // Walks every token in the document: no string value anywhere may be empty or
            // whitespace.
            Assert.DoesNotContain(json.Descendants().OfType<JValue>(), v => v.Type == JTokenType.String && string.IsNullOrWhiteSpace((string)v));
        }

        [Fact]
        public void ShortNameDocumentationListsModelPropertiesWithSummaries()
        {
            var log = new Log();
            // The documentation is read for the assembly that holds the CWR model types.
            var documentation = PropertyXMLDocumentation.Create(typeof(NWR_Transaction_Record).Assembly, log);

            string csv;
            using (var stream = Documentation.GetShortNameDocumentation(documentation, log))
                csv = new StreamReader(stream, Encoding.UTF8).ReadToEnd();

            // Splitting on `\n` and trimming `\r` lets the check pass with either line ending.
            var rows = csv.Split('\n').Select(r => r.TrimEnd('\r')).ToList();
            Assert.Equal("ClassName;PropertyName;ShortName;Description", rows[0]);
            // Collection properties of transaction classes appear as rows too, with their own
            // short name.
            Assert.Contains(rows, r => r.StartsWith("Transaction_AGR;Territory_Information;Tris;"));
            Assert.Contains(rows, r => r.StartsWith("AGR_Transaction_Record;AgreementType;agt;Type of agreement whether assigned"));
            // Building the table must log no error.
            Assert.Equal(0, log.CountByType(EnumLogLevel.Error));
        }

        [Fact]
        public void MissingDocumentationGivesNoSummariesAndNoError()
        {
            var log = new Log();
            // With a null assembly there is no documentation to read; the lookup below gives null
            // and no error is logged.
            var documentation = PropertyXMLDocumentation.Create(null, log);

            Assert.Null(documentation.GetSummary(typeof(AGR_Transaction_Record).GetProperty("AgreementType"), false));
            Assert.Equal(0, log.CountByType(EnumLogLevel.Error));
        }
    }
}
