/*
 * Settings read by ConfigExtensions: login data for the iiko server and the address and token for
 * the school API.
 */
using System;

namespace Plugin.App.Models
{
    public interface IConfig
    {
        /// <summary>
        /// Включить расширенное логирование
        /// </summary>
        bool EnableAdvancedLogging { get; set; }
        
        Guid MachineId { get; set; }
        
        /// <summary>
        /// Relative request addresses of the school WebClient are resolved against this value.
        /// </summary>
        string SchoolApiBaseUrl { get; set; }
        
        string ApiToken { get; set; }

        string IikoDomen { get; set; }
        
        /// <summary>
        /// Nullable. It is copied as is into the iiko login data.
        /// </summary>
        int? IikoPort { get;set; }
        
        string IikoLogin { get; set; }
        
        string IikoPassword { get; set; }
    }
}
