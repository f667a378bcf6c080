using System;
using System.Collections.Generic;

namespace Plugin.App.Models
{
    /// <summary>
    /// A closed order as queued for the school server.
    /// </summary>
    public class Order
    {
        public Guid Id { get; set; }

        public int Number { get; set; }

        public string CardNumber { get; set; }

        public decimal Sum { get; set; }

        public List<OrderPosition> Positions { get; set; }
    }
}
