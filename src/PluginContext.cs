/*
 * Holds the plug-in's shared services in static properties. The SchoolPlugin constructor sets
 * them, and other code reads them from anywhere in the assembly. They stay null until that
 * constructor has run.
 */
using Plugin.App.Clients;
using Plugin.App.Models;
using Plugin.App.Queues;
using Resto.Front.Api;
using Resto.Front.Api.Data.Security;
using Serilog;

namespace Plugin
{
    /// <summary>
    /// Filled by SchoolPlugin when the front creates it.
    /// </summary>
    public static class PluginContext
    {
        public static ILogger Logger { get; internal set; }

        public static IOperationService Operations { get; internal set; }

        public static INotificationService Notifications { get; internal set; }

        /// <summary>
        /// Obtained by pin when the plug-in starts, for front calls that take credentials.
        /// </summary>
        public static ICredentials Credentials { get; internal set; }

        public static ChildClient ChildClient { get; internal set; }

        public static ImageClient ImageClient { get; internal set; }

        public static ICachedQueue<Order> OrdersSendQueue { get; internal set; }
    }
}
