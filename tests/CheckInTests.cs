using System.IO;
using Example;
using Plugin.App.Models;
using Xunit;

namespace Tests
{
    public class CheckInTests
    {
        /// <summary>
        /// The plug-in stores its data under the model's class name, so the key is the text
        /// OrderExternalData.
        /// </summary>
        private const string Key = nameof(OrderExternalData);

        [Fact]
        public void CardOnOpenOrder_StoresPupilAndPhoto_RemovedWithTheCard()
        {
            var photo = Path.Combine(Config.Folder, "photos", "1001.png");
            // Deleting the photo first makes the later File.Exists show that this run fetched it.
            File.Delete(photo);

            using (var host = new Host())
            {
                // One item at 120 gives an order sum of 120. Since no warning is expected, pupil
                // 1001's balance must be at least 120.
                host.Play("card 1001 item Борщ 1 120 change wait".Split(' '));
                Assert.Contains("\"1001\"", host.Order.ExternalData[Key]);
                Assert.True(File.Exists(photo));
                Assert.DoesNotContain(host.Front.Output, line => line.Contains("Предупреждение"));

                host.Play("nocard change wait".Split(' '));
                Assert.Empty(host.Order.ExternalData);
            }
        }

        [Fact]
        public void CardOnOrderNotOnScreen_StoredDirectly()
        {
            using (var host = new Host())
            {
                // leave clears the front's current order before the change, so the front does not
                // refuse the plug-in's write as an edit of an order in use.
                host.Play("card 1001 leave change wait".Split(' '));

                Assert.Contains("\"1001\"", host.Order.ExternalData[Key]);
            }
        }

        [Fact]
        public void CardSwap_StoresNewCard_BlockedMessageShownOnce()
        {
            using (var host = new Host())
            {
                // The third change keeps card 1002, and Assert.Single shows that the blocked
                // message is not repeated for that same card.
                host.Play("card 1001 change wait card 1002 change wait change wait".Split(' '));

                Assert.Contains("\"1002\"", host.Order.ExternalData[Key]);
                Assert.Single(host.Front.Output, line => line == "[SchoolPlugin] Ошибка: Карта ученика Смирнова Анна заблокирована");
            }
        }

        [Fact]
        public void BalanceBelowSum_Warns()
        {
            using (var host = new Host())
            {
                host.Play("card 1003 item Борщ 1 120 change wait".Split(' '));

                // One item at 120 gives the order sum of 120 in the message, above the balance of
                // 50.
                Assert.Contains("[SchoolPlugin] Предупреждение: У ученика Кузнецов Илья недостаточно средств: баланс 50, сумма заказа 120", host.Front.Output);
            }
        }

        [Fact]
        public void UnknownCard_RemovesPupilData_LogsError()
        {
            using (var host = new Host())
            {
                // Card 9999 has no pupil, so the server answers 404. The pupil data stored for
                // card 1001 is expected to be removed.
                host.Play("card 1001 change wait card 9999 change wait".Split(' '));

                Assert.Empty(host.Order.ExternalData);
                Assert.Contains(host.Front.Output, line => line.StartsWith("ERROR При добавлении информации об ученике в заказ") && line.Contains("404"));
            }
        }

        [Fact]
        public void CardRemovedFromOrderNotOnScreen_EditsThatOrderOnly()
        {
            using (var host = new Host())
            {
                host.Play("card 1001 change wait".Split(' '));
                var first = host.Order;
                // order starts a second order, which becomes the front's current one, so the first
                // order is no longer on screen when its card is removed.
                host.Play("order card 1003 change wait".Split(' '));

                first.CustomerIds.Clear();
                host.Front.ReportChanged(first);
                // The single wait gives the plug-in time to handle the first order's change.
                host.Play("wait");

                Assert.Empty(first.ExternalData);
                Assert.Contains("\"1003\"", host.Order.ExternalData[Key]);
            }
        }
    }
}
