namespace Plugin.App.Models
{
    public class Photo
    {
        /// <summary>
        /// Absolute, or relative to SchoolApiBaseUrl.
        /// </summary>
        public string Url { get; set; }
    }
}
