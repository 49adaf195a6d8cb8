// Stand-in for the carrier's REST service that RsManager calls: a small web service on
// 127.0.0.1 over the users, zones and deliveries of data.json, kept in memory while it runs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using static LorvaVel.Core.RsData;
using static LorvaVel.Core.RsDataAS400;

public class RestService
{
    public List<Utente> Utenti;
    public List<ZonaVettore> Zone;
    public List<Consegna> Consegne;
    private int ultimoOrdine;
    private readonly HttpListener listener = new HttpListener();

    public static void Main(string[] args)
    {
        new RestService(int.Parse(args[0]));
        Console.WriteLine("REST stand-in on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }

    public RestService(int port)
    {
        JsonConvert.PopulateObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")), this);
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
    }

    private void Answer(HttpListenerContext c)
    {
        var q = c.Request.QueryString;
        string body = new StreamReader(c.Request.InputStream).ReadToEnd();
        object answer = null;
        switch (c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath)
        {
            case "GET /Api/Account/Login":
                Utente utente = Utenti.Find(u => u.UserName == q["UserName"] && u.Password == q["Password"] && u.Attivo);
                if (utente != null) utente.Islogged = true;
                answer = utente ?? new Utente { UserName = q["UserName"], Islogged = false };
                break;
            case "GET /Api/Zone":
                answer = Zone.FindAll(z => z.CodVettore == q["CodVettore"]);
                break;
            case "GET /Api/Consegne":
                answer = Consegne.FindAll(k => k.CodZona == q["CodZona"] && k.UserName == q["UserName"]);
                break;
            case "PUT /Api/Consegne":
                ConsegnaUpd upd = JsonConvert.DeserializeObject<ConsegnaUpd>(body);
                Consegna consegna = Consegne.Find(k => k.SerieDDT == upd.SerieDDT && k.NumeroDDT == upd.NumeroDDT && k.DataDDT == upd.DataDDT);
                if (consegna != null)
                {
                    consegna.MerceConsegnataSI = upd.MerceConsegnataSI;
                    consegna.MerceConsegnataNO = upd.MerceConsegnataNO;
                    consegna.InAssenzaPersonale = upd.InAssenzaPersonale;
                    consegna.AccettazioneConRiserva = upd.AccettazioneConRiserva;
                    consegna.DataOraConsegna = upd.DataOraConsegna;
                    consegna.NotaCorriere = upd.NotaCorriere;
                    answer = upd;
                }
                break;
            case "POST /Api/Ordini/Invia":
                AS400OrdineTestata ordine = JsonConvert.DeserializeObject<AS400OrdineTestata>(body);
                if (!string.IsNullOrEmpty(ordine.CodiceCliente)) answer = ++ultimoOrdine;
                break;
        }
        c.Response.StatusCode = answer == null ? 400 : 200;
        byte[] json = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
        c.Response.ContentType = "application/json";
        c.Response.OutputStream.Write(json);
        c.Response.Close();
    }
}
