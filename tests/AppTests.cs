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

    /// <summary>
    /// Runs every command in order and returns only the screen after the last one. A command that
    /// throws fails the test.
    /// </summary>
    private string Run(params string[] commands)
    {
        foreach (string command in commands) device.Command(command);
        return device.Screen();
    }

    [Fact]
    public void LoginWithDoneReturnsOkToTheLauncher()
    {
        // A non-null user is planted before Start, and the next assert checks that starting the
        // launcher clears it.
        AppGlobal.UtenteLogin = new RsData.Utente();
        device.Start();
        Assert.Null(AppGlobal.UtenteLogin);
        // Done on the password field logs in just as the login button would, and also leaves the
        // keyboard hidden.
        string screen = Run("type userNameEd mario", "type passwordEd mario1", "done passwordEd");
        Assert.StartsWith("== MainActivity ==", screen);
        Assert.Contains("[toast] Benvenuto Mario Rossi", screen);
        Assert.DoesNotContain("[keyboard up]", screen);
        Assert.Contains("[dialog] Zona\n  0. Milano Nord\n  1. Milano Sud\n", screen);
    }

    [Fact]
    public void LoginWarnings()
    {
        device.Start();
        Assert.Contains("Nome utente non inserito!", Run("click loginBtn"));
        // Each "press OK" dismisses the warning dialog left by the previous step, so the fields
        // keep what was typed earlier.
        Assert.Contains("Campo password non inserito!", Run("press OK", "type userNameEd mario", "click loginBtn"));
        Assert.Contains("Nessuna connessione di rete disponibile!", Run("press OK", "type passwordEd sbagliata", "network off", "click loginBtn"));
        Assert.Contains("Nome utente o password errati!", Run("press OK", "network on", "click loginBtn"));
        // Points the app at an address this test expects no server to answer. The button must then
        // return to its Login label, with no HUD left on screen.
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
        // Once the app has started, the password is no longer kept under the Password key in
        // Preferences.
        Assert.False(device.Preferences.ContainsKey("Password"));
        Assert.Contains("userNameEd: mario\npasswordEd: mario1\nricordamiChk: [x]", Run("click loginBtn", "restart"));
        // Unchecking the box before logging in leaves empty fields after a restart, and
        // SecureStorage ends the test empty.
        Assert.Contains("userNameEd: \npasswordEd: \nricordamiChk: [ ]", Run("check ricordamiChk", "click loginBtn", "restart"));
        Assert.Empty(device.SecureStorage);
    }

    private string LoginAndChooseZone()
    {
        device.Start();
        return Run("type userNameEd mario", "type passwordEd mario1", "click loginBtn", "choose 0");
    }

    [Fact]
    public void ChoosingAZoneListsItsRows()
    {
        string screen = LoginAndChooseZone();
        Assert.Equal("Z1", AppGlobal.ZonaSelez.CodZona);
        // Rows still to be done have a translucent white background, while rows with an outcome
        // turn LightGray. Consegna or Ritiro comes from the row's kind and changes both the label
        // and its color.
        Assert.Contains("#0 {bg #40FFFFFF} Bar Sport | Via Roma 1 | 20121 Milano (MI) | A 101 10/12/2026 | 3 | Consegna: {Blue} | Da effettuare {Orange}\n", screen);
        Assert.Contains("#1 {bg #40FFFFFF} Ferramenta Neri | Via Po 7 | 20125 Milano (MI) | A 102 10/12/2026 | 1 | Ritiro: {#832F2F} | Da effettuare {Orange}\n", screen);
        Assert.Contains("#3 {bg LightGray} Cartoleria Blu | Via Verdi 9 | 20900 Monza (MB) | A 104 10/12/2026 | 2 | Ritiro: {#832F2F} |  Ok - Ore: 10:40 {LimeGreen}\n", screen);
        Assert.Contains("| Consegna: {Blue} | Non consegnato - Ore: 11:05 {Red}\n", screen);
        Assert.Contains("| Ritiro: {#832F2F} | Non ritirato {Red}\n", screen);
        Assert.DoesNotContain("Bar Luna", screen);
        // Zone Z1 for mario holds six DDTs (see RsManagerTests), so the rows run from #0 to #5.
        Assert.DoesNotContain("#6", screen);
    }

    [Fact]
    public void OutcomesChangeTheRowsAndTheService()
    {
        LoginAndChooseZone();
        // YES on row 0 records a delivered outcome. The time shown must match the DataOraConsegna
        // the service received.
        string screen = Run("item 0", "press YES");
        Assert.Contains("#0 {bg LightGray} Bar Sport", screen);
        Assert.True(service.Consegne[0].MerceConsegnataSI);
        Assert.Contains("Consegna: {Blue} |  Ok - Ore: " + service.Consegne[0].DataOraConsegna.ToString("HH:mm") + " {LimeGreen}\n", screen);
        screen = Run("item 1", "press NO");
        Assert.Equal(1, AppGlobal.PosizConsegnaSelez);
        Assert.Contains("#1 {bg LightGray} Ferramenta Neri | Via Po 7 | 20125 Milano (MI) | A 102 10/12/2026 | 1 | Ritiro: {#832F2F} | Non ritirato {Red}\n", screen);
        Assert.True(service.Consegne[1].MerceConsegnataNO);
        // Both CANCEL and back must leave the screen exactly as it was.
        Assert.Equal(screen, Run("item 0", "press CANCEL"));
        Assert.Equal(screen, Run("item 0", "back"));
        Environment.SetEnvironmentVariable("LORVAVEL_BASEURL", "http://127.0.0.1:1/");
        // With the server unreachable, the row 2 outcome never reaches the service's list.
        Assert.Contains("Impossibile contattare il server!", Run("item 2", "press NO"));
        Assert.False(service.Consegne[2].MerceConsegnataNO);
    }

    [Fact]
    public void ShowDialogActionReadsItsTextsFromStrings()
    {
        device.Start();
        bool pressed = false;
        DialogsUtils.ShowDialogAction(device.Top, Resource.String.app_name, null, false, Resource.String.app_name, null, () => pressed = true);
        // Back leaves this dialog open. The button label also comes from app_name.
        Assert.EndsWith("[dialog] \n  LorvaVel\n  [LorvaVel] \n", Run("back"));
        Run("press LorvaVel");
        Assert.True(pressed);
    }
}
