// The in-memory iikoFront stand-in: clients, orders with their external data, the order open on the
// edit screen, and the messages and log lines, written to the console and to Output as they happen.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using Resto.Front.Api;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.UI;

namespace Stubs
{
    public class Front : IOperationService, INotificationService, ILog
    {
        private readonly Subject<EntityChangedEventArgs<IOrder>> _orderChanged = new Subject<EntityChangedEventArgs<IOrder>>();
        private bool _editing;

        public List<Client> Clients { get; } = new List<Client>();

        public List<Order> Orders { get; } = new List<Order>();

        /// <summary>
        /// The order open on the edit screen: edits from outside TryEditCurrentOrder find it in use.
        /// </summary>
        public Order CurrentOrder { get; set; }

        public List<string> Output { get; } = new List<string>();

        public IObservable<EntityChangedEventArgs<IOrder>> OrderChanged => _orderChanged;

        public Order NewOrder()
        {
            var order = new Order { Number = Orders.Count + 1 };
            Orders.Add(order);
            return CurrentOrder = order;
        }

        /// <summary>
        /// The client with that card, created if new, becomes the order's only customer.
        /// </summary>
        public void SetCard(Order order, string cardNumber)
        {
            var client = Clients.FirstOrDefault(c => c.CardNumber == cardNumber);
            if (client == null)
            {
                Clients.Add(client = new Client { CardNumber = cardNumber });
            }
            order.CustomerIds.Clear();
            order.CustomerIds.Add(client.Id);
        }

        public void ReportChanged(Order order)
        {
            order.Revision++;
            _orderChanged.OnNext(new EntityChangedEventArgs<IOrder>(order));
        }

        /// <summary>
        /// The timeout is ignored here and the message is only written out, while iikoFront shows
        /// it on screen for that time.
        /// </summary>
        public void AddNotificationMessage(string message, string source, TimeSpan timeout) => Write($"[{source}] Уведомление: {message}");

        public void AddErrorMessage(string message, string source, TimeSpan timeout) => Write($"[{source}] Ошибка: {message}");

        public void AddWarningMessage(string message, string source, TimeSpan timeout) => Write($"[{source}] Предупреждение: {message}");

        public void Info(string message) => Write("INFO " + message);

        public void Warn(string message) => Write("WARN " + message);

        public void Error(string message) => Write("ERROR " + message);

        public ICredentials AuthenticateByPin(string pin) => new Credentials();

        public IClient GetClientById(Guid id) => Clients.First(c => c.Id == id);

        public IOrder GetOrderById(Guid id) => Orders.First(o => o.Id == id);

        public string TryGetOrderExternalDataByKey(IOrder order, string key)
            => ExternalData(order).TryGetValue(key, out var value) ? value : null;

        public void AddOrderExternalData(string key, string value, bool isPublic, IOrder order, ICredentials credentials)
        {
            if (!_editing && order.Id == CurrentOrder?.Id)
            {
                throw new EntityAlreadyInUseException();
            }
            ExternalData(order)[key] = value;
        }

        public void DeleteOrderExternalData(string key, IOrder order, ICredentials credentials) => ExternalData(order).Remove(key);

        public void TryEditCurrentOrder(Action<(IOrder order, IOperationService os, IViewManager vm)> edit)
        {
            if (CurrentOrder == null)
            {
                return;
            }
            _editing = true;
            try
            {
                // This stub passes the view manager as null, while iikoFront supplies one.
                edit((CurrentOrder, this, null));
            }
            finally
            {
                _editing = false;
            }
        }

        private Dictionary<string, string> ExternalData(IOrder order) => Orders.First(o => o.Id == order.Id).ExternalData;

        private void Write(string line)
        {
            lock (Output)
            {
                Output.Add(line);
            }
            Console.WriteLine(line);
        }
    }

    public class Client : IClient
    {
        public Guid Id { get; } = Guid.NewGuid();

        public string CardNumber { get; set; }
    }

    public class Order : IOrder
    {
        public Guid Id { get; } = Guid.NewGuid();

        public int Number { get; set; }

        public int Revision { get; set; }

        public OrderStatus Status { get; set; }

        public List<Guid> CustomerIds { get; } = new List<Guid>();

        public List<ProductItem> Items { get; } = new List<ProductItem>();

        public decimal ResultSum => Items.Where(i => !i.Deleted).Sum(i => i.ResultSum);

        public Dictionary<string, string> ExternalData { get; } = new Dictionary<string, string>();

        IReadOnlyList<Guid> IOrder.CustomerIds => CustomerIds;

        IReadOnlyList<IOrderItem> IOrder.Items => Items;
    }

    public class ProductItem : IOrderProductItem
    {
        public Guid Id { get; } = Guid.NewGuid();

        public bool Deleted { get; set; }

        public decimal Amount { get; set; }

        public decimal Price { get; set; }

        public IProduct Product { get; set; }

        public decimal ResultSum => Amount * Price;
    }

    public class Product : IProduct
    {
        public string Name { get; set; }
    }

    public class Credentials : ICredentials
    {
    }
}
