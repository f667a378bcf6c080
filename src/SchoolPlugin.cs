/*
 * Builds the plug-in's services when the front creates it. It loads Config, writing defaults if
 * the file is absent, and points the logger at the front's log. It then copies the front's
 * services, authenticates by pin, and creates the school clients and an orders send queue kept in
 * the cache folder. The order change handler starts last. Dispose stops that handler and logs the
 * stop.
 */
using System.IO;
using Plugin.App.Cache;
using Plugin.App.Clients;
using Plugin.App.Extensions;
using Plugin.App.Handlers.IikoNotifications;
using Plugin.App.Models;
using Plugin.App.Queues;
using Resto.Front.Api;
using Serilog;

namespace Plugin
{
    /// <summary>
    /// iikoFront creates it after filling its own PluginContext and disposes it on unload.
    /// </summary>
    public class SchoolPlugin : IFrontPlugin
    {
        private readonly OrderChangedHandler _orderChangedHandler;

        public SchoolPlugin()
        {
            var config = Config.Load();
            var cacheBuilder = new CacheBuilder()
                .SetFolderPath(Path.Combine(Config.Folder, "cache"))
                .SetRegionName(nameof(PluginContext.OrdersSendQueue));

            // IikoSink writes through Resto.Front.Api.PluginContext.Log, so the front must have
            // set that before this constructor runs.
            PluginContext.Logger = new LoggerConfiguration().WriteTo.IikoSink().CreateLogger();
            PluginContext.Operations = Resto.Front.Api.PluginContext.Operations;
            PluginContext.Notifications = Resto.Front.Api.PluginContext.Notifications;
            // Uses the operations copied just above, so this line must follow them.
            PluginContext.Credentials = PluginContext.Operations.AuthenticateByPin(Consts.IikoUserPin);
            PluginContext.ChildClient = new ChildClient(config);
            PluginContext.ImageClient = new ImageClient(config);

            // Cache calls are logged only with advanced logging.
            if (config.EnableAdvancedLogging)
            {
                cacheBuilder.SetLogger(PluginContext.Logger);
            }
            // The queue's region is the name OrdersSendQueue, so after a restart the same cache
            // folder still holds the queued orders.
            PluginContext.OrdersSendQueue = new CachedQueue<Order>(cacheBuilder.GetCache<Order>());

            // Created last, once every PluginContext property it could use is set.
            _orderChangedHandler = new OrderChangedHandler();
            PluginContext.Logger.Information("Плагин {PluginName} запущен", Consts.PluginName);
        }

        public void Dispose()
        {
            _orderChangedHandler.Dispose();
            PluginContext.Logger.Information("Плагин {PluginName} остановлен", Consts.PluginName);
        }
    }
}
