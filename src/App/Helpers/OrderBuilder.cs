/*
 * Copies a front order into the plug-in's own Order model: its id, number and sum, the customer's
 * card and the positions read through extension methods.
 */
using Plugin.App.Extensions;
using Plugin.App.Models;
using Resto.Front.Api.Data.Orders;

namespace Plugin.App.Helpers
{
    public static class OrderBuilder
    {
        /// <summary>
        /// Null when the positions can't be read.
        /// </summary>
        public static Order BuildOrder(IOrder order)
        {
            var positions = order.GetPositions();

            // A null from GetPositions gives no order at all rather than one without positions. An
            // order without a customer gets a null CardNumber.
            return positions == null
                ? null
                : new Order
                {
                    Id = order.Id,
                    Number = order.Number,
                    CardNumber = order.GetCustomer()?.CardNumber,
                    Sum = order.ResultSum,
                    Positions = positions
                };
        }
    }
}
