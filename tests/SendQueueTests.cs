/*
 * Exercises the order send queue and the file cache behind it. The two order tests drive a Host
 * through scripted front events and then inspect PluginContext.OrdersSendQueue. The queue and
 * cache tests build CachedQueue and typed caches from CacheBuilder on a fresh temp folder. Every
 * folder is passed through Cleaned first, so the FileCache background clean cannot delete new
 * entries or undo a Clear while the test runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Caching;
using System.Threading;
using Example;
using Plugin;
using Plugin.App.Cache;
using Plugin.App.Models;
using Plugin.App.Queues;
using Xunit;
using Order = Plugin.App.Models.Order;

namespace Tests
{
    public class SendQueueTests
    {
        /// <summary>
        /// A new GUID-named folder under the temp path keeps each test's cache files apart from
        /// other tests and from earlier runs.
        /// </summary>
        private static string NewFolder() => Cleaned(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

        /// <summary>
        /// FileCache cleans a folder it has not cleaned within the interval in the background; that
        /// clean deletes an entry whose policy file is not written yet, and a Clear meanwhile does
        /// nothing. A test uses the folder once the clean is over.
        /// </summary>
        private static string Cleaned(string folder)
        {
            var cacheManager = new FileCache(folder, false, TimeSpan.FromDays(2)).CacheManager;
            // Spins until the last-clean time stored as the cache.lcd system value exists and
            // falls inside the two-day interval. A false return from ReadSysValue means no clean
            // has been recorded yet, so the wait continues.
            SpinWait.SpinUntil(() => cacheManager.ReadSysValue("cache.lcd", out DateTime cleaned) && DateTime.Now - cleaned < TimeSpan.FromDays(2));
            return folder;
        }

        [Fact]
        public void ClosedOrder_QueuedOnceWithItsLines_FractionalAmountKept()
        {
            // The plug-in's own cache folder persists across runs, so it is settled before the
            // Host starts queuing into it.
            Cleaned(Path.Combine(Config.Folder, "cache"));
            using (var host = new Host())
            {
                // The Салат line carries the fractional 1.5 that the last assertion expects as its
                // Amount.
                host.Play("card 1001 item Борщ 1 120 item Хлеб 1 5 item Салат 1.5 80".Split(' '));
                // Marking the second line deleted is why only Борщ and Салат are expected in the
                // queued order.
                host.Order.Items[1].Deleted = true;
                // Several change events follow the close, so a repeated send would show up as a
                // second queue entry that Assert.Single rejects.
                host.Play("change wait close change wait change wait".Split(' '));

                var queued = new List<Order>();
                // Draining the whole queue also collects entries left from earlier runs, so the
                // order is matched by Id.
                while (PluginContext.OrdersSendQueue.Dequeue() is Order item)
                {
                    queued.Add(item);
                }

                var order = Assert.Single(queued, item => item.Id == host.Order.Id);
                Assert.Equal(new[] { "Борщ", "Салат" }, order.Positions.Select(p => p.Name));
                Assert.Equal(1.5m, order.Positions[1].Amount);
            }
        }

        [Fact]
        public void OrderClosed_ThenAnotherChangedWithinASecond_StillQueued()
        {
            Cleaned(Path.Combine(Config.Folder, "cache"));
            using (var host = new Host())
            {
                host.Play("card 1001 item Чай 1 30 close change order card 1002 item Сок 1 40 change wait".Split(' '));

                var first = host.Front.Orders[0];
                // The closed first order must still be queued even though order 1002 was changed
                // right after it.
                Assert.True(PluginContext.OrdersSendQueue.Contains(item => item.Id == first.Id));
            }
        }

        [Fact]
        public void Queue_FirstInFirstOut_KeptAcrossRestart_NullWhenEmpty()
        {
            var builder = new CacheBuilder().SetFolderPath(NewFolder());
            var queue = new CachedQueue<OrderPosition>(builder.GetCache<OrderPosition>());
            // An empty queue is expected to return null from both Peek and Dequeue rather than
            // throw.
            Assert.Null(queue.Peek());
            Assert.Null(queue.Dequeue());

            foreach (var name in new[] { "a", "b", "c" })
            {
                queue.Enqueue(new OrderPosition { Name = name });
            }

            // A second CachedQueue over a cache from the same builder plays the part of a restart
            // and must read the three items from the folder in insertion order.
            var restarted = new CachedQueue<OrderPosition>(builder.GetCache<OrderPosition>());
            Assert.Equal("a", restarted.Peek().Name);
            Assert.Equal(new[] { "a", "b", "c" }, new[] { restarted.Dequeue(), restarted.Dequeue(), restarted.Dequeue() }.Select(p => p.Name));
            Assert.Null(restarted.Dequeue());
        }

        [Fact]
        public void Cache_KeepsRegionsApart_DropsBlankEntries_Clears()
        {
            var folder = NewFolder();
            var first = new CacheBuilder().SetFolderPath(folder).SetRegionName("first").GetCache<OrderPosition>();
            var second = new CacheBuilder().SetFolderPath(folder).SetRegionName("second").GetCache<OrderPosition>();
            first.Set("key", new OrderPosition { Name = "first" });
            second.Set("key", new OrderPosition { Name = "second" });
            // A whitespace-only value is written into region "first" directly through FileCache,
            // bypassing the typed cache, and GetAll is expected to skip it.
            new FileCache(folder, false, TimeSpan.FromDays(2)).Set("blank", " ", DateTimeOffset.Now.AddDays(1), "first");

            Assert.Equal("second", second.Get("key").Name);
            Assert.Equal(new[] { "key" }, first.GetAll().Keys);

            // Clearing one region must leave the other region's entry under the same key
            // untouched.
            first.Clear();
            Assert.Empty(first.GetKeys());
            Assert.True(second.Contains("key"));
        }
    }
}
