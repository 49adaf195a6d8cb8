using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LorvaVel.Core;
using Xunit;
using static LorvaVel.Core.RsData;
using static LorvaVel.Core.RsDataAS400;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RsManagerTests
{
    /// <summary>A fresh REST stand-in on a free loopback port, with RsManager pointed at it.</summary>
    public static RestService Service()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        int port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        Environment.SetEnvironmentVariable("LORVAVEL_BASEURL", "http://127.0.0.1:" + port + "/");
        return new RestService(port);
    }

    [Fact]
    public async Task LoginChecksPasswordAndActiveFlag()
    {
        Service();
        Utente mario = await new RsManager().UtenteLogin("mario", "mario1");
        Assert.True(mario.Islogged);
        Assert.Equal("V01", mario.CodVettore);
        Assert.False((await new RsManager().UtenteLogin("mario", "sbagliata")).Islogged);
        // luca is refused even with the password luca1.
        Assert.False((await new RsManager().UtenteLogin("luca", "luca1")).Islogged);
    }

    [Fact]
    public async Task ZonesAndDeliveriesAreFiltered()
    {
        Service();
        Assert.Equal(new[] { "Z1", "Z2" }, (await new RsManager().GetZoneVettore("V01")).ConvertAll(z => z.CodZona));
        // Only rows matching both the zone and the user come back, in the service's list order.
        Assert.Equal(new[] { 101, 102, 103, 104, 7, 8 }, (await new RsManager().GetConsegneByZona("Z1", "mario")).ConvertAll(k => k.NumeroDDT));
    }

    [Fact]
    public async Task ConsegnaUpdateRecordsTheOutcomeOfAKnownDdt()
    {
        RestService service = Service();
        var upd = new ConsegnaUpd { SerieDDT = "A", NumeroDDT = 101, DataDDT = new DateTime(2026, 12, 10), MerceConsegnataSI = true, DataOraConsegna = new DateTime(2026, 12, 13, 8, 30, 0) };
        Assert.True((await new RsManager().ConsegnaUpdate(upd)).MerceConsegnataSI);
        // Consegne[0] is DDT A 101 of 10/12/2026, the row the update targets.
        Assert.Equal(upd.DataOraConsegna, service.Consegne[0].DataOraConsegna);
        Assert.True(service.Consegne[0].MerceConsegnataSI);
        upd.NumeroDDT = 999;
        // No row matches DDT 999, so the call gives null.
        Assert.Null(await new RsManager().ConsegnaUpdate(upd));
    }

    [Fact]
    public async Task OrdineInviaNumbersOrdersAndAnswersZeroOnFailure()
    {
        Service();
        var ordine = new AS400OrdineTestata { CodiceCliente = "C01", DataConsegnaDesiderata = new DateTime(2026, 12, 20) };
        Task<int> invio = new RsManager().OrdineInvia(ordine);
        // The task has not completed right after the call, so the work happens asynchronously.
        Assert.False(invio.IsCompleted);
        // Each new service starts its counter at 0, so the first order gets 1 and the next gets 2.
        // An order with no CodiceCliente gives 0.
        Assert.Equal(1, await invio);
        Assert.Equal(2, await new RsManager().OrdineInvia(ordine));
        Assert.Equal(0, await new RsManager().OrdineInvia(new AS400OrdineTestata()));
    }

    [Fact]
    public async Task NoServerAnswersNull()
    {
        Service();
        // The service is still started, so only the changed URL makes the calls fail, and both
        // give null.
        Environment.SetEnvironmentVariable("LORVAVEL_BASEURL", "http://127.0.0.1:1/");
        Assert.Null(await new RsManager().UtenteLogin("mario", "mario1"));
        Assert.Null(await new RsManager().GetZoneVettore("V01"));
    }
}
