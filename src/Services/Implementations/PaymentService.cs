/*
 * Starts a wallet payment with an external payment gateway and returns the gateway's JSON reply.
 * QuickPayMomo builds a query-style string of the request fields and signs it with the secret key
 * through MoMoSecurity. It then puts the same fields plus the signature into a JSON body and sends
 * it through PaymentRequest to Endpoint.
 */
using BLL.Common;
using BLL.Requests;
using BLL.Services.Constracts;
using System;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BLL.Services.Implementations
{
    public class PaymentService : IPaymentService
    {
        /// <summary>
        /// The gateway's create-payment address. Settable, as ConstantUrlApi's IP is.
        /// </summary>
        public static string Endpoint = "https://test-payment.momo.vn/v2/gateway/api/create";

        /// <summary>
        /// Returns IsSuccess true whenever the gateway reply parses as JSON, so callers must
        /// inspect the returned object's own fields to learn whether the payment was accepted;
        /// nothing is caught here, so a send or parse error propagates.
        /// </summary>
        public async Task<ApiResponse<JObject>> QuickPayMomo(string info, string urlRedirect, string _amount)
        {
            string partnerCode = "YOUR_MOMO_PARTNER_CODE";
            string accessKey = "YOUR_MOMO_ACCESS_KEY";
            string serectkey = "YOUR_MOMO_SECRET_KEY";
            string orderInfo = info;
            string redirectUrl = urlRedirect;
            // ipnUrl takes the same value as redirectUrl, and both appear in the signature string
            // and the body.
            string ipnUrl = urlRedirect;
            string requestType = "captureWallet";
            string amount = _amount;
            // Fresh GUIDs on each call, so two calls with the same info and amount still produce
            // distinct order and request ids.
            string orderId = Guid.NewGuid().ToString();
            string requestId = Guid.NewGuid().ToString();
            string extraData = "";
            // Keys are concatenated in alphabetical order with the exact values later put into the
            // body, without any encoding; changing a field here without the same change in the
            // message makes the signature cover different data from what is sent. The amount goes
            // in as the caller's string, so "50000" appears verbatim in both places.
            var rawSignature = "accessKey=" + accessKey + "&amount=" + amount + "&extraData=" + extraData + "&ipnUrl=" + ipnUrl + "&orderId=" + orderId + "&orderInfo=" + orderInfo + "&partnerCode=" + partnerCode + "&redirectUrl=" + redirectUrl + "&requestId=" + requestId + "&requestType=" + requestType;


            MoMoSecurity crypto = new MoMoSecurity();
            string signature = crypto.signSHA256(rawSignature, serectkey);

            JObject message = new JObject
            {
                { "partnerCode", partnerCode },
                { "partnerName", "Test" },
                { "storeId", "MomoTestStore" },
                { "requestId", requestId },
                { "amount", amount },
                { "orderId", orderId },
                { "orderInfo", orderInfo },
                { "redirectUrl", redirectUrl },
                { "ipnUrl", ipnUrl },
                { "lang", "en" },
                { "extraData", extraData },
                { "requestType", requestType },
                { "signature", signature }
            };

            string responseFromMomo = PaymentRequest.sendPaymentRequest(Endpoint, message.ToString());

            JObject jmessage = JObject.Parse(responseFromMomo);

            return new ApiResponse<JObject>
            {
                IsSuccess = true,
                Message = "Ok",
                Data = jmessage
            };
        }
    }
}
