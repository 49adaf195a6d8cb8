/*
 * Wraps the service's REST calls: login, a carrier's zones, deliveries for a zone and user,
 * updating one delivery, and sending an order. Each method builds a new HttpClient over
 * NativeMessageHandler, sets it up with initClient, calls one endpoint and turns the JSON reply
 * into the RsData or RsDataAS400 types with Json.NET. Every exception is caught, so callers get
 * null, or 0 from OrdineInvia, and cannot tell a failure from a null reply.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using ModernHttpClient;
using static LorvaVel.Core.RsDataAS400;
using static LorvaVel.Core.RsData;
using System.Text;

namespace LorvaVel.Core
{
    public class RsManager
    {
        #region Definizioni
        private const string Baseurl = "https://truckservice.example/";

        /// <summary>
        /// Called before every request, so each client gets the same base address, Basic
        /// authorization, JSON Accept header and timeout; the relative paths below resolve against
        /// the base, which keeps its path only when it ends with a slash.
        /// </summary>
        private void initClient(HttpClient client) {
            // LORVAVEL_BASEURL points the client at another service, such as the local stand-in.
            client.BaseAddress = new Uri(Environment.GetEnvironmentVariable("LORVAVEL_BASEURL") ?? RsManager.Baseurl);

            client.DefaultRequestHeaders.Clear();

            // LORVAVEL_SERVICE_CREDENTIALS holds the service's "user:password", which the app doesn't carry.
            var byteArray = Encoding.UTF8.GetBytes(Environment.GetEnvironmentVariable("LORVAVEL_SERVICE_CREDENTIALS") ?? string.Empty);
            client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("Basic", Convert.ToBase64String(byteArray));

            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            // The limit covers the whole exchange; a slower reply throws TaskCanceledException,
            // which each method's catch turns into its failure value.
            client.Timeout = TimeSpan.FromSeconds(10);
        }

        #endregion

        public async Task<Utente> UtenteLogin(string searchUserName, string searchPassword)
        {
            try {
                // Disposing the client also disposes the handler it was built with, so no
                // connection is reused across calls.
                using (HttpClient client = new HttpClient(new NativeMessageHandler())) {
                    initClient(client);

                    // Null becomes empty and both values are escaped; for example the user name
                    // a&b is sent as a%26b, so it cannot split the query.
                    string searchParam = "?UserName=" + Uri.EscapeDataString(searchUserName ?? string.Empty) + "&Password=" + Uri.EscapeDataString(searchPassword ?? string.Empty);
                    string url = "Api/Account/Login" + searchParam;

                    // GetStringAsync throws on a non-success status, which lands in the catch and
                    // yields null.
                    return JsonConvert.DeserializeObject<Utente>(await client.GetStringAsync(url).ConfigureAwait(false));
                }
            }
            catch (Exception) {
                return null;
            }
        }

        public async Task<List<ZonaVettore>> GetZoneVettore(string codVettore)
        {
            try {
                using (HttpClient client = new HttpClient(new NativeMessageHandler())) {
                    initClient(client);

                    string url = "Api/Zone?CodVettore="+ Uri.EscapeDataString(codVettore ?? string.Empty);

                    // A JSON array becomes the list; a JSON null yields null, the same value as a
                    // failure.
                    return JsonConvert.DeserializeObject<List<ZonaVettore>>(await client.GetStringAsync(url).ConfigureAwait(false));
                }
            }
            catch (Exception) {
                return null;
            }
        }

        public async Task<List<Consegna>> GetConsegneByZona(string codZona, string userName)
        {
            try {
                using (HttpClient client = new HttpClient(new NativeMessageHandler())) {
                    initClient(client);

                    string url = "Api/Consegne?CodZona=" + Uri.EscapeDataString(codZona ?? string.Empty) +"&UserName="+Uri.EscapeDataString(userName ?? string.Empty);

                    return JsonConvert.DeserializeObject<List<Consegna>>(await client.GetStringAsync(url).ConfigureAwait(false));
                }
            }
            catch (Exception) {
                return null;
            }
        }

        public async Task<ConsegnaUpd> ConsegnaUpdate(ConsegnaUpd consegnaUpd) {
            try {
                using (HttpClient client = new HttpClient(new NativeMessageHandler())) {
                    initClient(client);

                    string url = "Api/Consegne";

                    // Default settings write DateTime in ISO 8601, unlike the Microsoft date
                    // format used by OrdineInvia.
                    var content = new StringContent(JsonConvert.SerializeObject(consegnaUpd), Encoding.UTF8, "application/json");

                    HttpResponseMessage response = await client.PutAsync(url, content);

                    // A non-2xx status throws here, so such replies reach the catch and return
                    // null.
                    response.EnsureSuccessStatusCode();

                    if (response.IsSuccessStatusCode) {
                        return JsonConvert.DeserializeObject<ConsegnaUpd>(await response.Content.ReadAsStringAsync());
                    } else {
                        return null; 
                    }
                }
            }
            catch (Exception) {
                return null;
            }
        }

        public async Task<int> OrdineInvia(AS400OrdineTestata ordineToAdd)
        {
            // 0 means no order number: it is returned on a non-success status and on any
            // exception.
            int nrOrdine = 0;
            try {
                using (HttpClient client = new HttpClient(new NativeMessageHandler())) {
                    initClient(client);

                    JsonSerializerSettings settings = new JsonSerializerSettings {
                        DateFormatHandling = DateFormatHandling.MicrosoftDateFormat
                    };

                    string url = "Api/Ordini/Invia";
                    string dataJson = JsonConvert.SerializeObject(ordineToAdd, settings);

                    var response = await client.PostAsync(url, new StringContent(dataJson, Encoding.UTF8, "application/json"));

                    if (response.IsSuccessStatusCode) {
                        // The body must be a bare JSON number, such as 1234, which gives 1234; any
                        // other body throws and the catch returns 0.
                        nrOrdine= JsonConvert.DeserializeObject<int>(await response.Content.ReadAsStringAsync());
                    }

                    return nrOrdine;
                }
            }
            catch (Exception) {
                return  0 ;// errore
            }
        }


    }
}
