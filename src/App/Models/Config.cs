using System;
using System.IO;
using Plugin.App.Extensions;

namespace Plugin.App.Models
{
    /// <summary>
    /// Stored as Config.xml beside the plug-in's assembly.
    /// </summary>
    public class Config : IConfig
    {
        public bool EnableAdvancedLogging { get; set; }

        public Guid MachineId { get; set; } = Guid.NewGuid();

        public string SchoolApiBaseUrl { get; set; }

        public string ApiToken { get; set; }

        public string IikoDomen { get; set; }

        public int? IikoPort { get; set; }

        public string IikoLogin { get; set; }

        public string IikoPassword { get; set; }

        /// <summary>
        /// The plug-in's folder, where its settings, cache and photos are kept.
        /// </summary>
        public static string Folder => Path.GetDirectoryName(typeof(Config).Assembly.Location);

        private static string FilePath => Path.Combine(Folder, "Config.xml");

        /// <summary>
        /// Writes the defaults first when the file is missing.
        /// </summary>
        public static Config Load()
        {
            if (!File.Exists(FilePath))
            {
                new Config().Save();
            }
            return File.ReadAllText(FilePath).GetObjectFromXML<Config>();
        }

        public void Save() => File.WriteAllText(FilePath, this.ToXML());
    }
}
