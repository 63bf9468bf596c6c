/*
 * Exercises the plug-in Controller in two ways. The shared Controller.Instance parses a file and
 * reports through ParserFinished, and WaitForResult turns that into a blocking call. Separately
 * built controllers read a factory and a user preset CSV file and write the user file back on
 * Exit. Each test instance gets its own temporary folder, which Dispose removes, so the preset
 * tests never touch real user files.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CwrParserPlugin;
using CwrParserPlugin.Models;
using DevFsFunctions.Logging;
using SeldeTo.EDI;
using SeldeTo.EDI.Validation.ValidationMessageTypes;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// The plug-in's Controller: parsing the selected file, reloading it, and the filter presets.
    /// </summary>
    public class ControllerTests : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps runs apart, so the preset files of one test never
        /// reach another.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "cwr-presets-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // The folder is not created here and not every test writes into it, so Dispose checks
            // that it exists before deleting it recursively.
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Subscribes before calling start so that a quick finish is not missed, blocks for up to
        /// 30 seconds, then unsubscribes. On the shared singleton, a handler left behind would
        /// later call Set on the disposed event.
        /// </summary>
        private static BradetroEDIParserResult WaitForResult(Controller controller, Action start)
        {
            BradetroEDIParserResult result = null;
            using (var finished = new ManualResetEventSlim())
            {
                // The result is stored before Set, so it is visible once Wait returns.
                EventHandler<DevFsFunctions.Events.EventArgs<BradetroEDIParserResult>> handler = (s, e) => { result = e.theArgument; finished.Set(); };
                controller.ParserFinished += handler;
                start();
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
                controller.ParserFinished -= handler;
            }
            return result;
        }

        [Fact]
        public void SelectedFileIsParsedValidatedAndReloaded()
        {
            var controller = Controller.Instance;
            controller.ReloadFile();

            var first = WaitForResult(controller, () => controller.LoadFile(TestData.Path("CW240025SAM_GEM.V21")));
            // The controller keeps the same object that it raised with the event.
            Assert.Same(first, controller.BradetroEDIParserResult);
            Assert.Equal(1, first.TransactionCount);
            Assert.Contains(first.AllValidationMessages, m => m.ValidationMessageType.Id == "ALT-1");

            // Reloading parses the same file again into a new result object with the same number
            // of messages.
            var reloaded = WaitForResult(controller, controller.ReloadFile);
            Assert.NotSame(first, reloaded);
            Assert.Same(reloaded, controller.BradetroEDIParserResult);
            Assert.Equal(first.AllValidationMessages.Count(), reloaded.AllValidationMessages.Count());

            // A file that does not exist still finishes with a result: the failure is one error in
            // its log, not an exception.
            var missing = WaitForResult(controller, () => controller.LoadFile(TestData.Path("CW249999NOT_HER.V21")));
            Assert.Equal(1, missing.Log.CountByType(EnumLogLevel.Error));
        }

        [Fact]
        public void FactoryPresetsLoadFromTheShippedFile()
        {
            // The shipped factory file must hold exactly one preset; Assert.Single fails on none
            // or on several.
            var preset = Assert.Single(Controller.Instance.FilterPresetsFactory);

            Assert.False(string.IsNullOrWhiteSpace(preset.Name));
            Assert.Equal(new[] { "ARI-3", "INS-7" }, preset.RuleIds.OrderBy(x => x));
            // The filter view makes a group for every rule id of a preset, also for rules the
            // current file has not broken.
            Assert.All(preset.RuleIds, id => Assert.Equal(id, ValidationMessageTypeProvider.Instance.GetById(id).Id));
            // The provider hands out one instance per rule id and returns null for an unknown id.
            Assert.Same(ValidationMessageTypeProvider.Instance.GetById("INS-7"), ValidationMessageTypeProvider.Instance.GetById("INS-7"));
            Assert.Null(ValidationMessageTypeProvider.Instance.GetById("no rule"));
        }

        [Fact]
        public void SavedUserPresetsComeBackInANewController()
        {
            var userFile = Path.Combine(_folder, Controller.UserPresetsFileName);
            var factoryFile = Path.Combine(AppContext.BaseDirectory, Controller.FactoryPresetsFileName);
            // The factory file comes from the build output and the user file from the temporary
            // folder, so nothing outside the test is written.
            var controller = new Controller(factoryFile, userFile);
            Assert.Empty(controller.FilterPresetsUser);

            var created = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Local);
            // The semicolon in the name and the quotes in the description check that the CSV round
            // trip keeps them, since the file separates its fields with semicolons.
            var preset = new FilterPresetItem { Name = "Mine; with separator", Description = "Hides \"SPT\" rules", CreationTimestamp = created, LastModifiedTimestamp = created.AddDays(1) };
            preset.RuleIds.Add("SPT-13");
            preset.RuleIds.Add("NWR/REV/ISW/EXC-3");
            // No file of the tests breaks ORN-1: the provider learns it from the loaded preset.
            preset.RuleIds.Add("ORN-1");
            controller.FilterPresetsUser.Add(preset);
            var log = new Log();
            controller.Exit(log);
            Assert.Equal(0, log.CountByType(EnumLogLevel.Error));

            // A second controller on the same files must read the preset back field by field, as
            // the asserts below check.
            var loaded = Assert.Single(new Controller(factoryFile, userFile).FilterPresetsUser);
            Assert.Equal(preset.Name, loaded.Name);
            Assert.Equal(preset.Description, loaded.Description);
            Assert.Equal(created, loaded.CreationTimestamp);
            Assert.Equal(created.AddDays(1), loaded.LastModifiedTimestamp);
            Assert.True(preset.RuleIds.SetEquals(loaded.RuleIds));
            Assert.All(loaded.RuleIds, id => Assert.Contains(ValidationMessageTypeProvider.Instance.AllValidationMessageTypes, t => t.Id == id));
        }

        [Fact]
        public void DamagedPresetsFileIsLoggedNotThrown()
        {
            Directory.CreateDirectory(_folder);
            var userFile = Path.Combine(_folder, Controller.UserPresetsFileName);
            // Writes a header, one row whose timestamps cannot be parsed and one row with too few
            // fields.
            File.WriteAllText(userFile, "Name;Description;CreationTimestamp;LastModifiedTimestamp;RulesString\nbroken;row;not a date;x;SPT-13\nshort;row\n");

            var controller = new Controller(Path.Combine(_folder, "absent.csv"), userFile);

            Assert.Empty(controller.FilterPresetsUser);
            Assert.Empty(controller.FilterPresetsFactory);
            // None of the failures throws: for this input, together with the absent factory file,
            // they add up to three errors in the controller's log.
            Assert.Equal(3, controller.Log.CountByType(EnumLogLevel.Error));
            controller.Exit(new Log());
            // The damaged content is still in the user file after Exit.
            Assert.Contains("broken", File.ReadAllText(userFile));
        }
    }
}
