// The host's part of iikoFront, to try the plug-in: fills Resto.Front.Api.PluginContext with the
// in-memory front, starts the school server stand-in, saves a Config pointing at it, creates the
// plug-in as iikoFront does and plays the cashier's actions given as arguments.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Plugin;
using Plugin.App.Extensions;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;
using Stubs;
using Order = Stubs.Order;

namespace Example
{
    public class Host : IDisposable
    {
        private const string ApiToken = "example-token";
        private readonly SchoolServer _server;
        private readonly SchoolPlugin _plugin;

        public Host()
        {
            Resto.Front.Api.PluginContext.Operations = Front;
            Resto.Front.Api.PluginContext.Notifications = Front;
            Resto.Front.Api.PluginContext.Log = Front;

            var freePort = new TcpListener(IPAddress.Loopback, 0);
            freePort.Start();
            var port = ((IPEndPoint)freePort.LocalEndpoint).Port;
            freePort.Stop();

            _server = new SchoolServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "school"), port, ApiToken);
            var config = new Config { SchoolApiBaseUrl = $"http://127.0.0.1:{port}/", ApiToken = ApiToken, EnableAdvancedLogging = true };
            config.Save();

            // The first request of a Mono run takes a second or more; made here, it leaves each wait
            // only the plug-in's own handling to cover.
            using (var client = config.GetSchoolWebClient())
            {
                client.DownloadString("children/1001");
            }

            _plugin = new SchoolPlugin();
        }

        public Front Front { get; } = new Front();

        /// <summary>
        /// The order being played.
        /// </summary>
        public Order Order { get; private set; }

        public static void Main(string[] args)
        {
            using (var host = new Host())
            {
                host.Play(args);
            }
        }

        public void Play(params string[] actions)
        {
            for (var i = 0; i < actions.Length; i++)
            {
                if (Order == null || actions[i] == "order")
                {
                    Order = Front.NewOrder();
                }

                switch (actions[i])
                {
                    case "order":
                        break;
                    case "card":
                        Front.SetCard(Order, actions[++i]);
                        break;
                    case "nocard":
                        Order.CustomerIds.Clear();
                        break;
                    case "item":
                        Order.Items.Add(new ProductItem
                        {
                            Product = new Product { Name = actions[++i] },
                            Amount = decimal.Parse(actions[++i], CultureInfo.InvariantCulture),
                            Price = decimal.Parse(actions[++i], CultureInfo.InvariantCulture)
                        });
                        break;
                    case "leave":
                        Front.CurrentOrder = null;
                        break;
                    case "close":
                        Order.Status = OrderStatus.Closed;
                        break;
                    case "change":
                        Front.ReportChanged(Order);
                        break;
                    case "wait":
                        Wait();
                        break;
                    default:
                        throw new ArgumentException($"Неизвестное действие: {actions[i]}");
                }
            }
        }

        /// <summary>
        /// The plug-in handles each order's last change after one quiet second; the rest leaves room
        /// for its handling, slower while a run's code is first loaded.
        /// </summary>
        private void Wait()
        {
            Thread.Sleep(TimeSpan.FromSeconds(3));

            foreach (var order in Front.Orders)
            {
                var externalData = string.Join(", ", order.ExternalData.Select(data => $"{data.Key} = {data.Value}"));
                var queued = PluginContext.OrdersSendQueue.Contains(item => item.Id == order.Id);
                Console.WriteLine($"Заказ {order.Number}: данные [{externalData}], в очереди на отправку: {(queued ? "да" : "нет")}");
            }
        }

        public void Dispose()
        {
            _plugin.Dispose();
            _server.Dispose();
        }
    }
}
