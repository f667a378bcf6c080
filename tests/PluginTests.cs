/*
 * Checks the plug-in's static pieces one test at a time: logging through PluginContext.Logger
 * while a Host is running, Config saving to and loading from its folder, and two collection
 * extension methods. Tests that need the plug-in running create a Host in a using block so it is
 * disposed when the test ends. The other tests work on Config.Folder or on plain values directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Example;
using Plugin;
using Plugin.App.Extensions;
using Plugin.App.Models;
using Xunit;

// The plug-in and the front's context are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class PluginTests
    {
        [Fact]
        public void Start_LogsThroughIikoSinkByLevel()
        {
            using (var host = new Host())
            {
                PluginContext.Logger.Warning("Внимание {Number}", 1);
                PluginContext.Logger.Error(new InvalidOperationException("сбой"), "Ошибка");
                PluginContext.Logger.Fatal("Авария");

                // Each checked line starts with a level word, and Fatal is expected to appear as
                // ERROR.
                Assert.Contains("INFO Плагин \"SchoolPlugin\" запущен", host.Front.Output);
                Assert.Contains("WARN Внимание 1", host.Front.Output);
                // The exception's type name and message are expected on the same line as the log
                // text.
                Assert.Contains(host.Front.Output, line => line.StartsWith("ERROR Ошибка") && line.Contains("InvalidOperationException: сбой"));
                Assert.Contains("ERROR Авария", host.Front.Output);
            }
        }

        [Fact]
        public void Config_WrittenWithDefaultsWhenMissing_ReadBackWhenPresent()
        {
            // Deleting the file makes the first Load hit the missing-file case, so the second Load
            // reads back what the first wrote, including MachineId.
            File.Delete(Path.Combine(Config.Folder, "Config.xml"));

            var defaults = Config.Load();
            Assert.Equal(defaults.MachineId, Config.Load().MachineId);

            new Config { SchoolApiBaseUrl = "http://localhost:1/", IikoPort = 9080, EnableAdvancedLogging = true }.Save();
            var config = Config.Load();
            Assert.Equal(("http://localhost:1/", 9080, true), (config.SchoolApiBaseUrl, config.IikoPort, config.EnableAdvancedLogging));
        }

        [Fact]
        public void TryIsIndexValid_OnlyBelowTheLengthOfAnArray()
        {
            Assert.True(new[] { 1, 2, 3 }.TryIsIndexValid(2));
            Assert.False(new[] { 1, 2, 3 }.TryIsIndexValid(3));
            // A three-item List still fails at index 0, and so does null.
            Assert.False(new List<int> { 1, 2, 3 }.TryIsIndexValid(0));
            Assert.False(((object)null).TryIsIndexValid(0));
        }

        [Fact]
        public void GetWithoutNull_DropsBlankKeysAndValues()
        {
            // Whitespace-only keys, whitespace-only values and null values are all dropped, which
            // leaves only "a".
            var values = new Dictionary<string, string> { ["a"] = "1", [" "] = "2", ["b"] = " ", ["c"] = null };

            Assert.Equal(new[] { "a" }, values.GetWithoutNull().Keys);
        }
    }
}
