/*
 * Checks that a configuration saved through Metadata.SaveConfiguration or through
 * Metadata.ConfigurationManager.SaveConfiguration reads back through Metadata.Configuration. It
 * also checks that the remote configuration is kept apart from the local one. The assembly
 * attribute turns off parallel test runs for every test class in the assembly.
 */
using System;

using BrariVan.Core.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Core.Metadata.Tests
{
    public class ConfigurationTests
    {
        [Fact]
        public void SavedConfigurationIsReadBack()
        {
            // Kept so that the finally block can write the earlier values back for the tests that
            // read this configuration later.
            ConfigurationSection original = Metadata.Configuration;
            try
            {
                ConfigurationSection section = Metadata.Configuration;
                section["Setting"] = "through Metadata";
                Metadata.SaveConfiguration(section);
                Assert.Equal("through Metadata", Metadata.Configuration["Setting"]);

                // The same section object is changed again and saved by the second route, so the
                // second assertion sees only that route's value.
                section["Setting"] = "through the manager";
                Metadata.ConfigurationManager.SaveConfiguration(section);
                Assert.Equal("through the manager", Metadata.Configuration["Setting"]);
            }
            finally
            {
                Metadata.SaveConfiguration(original);
            }
        }

        [Fact]
        public void SavedRemoteConfigurationIsReadBack()
        {
            ConfigurationSection section = new ConfigurationSection();
            section["Remote"] = "value";
            Metadata.SaveRemoteConfiguration(section);
            Assert.Equal("value", Metadata.RemoteConfiguration["Remote"]);
            // A value saved remotely must not appear in the local configuration.
            Assert.Null(Metadata.Configuration["Remote"]);
        }
    }
}
