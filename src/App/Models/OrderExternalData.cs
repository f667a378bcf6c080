namespace Plugin.App.Models
{
    /// <summary>
    /// Stored on the order as JSON under its class name.
    /// </summary>
    public class OrderExternalData
    {
        public string PreviousCardNumber { get; set; }
    }
}
