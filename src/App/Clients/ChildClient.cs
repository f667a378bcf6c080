/*
 * Fetches a pupil from the school server by card number and turns the JSON answer into a Child.
 */
using System;
using Plugin.App.Extensions;
using Plugin.App.Models;

namespace Plugin.App.Clients
{
    public class ChildClient
    {
        private readonly IConfig _config;

        public ChildClient(IConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// An unknown card throws, as the server answers 404.
        /// </summary>
        public Child GetChild(string cardNumber)
        {
            // A new web client is made for each call and disposed once the answer is read.
            using (var client = _config.GetSchoolWebClient())
            {
                // EscapeDataString keeps the card number as one path segment, so a card such as
                // "a/b" is requested as children/a%2Fb.
                return client
                    .DownloadString("children/" + Uri.EscapeDataString(cardNumber))
                    .GetObjectFromJson<Child>();
            }
        }
    }
}
