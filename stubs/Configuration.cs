// Stand-in for the platform's framework (BrariVan.Core.Configuration), which can't be had here.
// Each configuration is a plain file of Name=Value lines beside the program.
using System;
using System.Collections.Generic;
using System.IO;

using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// Named string values.
    /// </summary>
    public class ConfigurationSection
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        /// <summary>
        /// The value of that name, null where there is none.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return _values.TryGetValue(name, out value) ? value : null;
            }
            set
            {
                _values[name] = value;
            }
        }

        internal IEnumerable<KeyValuePair<string, string>> Values
        {
            get
            {
                return _values;
            }
        }
    }

    /// <summary>
    /// Reads and saves a component's local, remote and default configuration.
    /// </summary>
    public static class RampComponentConfiguration
    {
        public static ConfigurationSection GetComponentConfiguration(string componentName)
        {
            return Read(componentName + ".config");
        }

        public static ConfigurationSection GetComponentRemoteConfiguration(string componentName)
        {
            return Read(componentName + ".remote.config");
        }

        public static ConfigurationSection GetComponentConfigurationDefault(string componentName)
        {
            return Read(componentName + ".default.config");
        }

        public static void SaveComponentConfiguration(string componentName, ConfigurationSection section)
        {
            Write(componentName + ".config", section);
        }

        public static void SaveComponentRemoteConfiguration(string componentName, ConfigurationSection section)
        {
            Write(componentName + ".remote.config", section);
        }

        /// <summary>
        /// An empty section where there is no file.
        /// </summary>
        private static ConfigurationSection Read(string fileName)
        {
            ConfigurationSection section = new ConfigurationSection();
            string path = Path.Combine(AppContext.BaseDirectory, fileName);
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    int separator = line.IndexOf('=');
                    if (separator > 0)
                    {
                        section[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                    }
                }
            }
            return section;
        }

        private static void Write(string fileName, ConfigurationSection section)
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in section.Values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(Path.Combine(AppContext.BaseDirectory, fileName), lines);
        }
    }

    /// <summary>
    /// Where a component is deployed; each value is read from its configuration at each access.
    /// </summary>
    public class ComponentDeploymentSpec
    {
        private readonly string _componentName;

        public ComponentDeploymentSpec(string componentName)
        {
            _componentName = componentName;
        }

        public string ImplementationClass
        {
            get
            {
                return RampComponentConfiguration.GetComponentConfiguration(_componentName)["ImplementationClass"];
            }
        }

        public string ObserverClass
        {
            get
            {
                return RampComponentConfiguration.GetComponentConfiguration(_componentName)["ObserverClass"];
            }
        }
    }

    /// <summary>
    /// The configuration that a component shares with others, bound to the component's name.
    /// </summary>
    public class OtherComponentConfiguration
    {
        protected readonly string _componentName;

        public OtherComponentConfiguration(string componentName)
        {
            _componentName = componentName;
        }
    }

    public static class CacheConfigurationValues
    {
        /// <summary>
        /// The folder under which components keep their client-side cache; the program sets it before first use.
        /// </summary>
        public static string ClientDataCacheRootPath { get; set; }
    }

    public sealed class ConfigurationErrorCode : ErrorCode
    {
        [DefaultErrorMessage("Configuration bootstrap error: {0}")]
        public static readonly ConfigurationErrorCode ConfigurationBoostrapError = new ConfigurationErrorCode("Core.Configuration.001");

        private ConfigurationErrorCode(string code) : base(code)
        {
        }
    }

    [Serializable]
    public class ConfigurationException : BaseException
    {
        public ConfigurationException(ConfigurationErrorCode code, params object[] parameters)
            : base(code, parameters)
        {
        }
    }
}
