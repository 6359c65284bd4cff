/*
 * Sends a JSON string as the body of a blocking HTTP POST to the given address and returns the
 * response body as one string.
 */
using System.Text;
using System.Net;
using System.IO;

namespace BLL.Common
{
    public class PaymentRequest
    {
        public PaymentRequest()
        {
        }
        public static string sendPaymentRequest(string endpoint, string postJsonString)
        {
            try
            {
                HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(endpoint);

                var data = Encoding.UTF8.GetBytes(postJsonString);

                httpWReq.ProtocolVersion = HttpVersion.Version11;
                httpWReq.Method = "POST";
                httpWReq.ContentType = "application/json";

                // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII
                // text still matches the bytes written below.
                httpWReq.ContentLength = data.Length;
                httpWReq.ReadWriteTimeout = 30000;
                // Both timeouts are in milliseconds: 15 seconds to get a response and 30 seconds
                // for stream reads and writes.
                httpWReq.Timeout = 15000;
                Stream stream = httpWReq.GetRequestStream();
                stream.Write(data, 0, data.Length);
                stream.Close();

                HttpWebResponse response = (HttpWebResponse)httpWReq.GetResponse();

                string jsonresponse = "";

                using (var sr = new StreamReader(response.GetResponseStream()))
                {
                    string temp = null;
                    // ReadLine strips line breaks, so a multi-line body comes back joined without
                    // separators.
                    while ((temp = sr.ReadLine()) != null)
                    {
                        jsonresponse += temp;
                    }
                }

                return jsonresponse;

            }
            catch (WebException)
            {
                // A WebException, which GetResponse also raises for error status codes, is
                // rethrown unchanged.
                throw;
            }
        }
    }
}
