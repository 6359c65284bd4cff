using System.Security.Cryptography;
using System.Text;

namespace BLL.Common
{
    public class MoMoSecurity
    {
        /// <summary>
        /// HMAC-SHA256 of the UTF-8 message with the UTF-8 key, as lower-case hex.
        /// </summary>
        public string signSHA256(string message, string key)
        {
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(key)))
            {
                return Convert.ToHexStringLower(hmac.ComputeHash(Encoding.UTF8.GetBytes(message)));
            }
        }
    }
}
