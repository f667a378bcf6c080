using System.IO;
using Plugin.App.Extensions;
using Plugin.App.Models;

namespace Plugin.App.Clients
{
    public class ImageClient
    {
        private readonly IConfig _config;

        public ImageClient(IConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Downloads the photo into the photos folder beside the plug-in, unless a file of that name
        /// is already there.
        /// </summary>
        public void CachingFile(string url)
        {
            var folder = Directory.CreateDirectory(Path.Combine(Config.Folder, "photos")).FullName;
            var path = Path.Combine(folder, Path.GetFileName(url));

            if (File.Exists(path))
            {
                return;
            }

            using (var client = _config.GetSchoolWebClient())
            {
                client.DownloadFile(url, path);
            }
        }
    }
}
