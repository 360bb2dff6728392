using Microsoft.Win32;
using MvaAppApiShared.Info;
using MvaAppApiShared.Services;
using MvaAppNetFrameworkShared.Services;
using MvaAppShared.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The tests change the working directory and share the registry store, so none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MvaAppNetFrameworkShared.Tests
{
    /// <summary>
    /// Each test runs in a new temporary working directory, over an emptied registry store in the
    /// temporary HOME (Mono reads MONO_REGISTRY_PATH when the registry is first used).
    /// </summary>
    public abstract class TestSandbox : IDisposable, ILoggerService, IMvaApplicationInfoHolder
    {
        // HOME, and with it HKEY_CURRENT_USER, is set by test.runsettings before the test host starts.
        private static readonly string _root = Environment.GetEnvironmentVariable("HOME");
        private readonly string _previousDirectory = Environment.CurrentDirectory;

        protected readonly List<string> _logged = new List<string>();
        protected readonly string _directory = Path.Combine(_root, Guid.NewGuid().ToString("N"));
        protected readonly RegistryService _registryService = new RegistryService();
        protected readonly FileService _fileService;

        static TestSandbox()
        {
            // Emptying the registry store is safe only in that temporary HOME, under Mono.
            if (Type.GetType("Mono.Runtime") == null || Path.GetFileName(_root) != "mva-app-net-framework-shared-tests")
            {
                throw new InvalidOperationException("Run the tests under Mono with tests/test.runsettings");
            }
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(_root, "registry"));
            // The stand-in for reg.exe, from stubs/ beside tests/ (the tests run in tests/bin/<configuration>/net48).
            var stubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs"));
            Environment.SetEnvironmentVariable("PATH", stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        protected TestSandbox()
        {
            Directory.CreateDirectory(_directory);
            Environment.CurrentDirectory = _directory;
            foreach (var hive in new[] { RegistryHive.LocalMachine, RegistryHive.CurrentUser })
            {
                var baseKey = RegistryKey.OpenBaseKey(hive, RegistryView.Default);
                foreach (var name in baseKey.GetSubKeyNames())
                {
                    baseKey.DeleteSubKeyTree(name);
                }
            }
            _fileService = new FileService(this);
        }

        public static readonly IMvaAppInfo FirstApp = new TestApp("Contoso.First_8wekyb3d8bbwe!App", "First");
        public static readonly IMvaAppInfo SecondApp = new TestApp("Contoso.Second_8wekyb3d8bbwe!App", "Second");

        public IEnumerable<IMvaAppInfo> MvaAppInfos => new[] { FirstApp, SecondApp };

        public void Log(string message, MessageSeverity severity = MessageSeverity.Debug)
        {
            _logged.Add($"{severity}: {message}");
        }

        protected void setValue(RegistryHive hive, string keyPath, string name, object value, RegistryValueKind kind)
        {
            _registryService.CreateKey(hive, keyPath);
            _registryService.SetValue(hive, keyPath, name, value, kind);
        }

        protected bool wasLogged(MessageSeverity severity, string text)
        {
            return _logged.Any(x => x.StartsWith(severity + ": ") && x.Contains(text));
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = _previousDirectory;
            Directory.Delete(_directory, true);
        }
    }
}
