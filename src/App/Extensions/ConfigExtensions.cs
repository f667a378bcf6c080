/*
 * Builds, from IConfig, the login data for the iiko server and a WebClient set up for the school
 * API.
 */
using System.Net;
using System.Text;
using Plugin.App.Models;
using IikoServerClients.Models;

namespace Plugin.App.Extensions
{
    public static class ConfigExtensions
    {
        /// <summary>
        /// The four iiko settings are copied field for field, with IikoDomen going to Server.
        /// </summary>
        public static PosAuthenticateData GetPosAuthenticateData(this IConfig config) => new PosAuthenticateData()
        {
            Login = config.IikoLogin,
            Password = config.IikoPassword,
            Port = config.IikoPort,
            Server = config.IikoDomen
        };

        /// <summary>
        /// Relative addresses are taken against SchoolApiBaseUrl; every request carries ApiToken.
        /// </summary>
        public static WebClient GetSchoolWebClient(this IConfig config)
        {
            var client = new WebClient { BaseAddress = config.SchoolApiBaseUrl, Encoding = Encoding.UTF8 };
            // The header is set on this client only. The caller owns the returned WebClient and
            // disposes it.
            client.Headers[HttpRequestHeader.Authorization] = "Bearer " + config.ApiToken;
            return client;
        }
    }
}
