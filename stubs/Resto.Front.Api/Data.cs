// Stand-in for the data types of Resto.Front.Api, the iikoFront plug-in SDK: only the members this
// plug-in calls.
using System;
using System.Collections.Generic;

namespace Resto.Front.Api.Data.Orders
{
    public enum OrderStatus
    {
        New,
        Closed
    }

    public interface IOrder
    {
        Guid Id { get; }

        int Number { get; }

        int Revision { get; }

        OrderStatus Status { get; }

        IReadOnlyList<Guid> CustomerIds { get; }

        IReadOnlyList<IOrderItem> Items { get; }

        decimal ResultSum { get; }
    }

    public interface IOrderItem
    {
        bool Deleted { get; }
    }

    public interface IOrderProductItem : IOrderItem
    {
        Guid Id { get; }

        decimal Amount { get; }

        IProduct Product { get; }

        decimal ResultSum { get; }
    }

    public interface IProduct
    {
        string Name { get; }
    }
}

namespace Resto.Front.Api.Data.Brd
{
    public interface IClient
    {
        string CardNumber { get; }
    }
}

namespace Resto.Front.Api.Data.Common
{
    public class EntityChangedEventArgs<T> : EventArgs
    {
        public EntityChangedEventArgs(T entity)
        {
            Entity = entity;
        }

        public T Entity { get; }
    }
}

namespace Resto.Front.Api.Data.Security
{
    public interface ICredentials
    {
    }
}
