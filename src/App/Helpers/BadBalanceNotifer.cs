/*
 * Compares a pupil's balance with the sum of the order, which is looked up again by its id. When
 * the balance falls short, it puts a warning on the front.
 */
using System;
using Plugin.App.Extensions;
using Plugin.App.Models;

namespace Plugin.App.Helpers
{
    public static class BadBalanceNotifer
    {
        /// <summary>
        /// Warns when the pupil's balance is below the order's sum; a failure is only logged.
        /// </summary>
        public static void TryShowBadBalaceMessage(Guid orderId, Child child)
        {
            try
            {
                var order = PluginContext.Operations.GetOrderById(orderId);

                // Equal values pass: a balance of 120 against a sum of 120 shows nothing, while 50
                // against 120 warns.
                if (child.Balance < order.ResultSum)
                {
                    PluginContext.Operations.AddWarningMessage($"У ученика {child.Name} недостаточно средств: баланс {child.Balance}, сумма заказа {order.ResultSum}");
                }
            }
            catch (Exception e)
            {
                // Any exception, such as one from a null child, ends here, so the caller never
                // sees it.
                PluginContext.Logger.Error(e, "При проверке баланса ученика произошел сбой: {ExMessage}", e.Message);
            }
        }
    }
}
