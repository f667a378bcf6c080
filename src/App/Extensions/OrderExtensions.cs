/*
 * Reads the customer and product lines of an iiko order. IsCustomerChanged compares the first
 * customer's card number with the card saved in the order's external data under the key
 * OrderExternalData. OrderChangedHandler writes that data and clears it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Plugin.App.Models;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Extensions
{
    public static class OrderExtensions
    {
        public static bool IsCustomerChanged(this IOrder order)
        {
            var customer = order.GetCustomer();
            
            // The stored JSON is read back as OrderExternalData. The result is null when nothing
            // is stored under the key.
            var checkoutData = PluginContext.Operations.TryGetOrderExternalDataByKey(order, nameof(OrderExternalData))?.GetObjectFromJson<OrderExternalData>();

            // With no customer, the order counts as changed only while old data is still stored,
            // that is, when a customer was removed.
            if (!order.CustomerIds.Any())
                return checkoutData != null;

            // True when nothing was saved yet or the saved card differs. Example: saved "111" and
            // current "222" gives true, while saved "111" and current "111" gives false.
            return (checkoutData == null || checkoutData.PreviousCardNumber.Equals(customer.CardNumber) == false);
        }

        public static bool IsCustomerHaveCardNumber(this IOrder order)
        {
            // The null and empty checks come first, so GetCustomer is reached only when there is a
            // customer id.
            return order.CustomerIds != null && order.CustomerIds.Any() && !string.IsNullOrEmpty(order.GetCustomer().CardNumber);
        }

        public static IClient GetCustomer(this IOrder order)
        {
            // Only the first customer id is used. Any further customers on the order are ignored.
            return order.CustomerIds?.Count > 0 
                ? PluginContext.Operations.GetClientById(order.CustomerIds.First()) 
                : null;
        }

        /// <summary>
        /// Получить список позиций в заказе
        /// </summary>
        /// <param name="order">Заказ</param>
        public static List<OrderPosition> GetPositions(this IOrder order)
        {
            try
            {
                var positions = new List<OrderPosition>();

                // Deleted items are skipped. Items that are not products are logged and left out.
                foreach (var item in order.Items.Where(i => !i.Deleted))
                {
                    if (item is IOrderProductItem product)
                    {
                        var position = new OrderPosition
                        {
                            Amount = product.Amount,
                            Name = product.Product?.Name,
                            Id = product.Id,
                            Sum = product.ResultSum,
                        };
                        positions.Add(position);
                    }
                    else
                    {
                        PluginContext.Logger.Warning("Не удалось обработать позицию {@Position} в заказе", item);
                    }

                }
                return positions;
            }
            catch (Exception e)
            {
                PluginContext.Logger.Error(e, "Произошел сбой при получунении позиций из заказа: {ExMessage}", e.Message);
                // A failure returns null rather than an empty list, so callers have to handle
                // null.
                return null;
            }
        }
    }
}
