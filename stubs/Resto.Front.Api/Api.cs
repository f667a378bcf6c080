// Stand-in for Resto.Front.Api, the iikoFront plug-in SDK: only the members this plug-in calls.
using System;
using Resto.Front.Api.Data.Brd;
using Resto.Front.Api.Data.Common;
using Resto.Front.Api.Data.Orders;
using Resto.Front.Api.Data.Security;
using Resto.Front.Api.UI;

namespace Resto.Front.Api
{
    /// <summary>
    /// The host creates the plug-in with its parameterless constructor and disposes it on unload.
    /// </summary>
    public interface IFrontPlugin : IDisposable
    {
    }

    /// <summary>
    /// Set by the host before it creates the plug-in.
    /// </summary>
    public static class PluginContext
    {
        public static IOperationService Operations { get; set; }

        public static INotificationService Notifications { get; set; }

        public static ILog Log { get; set; }
    }

    public interface IOperationService
    {
        void AddNotificationMessage(string message, string source, TimeSpan timeout);

        void AddErrorMessage(string message, string source, TimeSpan timeout);

        void AddWarningMessage(string message, string source, TimeSpan timeout);

        ICredentials AuthenticateByPin(string pin);

        IClient GetClientById(Guid id);

        IOrder GetOrderById(Guid id);

        string TryGetOrderExternalDataByKey(IOrder order, string key);

        void AddOrderExternalData(string key, string value, bool isPublic, IOrder order, ICredentials credentials);

        void DeleteOrderExternalData(string key, IOrder order, ICredentials credentials);

        void TryEditCurrentOrder(Action<(IOrder order, IOperationService os, IViewManager vm)> edit);
    }

    public interface INotificationService
    {
        IObservable<EntityChangedEventArgs<IOrder>> OrderChanged { get; }
    }

    public interface ILog
    {
        void Info(string message);

        void Warn(string message);

        void Error(string message);
    }
}

namespace Resto.Front.Api.Exceptions
{
    public class EntityAlreadyInUseException : Exception
    {
    }
}

namespace Resto.Front.Api.UI
{
    public interface IViewManager
    {
    }
}

namespace Resto.Front.Api.Extensions
{
    // OrderChangedHandler imports this namespace and uses nothing from it.
    internal static class Namespace
    {
    }
}
