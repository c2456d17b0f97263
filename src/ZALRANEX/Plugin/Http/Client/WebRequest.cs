/*
 * Sends one HTTP request with an optional UTF-8 body and returns true when the answer has a status
 * below 400. Network and URL errors end as false rather than exceptions.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

namespace ZALRANEX.Plugin.Http.Client
{
    /// <summary>
    /// Sends one HTTP request and tells whether the server answered it with a success status.
    /// </summary>
    public class WebRequest
    {
        public bool Request(string url, string method, string body)
        {
            try
            {
                var request = (HttpWebRequest)System.Net.WebRequest.Create(url);
                request.Method = method;
                // Ten seconds, in milliseconds.
                request.Timeout = 10000;
                if (!string.IsNullOrEmpty(body))
                {
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    // The length must be set before the request stream is opened.
                    request.ContentLength = data.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(data, 0, data.Length);
                    }
                }
                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // HttpWebRequest throws WebException for most error statuses, so this check
                    // covers responses that come back without throwing.
                    return (int)response.StatusCode < 400;
                }
            }
            catch (WebException)
            {
                // Timeouts, failed connections and error statuses end here.
                return false;
            }
            catch (UriFormatException)
            {
                // A malformed URL is reported as a failure too.
                return false;
            }
        }
    }
}
