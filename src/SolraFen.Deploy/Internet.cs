/*
 * Tests whether a URL answers an HTTP HEAD request, and any exception counts as not connected.
 */
using System.Net;

namespace SolraFen.Deploy
{
    public static class Internet
    {
        public static bool IsConnected(string url)
        {
            HttpWebResponse webResponse = null;
            try
            {
                HttpWebRequest webRequest = WebRequest.Create(url) as HttpWebRequest;
                webRequest.Method = "HEAD";
                // GetResponse throws WebException for error status codes, so those return false.
                webResponse = webRequest.GetResponse() as HttpWebResponse;
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                if (webResponse != null)
                    webResponse.Close();
            }
        }
    }
}
