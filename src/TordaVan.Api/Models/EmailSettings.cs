/*
 * Groups three sender accounts, each with an email address, name and password, plus a single SMTP
 * host and port.
 */
namespace TordaVan.Api.Models
{
    public class EmailSettings
    {
        // TALDAREN
        public string CmsEmail { get; set; }
        public string TaldarenName { get; set; }
        public string CmsPassword { get; set; }

        // BMS
        public string BmsEmail { get; set; }
        public string BmsName { get; set; }
        public string BmsPassword { get; set; }

        // BMKT
        public string BmktEmail { get; set; }
        public string BmktName { get; set; }
        public string BmktPassword { get; set; }

        // SMTP
        public string Host { get; set; }
        /// <summary>
        /// Port is an int and reads 0 if left unset.
        /// </summary>
        public int Port { get; set; }
    }
}
