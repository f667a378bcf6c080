/*
 * Wrappers for front-screen messages that use Consts.PluginName as the source and a default
 * timeout.
 */
using System;
using Resto.Front.Api;
using Resto.Front.Api.UI;

namespace Plugin.App.Extensions
{
    public static class OperationServiceExtensions
    {
        /// <summary>
        /// When timeout is null, a timeout of five seconds is used. The same rule holds for the
        /// error and warning overloads below.
        /// </summary>
        public static void AddNotificationMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
            => operationService.AddNotificationMessage(message, Consts.PluginName, timeout ?? TimeSpan.FromSeconds(5));

        public static void AddErrorMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
            => operationService.AddErrorMessage(message, Consts.PluginName, timeout ?? TimeSpan.FromSeconds(5));

        public static void AddWarningMessage(
            this IOperationService operationService,
            string message,
            TimeSpan? timeout = null)
            => operationService.AddWarningMessage(message, Consts.PluginName, timeout ?? TimeSpan.FromSeconds(5));
    }
}
