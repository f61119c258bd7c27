/*
 * Sends HTTP requests to the web service at WsConst.BaseAddress and returns the response body as a
 * string, or null when the call is skipped or fails. Both methods check the shared
 * MyController.IsServerReachable flag first, and clear it when Logic.IsConnected reports no
 * connection or a connection-type exception is caught. Once the flag is cleared, every later call
 * returns null at once, since nothing here sets it back to true. Each call creates and disposes
 * its own HttpClient.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Plugin.Settings;
using TvSeriesBook.Models;

namespace TvSeriesBook.Helper
{
   

    static class WsHelper
    {
        /// <summary>
        /// Values for the type argument of CallRestWs; any other value sends no request and returns
        /// null.
        /// </summary>
        public const int TypePost = 0;
        public const int TypeGet = 1;
        public const int TypeDelete = 2;
        public const int TypePut = 3;
        /// <summary>
        /// Builds the path from wsname by replacing the {aid} and {rid} placeholders, then sends it
        /// with the verb chosen by type. myclass is the JSON body for POST and PUT but a path
        /// suffix for GET. The body is read whatever the HTTP status, so a non-success response
        /// still returns its text.
        /// </summary>
        public static async Task<string> CallRestWs(string wsname, int type, string myclass = null, int id=-1, string aid="", string rid="")
        {
      
            if (!MyController.IsServerReachable)
            {
                return null;
            }
            // Clearing the flag here, instead of only returning, makes this failure last for later
            // calls to both methods.
            if (MyController.IsServerReachable && !Logic.IsConnected())
            {
                MyController.IsServerReachable = false;
                return null;
            }
         
            using (var httpClient = new HttpClient { BaseAddress = WsConst.BaseAddress })
            {
                var json = "";
                // With no myclass, the POST or PUT body is an empty string rather than absent.
                if (myclass != null)
                {
                     json = myclass;
                }
                
                try
                {
                    switch (type)
                    {
                        case TypePost:
                            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))

                            {
                                var wsurl = wsname;
                                wsurl = wsurl.Replace("{aid}", aid ?? "");
                                wsurl = wsurl.Replace("{rid}", rid ?? "");
                                using (var response = await httpClient.PostAsync(wsurl, content).ConfigureAwait(false))
                                {
                                    return await response.Content.ReadAsStringAsync();
                                }
                            }
                        case TypeGet:
                            var wsurl2 = wsname;
                            wsurl2 = wsurl2.Replace("{aid}", aid ?? "");
                            wsurl2 = wsurl2.Replace("{rid}", rid ?? "");
                            // A null myclass adds nothing. For example, wsname "shows/{aid}/" with
                            // aid "7", myclass null and id 3 gives "shows/7/3".
                            wsurl2 =wsurl2 + myclass;
                            if (id != -1)
                            {
                                wsurl2 += id.ToString();
                            }
                            using (var response = await httpClient.GetAsync(wsurl2).ConfigureAwait(false))
                            {
                                return await response.Content.ReadAsStringAsync();
                            }
                        case TypeDelete:
                            var wsurl3 = wsname;
                            wsurl3 = wsurl3.Replace("{aid}", aid ?? "");
                            wsurl3 = wsurl3.Replace("{rid}", rid ?? "");
                            // DELETE always appends id, so the default -1 is sent as the text
                            // "-1"; PUT below does the same.
                            using (var response = await httpClient.DeleteAsync(wsurl3 + id.ToString()).ConfigureAwait(false))
                            {
                                return await response.Content.ReadAsStringAsync();
                            }

                        case TypePut:
                            var wsurl4 = wsname;
                            wsurl4 = wsurl4.Replace("{aid}", aid ?? "");
                            wsurl4 = wsurl4.Replace("{rid}", rid ?? "");
                            using (var content = new StringContent(json, Encoding.UTF8, "application/json"))

                            {
                                using (var response = await httpClient.PutAsync(wsurl4 + id.ToString(), content).ConfigureAwait(false))
                                {
                                    return await response.Content.ReadAsStringAsync();
                                }
                            }

                    }

                    // Reached only when type matches none of the four constants.
                    return null;
                }
                catch (Exception ex)
                {
                    // Exceptions are matched by their type name as a string, so the Java network
                    // exceptions are recognised without referencing their types. Only these three
                    // clear the flag; any other exception also returns null but leaves the flag
                    // set.
                    if (ex.GetType().ToString().Equals("Java.Net.ConnectException") ||
                        ex.GetType().ToString().Equals("Java.Net.UnknownHostException") ||
                        ex.GetType().ToString().Equals("System.Net.WebException"))
                    {
                        if (MyController.IsServerReachable)
                        {
                            MyController.IsServerReachable = false;
                            return null;
                        }

                        return null;
                    }
                    return null;

                }

            }
        }

        /// <summary>
        /// Sends a GET for href after the same reachability checks, and with the same exception
        /// handling, as CallRestWs, but fills no placeholders.
        /// </summary>
        public static async Task<String> CallHref(string href)
        {
            if (!MyController.IsServerReachable)
            {
                return null;
            }

            if (MyController.IsServerReachable && !Logic.IsConnected())
            {
                MyController.IsServerReachable = false;
                return null;
            }
            using (var httpClient = new HttpClient { BaseAddress = WsConst.BaseAddress })
            {
                try
                {
                      var wsurl = href;
                      // Removing the base address text turns an absolute link under the service
                      // root into a path relative to BaseAddress; for example, the base address
                      // followed by "shows/1" becomes "shows/1". An href without that prefix is
                      // sent unchanged.
                      wsurl = wsurl.Replace(WsConst.BaseAddress.ToString(),"");
                      using (var response = await httpClient.GetAsync(wsurl))
                      {
                        return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                      }
                    
                }
                catch (Exception ex)
                {
                    if (ex.GetType().ToString().Equals("Java.Net.ConnectException") ||
                        ex.GetType().ToString().Equals("Java.Net.UnknownHostException") ||
                        ex.GetType().ToString().Equals("System.Net.WebException"))
                    {
                        if (MyController.IsServerReachable)
                        {
                            MyController.IsServerReachable = false;
                            return null;
                        }

                        return null;
                    }
                    return null;

                }

            }
        }

    }
}
