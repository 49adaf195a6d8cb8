using System;
using Headless;
using LorvaVel;
using LorvaVel.Core;
using Xunit;

/// <summary>The app's jobs, run from its launcher activity on the device stand-in.</summary>
public class AppTests
{
    private readonly RestService service = RsManagerTests.Service();
    private readonly Device device = new Device(typeof(MainActivity).Assembly);

    private string Run(params string[] commands)
    {
        foreach (string command in commands) device.Command(command);
        return device.Screen();
    }

    [Fact]
    public void LoginWithDoneReturnsOkToTheLauncher()
    {
        AppGlobal.UtenteLogin = new RsData.Utente();
        device.Start();
        Assert.Null(AppGlobal.UtenteLogin);
        string screen = Run("type userNameEd mario", "type passwordEd mario1", "done passwordEd");
        Assert.StartsWith("== MainActivity ==", screen);
        Assert.Contains("[toast] Benvenuto Mario Rossi", screen);
        Assert.DoesNotContain("[keyboard up]", screen);
    }

    [Fact]
    public void LoginWarnings()
    {
        device.Start();
        Assert.Contains("Nome utente non inserito!", Run("click loginBtn"));
        Assert.Contains("Campo password non inserito!", Run("press OK", "type userNameEd mario", "click loginBtn"));
        Assert.Contains("Nessuna connessione di rete disponibile!", Run("press OK", "type passwordEd sbagliata", "network off", "click loginBtn"));
        Assert.Contains("Nome utente o password errati!", Run("press OK", "network on", "click loginBtn"));
        Environment.SetEnvironmentVariable("LORVAVEL_BASEURL", "http://127.0.0.1:1/");
        string screen = Run("press OK", "type passwordEd mario1", "click loginBtn");
        Assert.Contains("Impossibile contattare il server!", screen);
        Assert.Contains("loginBtn: Login\n", screen);
        Assert.DoesNotContain("[HUD]", screen);
    }

    [Fact]
    public void RicordamiKeepsOrClearsTheCredentials()
    {
        device.Preferences["UserName"] = "mario";
        device.Preferences["Password"] = "mario1";
        device.Start();
        Assert.Contains("userNameEd: mario\npasswordEd: mario1\nricordamiChk: [x]", device.Screen());
        Assert.False(device.Preferences.ContainsKey("Password"));
        Assert.Contains("userNameEd: mario\npasswordEd: mario1\nricordamiChk: [x]", Run("click loginBtn", "restart"));
        Assert.Contains("userNameEd: \npasswordEd: \nricordamiChk: [ ]", Run("check ricordamiChk", "click loginBtn", "restart"));
        Assert.Empty(device.SecureStorage);
    }
}
