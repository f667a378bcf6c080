/*
 * One line of an order as queued for the school server.
 */
using System;

namespace Plugin.App.Models
{
    public class OrderPosition
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public decimal Amount { get; set; }

        public decimal Sum { get; set; }
    }
}
