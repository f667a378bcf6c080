/*
 * Shows an error on the front when the pupil's card is marked blocked, and does nothing otherwise.
 */
using Plugin.App.Extensions;
using Plugin.App.Models;

namespace Plugin.App.Helpers
{
    public static class CardBlockedNotifer
    {
        public static void ShowCardBlockedMessage(Child child)
        {
            if (child.IsCardBlocked)
            {
                PluginContext.Operations.AddErrorMessage($"Карта ученика {child.Name} заблокирована");
            }
        }
    }
}
