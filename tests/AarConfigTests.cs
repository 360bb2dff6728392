/*
 * Tests that AarConfigService writes keyword activation models to the AAR config file and reads
 * them back, skipping unusable lines, and that ModelsConfigValidator accepts or rejects sets of
 * models. The sandbox itself is passed for several constructor arguments, and the tests write the
 * config file straight under its fixed path.
 */
using MvaAppApiShared.Info;
using MvaAppApiShared.Services;
using MvaAppApiShared.Settings;
using MvaAppNetFrameworkShared.Models;
using MvaAppNetFrameworkShared.Services;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

namespace MvaAppNetFrameworkShared.Tests
{
    public class AarConfigTests : TestSandbox
    {
        // On this machine the fixed Windows path is one file name in the working directory.
        private const string _aarConfigFile = @"C:\aarlog\aarconfig.txt";

        private readonly AarConfigService _aarConfigService;

        public AarConfigTests()
        {
            // Built over the sandbox's file and registry services, with a KnownRegsHandler over
            // the same registry.
            _aarConfigService = new AarConfigService(this, _fileService, _registryService, new KeywordActivationModelHelper(), this, new KnownRegsHandler(this, _registryService));
        }

        /// <summary>
        /// Builds one app-to-model pairing; the display name defaults to "Hey", so only the
        /// validator test of names passes one.
        /// </summary>
        private static MvaAppConfiguration config(IMvaAppInfo app, string guid, string culture, string displayName = "Hey")
        {
            return new MvaAppConfiguration
            {
                Application = app,
                Model = new KeywordActivationModel { DisplayName = displayName, Guid = guid, CultureInfo = new CultureInfo(culture) }
            };
        }

        [Fact]
        public void WrittenModelsAreReadBack()
        {
            // The file already holds a line, so the update is checked against an existing file,
            // not only a new one.
            File.WriteAllText(_aarConfigFile, "old line");

            _aarConfigService.UpdateKeywordActivationModels(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, "{guid-2}", "de-DE") });
            var read = _aarConfigService.ReadCurrentConfiguration().ToArray();

            Assert.Equal(new[] { FirstApp, SecondApp }, read.Select(x => x.Application));
            Assert.Equal(new[] { "{guid-1}", "{guid-2}" }, read.Select(x => x.Model.Guid));
            Assert.Equal(new[] { "en-US", "de-DE" }, read.Select(x => x.Model.CultureInfo.Name));
        }

        [Fact]
        public void ReadingSkipsBadLinesAndGivesNullWithoutAFile()
        {
            // With no file at all the result is null, not an empty sequence.
            Assert.Null(_aarConfigService.ReadCurrentConfiguration());

            // Only the last of these four lines is read: the first names an unknown app, the
            // second has four fields instead of five, the third has a language that is not a
            // number; 1031 in the last gives de-DE.
            File.WriteAllLines(_aarConfigFile, new[]
            {
                "Hey,{guid-1},1033,Unknown_8wekyb3d8bbwe!App,Unknown",
                "Hey,{guid-1},1033," + FirstApp.ApplicationUserModelId,
                "Hey,{guid-1},not-a-number," + FirstApp.ApplicationUserModelId + ",First",
                "Hey,{guid-2},1031," + SecondApp.ApplicationUserModelId + ",Second",
            });

            var read = _aarConfigService.ReadCurrentConfiguration().Single();

            // The app read is the sandbox's own SecondApp instance, not an equal copy.
            Assert.Same(SecondApp, read.Application);
            Assert.Equal("de-DE", read.Model.CultureInfo.Name);
        }

        [Fact]
        public void AnInvalidModelLeavesTheFileAsItWas()
        {
            File.WriteAllText(_aarConfigFile, "kept");

            // The null GUID makes the second model invalid, and the valid first one is not written
            // either, so nothing changes.
            _aarConfigService.UpdateKeywordActivationModels(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, null, "en-US") });

            Assert.Equal("kept", File.ReadAllText(_aarConfigFile));
        }

        [Fact]
        public void ValidationFailsOnDuplicatedAppsSharedModelsInvalidModelsAndMixedLanguages()
        {
            var validator = new ModelsConfigValidator(this, new KeywordActivationModelHelper());

            Assert.True(validator.ValidateModelsConfiguration(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, "{guid-2}", "en-US") }));
            Assert.True(validator.ValidateModelsConfiguration(new MvaAppConfiguration[0]));
            Assert.False(validator.ValidateModelsConfiguration(new[] { config(FirstApp, "{guid-1}", "en-US"), config(FirstApp, "{guid-2}", "en-US") }));
            Assert.False(validator.ValidateModelsConfiguration(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, "{guid-1}", "en-US") }));
            // A display name holding a comma, the file's field separator, is rejected.
            Assert.False(validator.ValidateModelsConfiguration(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, "{guid-2}", "en-US", "Hey, you") }));
            // Distinct apps and GUIDs still fail when the languages differ.
            Assert.False(validator.ValidateModelsConfiguration(new[] { config(FirstApp, "{guid-1}", "en-US"), config(SecondApp, "{guid-2}", "de-DE") }));
        }
    }
}
