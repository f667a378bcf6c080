using System;
using Serilog.Core;
using Serilog.Events;

namespace Plugin.App.LogEventSinks
{
    /// <summary>
    /// Writes each event, with its exception, to the front's log: Error and Fatal to Error, Warning
    /// to Warn, the rest to Info.
    /// </summary>
    public class IikoSink : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        public IikoSink(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var log = Resto.Front.Api.PluginContext.Log;
            var message = logEvent.RenderMessage(_formatProvider);
            if (logEvent.Exception != null)
            {
                message += Environment.NewLine + logEvent.Exception;
            }

            switch (logEvent.Level)
            {
                case LogEventLevel.Error:
                case LogEventLevel.Fatal:
                    log.Error(message);
                    break;
                case LogEventLevel.Warning:
                    log.Warn(message);
                    break;
                default:
                    log.Info(message);
                    break;
            }
        }
    }
}
