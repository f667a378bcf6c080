/*
 * Lets a Serilog configuration add the plugin's IikoSink through WriteTo.IikoSink().
 */
using System;
using Plugin.App.LogEventSinks;
using Serilog;
using Serilog.Configuration;
using Serilog.Events;

namespace Plugin.App.Extensions
{
    public static class LoggerSinkConfigurationExtensions
    {
        /// <summary>
        /// formatProvider is passed unchanged to the sink and may stay null.
        /// </summary>
        public static LoggerConfiguration IikoSink(this LoggerSinkConfiguration loggerConfiguration, IFormatProvider formatProvider = null)
            => loggerConfiguration.Sink(new IikoSink(formatProvider));
    }
}
