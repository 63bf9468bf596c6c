using System;
using System.IO;
using System.Threading;
using SeldeTo.EDI;
using SeldeTo.EDI.Validation;
using CwrParser.Model.Validation;
using Xunit;

namespace CwrValidator.Tests
{
    /// <summary>
    /// The sample files and the parser as the program sets it up.
    /// </summary>
    internal static class TestData
    {
        public static string Path(string name) => System.IO.Path.Combine(AppContext.BaseDirectory, "data", name);

        /// <summary>
        /// The CWR validation manager is created first, as the program does, so the CwrParser
        /// assembly is loaded when the parser manager scans for record classes.
        /// </summary>
        public static BradetroEDIParserManager CreateManager() => CreateManager(out _);

        public static BradetroEDIParserManager CreateManager(out CwrValidationManager validationManager)
        {
            validationManager = new CwrValidationManager();
            return new BradetroEDIParserManager();
        }

        public static BradetroEDIParserResult ParseValidated(string name)
        {
            var manager = CreateManager(out var validationManager);
            return manager.Parse(Path(name), false, validationManager);
        }

        public static BradetroEDIParserResult ParseAsync(BradetroEDIParserManager manager, string file, ValidationManagerBase validationManager)
        {
            BradetroEDIParserResult result = null;
            using (var finished = new ManualResetEventSlim())
            {
                manager.ParserFinished += (s, e) => { result = e.theArgument; finished.Set(); };
                Assert.Null(manager.Parse(file, true, validationManager));
                Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));
            }
            return result;
        }
    }
}
