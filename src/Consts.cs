/*
 * Compile-time constants for the plugin's names, license module id, default user PIN, pay type
 * key, logging endpoints and release labels. Being const, the values are copied into calling code
 * at compile time, so changing one means rebuilding that code.
 */
namespace Plugin
{
    public static class Consts
    {
        public const int PluginLicenseModuleId = 21016318;
        
        public const string ProjectName = "iiko-school";
        /// <summary>
        /// Used by OperationServiceExtensions as the source label on every front-screen message.
        /// </summary>
        public const string PluginName = "SchoolPlugin";
        public const string SourceName = "iiko-school-plugin";
        
        public const string IikoUserPin = "000000";
        
        public const string IikoPayTypeKey = "72384";

        public const string SentryDsn = "https://public_key@sentry.example/1";
        
        public const string ElkUrl = "https://logs.example";

        public const string ReleaseVersion = "0.13.1.32";
        
        public const string ReleaseType = "dev";
    }
}
