/*
 * Listens to iiko order-change notifications, throttled per order. When the first customer has a
 * card number, it records that card in the order's external data and prefetches the child's
 * photos. It shows blocked-card and balance messages, then queues a closed order once for sending.
 * When there is no card, it removes stored external data. CompletedOrders is static, so it is
 * shared by all instances for the life of the process. Dispose ends the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Plugin.App.Extensions;
using Plugin.App.Helpers;
using Plugin.App.Models;
using Polly;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Exceptions;
using Resto.Front.Api.Extensions;

namespace Plugin.App.Handlers.IikoNotifications
{
    public class OrderChangedHandler : IDisposable
    {
        private static readonly HashSet<Guid> OrdersWithIikoPayment = new HashSet<Guid>();
        /// <summary>
        /// Ids of closed orders already queued. Nothing in this class removes ids, so the set grows
        /// for the life of the process.
        /// </summary>
        private static readonly HashSet<Guid> CompletedOrders = new HashSet<Guid>();

        /// <summary>
        /// Holds the Rx subscription so Dispose can stop notifications.
        /// </summary>
        private IDisposable subscription;
        internal OrderChangedHandler()
        {
            // Each order is throttled on its own: only its last change after one quiet second is
            // passed on, so a burst of edits yields a single event for each order.
            subscription = PluginContext
                                .Notifications
                                .OrderChanged
                                .GroupBy(change => change.Entity.Id)
                                .SelectMany(changes => changes.Throttle(TimeSpan.FromSeconds(1)))
                                .Subscribe(OrderChangedHandle);
        }

        /// <summary>
        /// Every exception is caught and logged, so a failure on one order does not escape into the
        /// subscriber and end the subscription.
        /// </summary>
        private void OrderChangedHandle(EntityChangedEventArgs<IOrder> arg)
        {
            try
            {
                var order = arg.Entity;

                // Check-in runs before close handling, so a closed order with a card still gets
                // its card recorded and messages shown.
                if (order.IsCustomerHaveCardNumber())
                {
                    CheckInHandle(order);
                    CloseOrderHandle(order);
                    return;
                }

                // Removing the data means a later card on this order is seen as a change by
                // IsCustomerChanged.
                TryClearOrderAdditionalData(order);
            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, "При проверке чекина пользователя произошел сбой: {ExMessage}", e.Message);
            }
        }

        private void TryClearOrderAdditionalData(IOrder order)
        {
            try
            {
                // The edit session is opened only when data exists, so orders without it are not
                // edited.
                if (PluginContext.Operations.TryGetOrderExternalDataByKey(order, nameof(OrderExternalData)) != null)
                {
                    // The edit goes through the editing session (os), on the order passed in.
                    PluginContext.Operations.TryEditCurrentOrder((value) =>
                    {
                        value.os.DeleteOrderExternalData(nameof(OrderExternalData), order, PluginContext.Credentials);
                    });
                }

            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, "При удалении дополнительной информации из заказа произошел сбой: {ExMessage}", e.Message);
            }
        }

        /// <summary>
        /// Any exception is retried 100 times, one second apart, which is up to 101 attempts and
        /// about 100 seconds of blocking. When the order is in use, the write goes through the
        /// current editing session instead. An exception from that fallback also reaches Polly and
        /// is retried. The final failure is only logged.
        /// </summary>
        private void AddOrderAdditionalData(IOrder order, OrderExternalData extChild)
        {
            try
            {
                Policy
                    .Handle<Exception>()
                    .WaitAndRetry(100, _ => TimeSpan.FromSeconds(1))
                    .Execute(() =>
                    {
                        try
                        {
                            PluginContext
                                .Operations
                                .AddOrderExternalData(
                                    nameof(OrderExternalData),
                                    extChild.ToJson(),
                                    true,
                                    order,
                                    PluginContext.Credentials);

                            PluginContext
                                .Logger?
                                .Information("Add external data to order [{0}/{1}]: \r\n{2}", order.Number, order.Id,
                                    extChild.ToJson());
                        }
                        catch (EntityAlreadyInUseException)
                        {
                            PluginContext.Operations.TryEditCurrentOrder((value) =>
                            {
                                value.os.AddOrderExternalData(
                                    nameof(OrderExternalData),
                                    extChild.ToJson(),
                                    true,
                                    order,
                                    PluginContext.Credentials);

                                PluginContext
                                    .Logger?
                                    .Information("Add external data to order [{0}/{1}]: \r\n{2}", order.Number, order.Id,
                                        extChild.ToJson());

                            });
                        }
                    });
            }
            catch (Exception e)
            {
                PluginContext.Logger?.Error(e, e.Message);
            }

        }

        private void CheckInHandle(IOrder order)
        {
            try
            {
                PluginContext.Logger?.Information("revision order: {0}", order.Revision);

                // The child is looked up by the first customer's card. The same object is used for
                // the photo, blocked-card and balance steps.
                var child = PluginContext.ChildClient.GetChild(order
                    .GetCustomer()
                    .CardNumber);

                // Проверяем смену карты
                if (order.IsCustomerChanged())
                {
                    // The new data records the current card, so the next notification compares
                    // against it.
                    var extChild = new OrderExternalData { PreviousCardNumber = order.GetCustomer().CardNumber };

                    var externalData = PluginContext.Operations.TryGetOrderExternalDataByKey(order, nameof(OrderExternalData));

                    if (externalData != null)
                    {
                        var extData = externalData.GetObjectFromJson<OrderExternalData>();
                        // Data is written when nothing is stored or the stored card differs from
                        // the current one.
                        if (extChild.PreviousCardNumber != extData.PreviousCardNumber)
                            AddOrderAdditionalData(order, extChild);
                    }
                    else
                    {
                        AddOrderAdditionalData(order, extChild);
                    }

                    // Эвристика для загрузки фотографий пользователей
                    child
                        .Photos
                        .Select(p => p.Url)
                        .ToList()
                        .ForEach((url) => { PluginContext.ImageClient.CachingFile(url); });

                    // The blocked-card message appears only when the card changes, while the
                    // balance check below runs on every throttled change.
                    CardBlockedNotifer
                        .ShowCardBlockedMessage(child);
                }

                BadBalanceNotifer.TryShowBadBalaceMessage(order.Id, child);
            }
            catch (Exception e)
            {
                // Clearing the data makes IsCustomerChanged true on the next change, so check-in
                // is tried again.
                TryClearOrderAdditionalData(order);
                PluginContext.Logger?.Error(e, "При добавлении информации об ученике в заказ, произошел сбой: {ExMessage}", e.Message);
            }
        }

        private void CloseOrderHandle(IOrder order)
        {
            try
            {
                if (order.Status == OrderStatus.Closed)
                {
                    // Later notifications for an order that is already closed and queued are
                    // ignored.
                    if (CompletedOrders.Contains(order.Id))
                    {
                        return;
                    }

                    var item = OrderBuilder.BuildOrder(order);
                    // When BuildOrder gives null, the id is not recorded, so a later change of the
                    // closed order tries again.
                    if (item != null)
                    {
                        PluginContext
                            .OrdersSendQueue
                            .Enqueue(item);
                        // The id is recorded only after Enqueue, so if Enqueue throws, a later
                        // notification queues the order again.
                        CompletedOrders.Add(order.Id);
                    }
                }
            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, "При добавлении заказ в очередь для отправки на сервер произошел сбой: {ExMessage}", e.Message);
            }
        }

        public void Dispose()
        {
            // The static order sets are kept after disposal.
            subscription.Dispose();
        }
    }
}
