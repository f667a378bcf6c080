// Stand-in for IikoServerClients.Models.PosAuthenticateData, the iiko server's login data.
namespace IikoServerClients.Models
{
    public class PosAuthenticateData
    {
        public string Login { get; set; }

        public string Password { get; set; }

        public int? Port { get; set; }

        public string Server { get; set; }
    }
}
