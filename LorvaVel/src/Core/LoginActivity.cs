/*
 * Runs the login screen. It prefills the saved user name and password, validates the input, calls
 * the server through RsManager and stores the returned Utente in AppGlobal.UtenteLogin.
 * Credentials are saved or cleared according to the "remember me" checkbox. A password found in
 * Preferences is moved into SecureStorage when the screen loads. On a successful login the
 * activity returns Result.Ok and closes.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using CP.Dro.ViewAdv;
using static LorvaVel.Core.RsData;

namespace LorvaVel.Core
{
    [Activity(Label = "@string/app_name", Theme = "@style/AppTheme.NoActionBar", WindowSoftInputMode = SoftInput.StateHidden, MainLauncher = false, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class LoginActivity : AppCompatActivity
    {
        private EditTextAdv userNameEd;
        private EditTextAdv passwordEd;
        private CheckBox ricordamiChk;
        private Button loginBtn;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.SetContentView(Resource.Layout.login);

            var toolbar = FindViewById<global::Android.Support.V7.Widget.Toolbar>(Resource.Id.toolbar);

            SetSupportActionBar(toolbar);

            userNameEd = FindViewById<EditTextAdv>(Resource.Id.userNameEd);
            passwordEd = FindViewById<EditTextAdv>(Resource.Id.passwordEd);
            ricordamiChk = FindViewById<CheckBox>(Resource.Id.ricordamiChk);
            loginBtn = FindViewById<Button>(Resource.Id.loginBtn);

            // A saved user name exists only when an earlier login ran with "remember me" checked,
            // so the checkbox state is derived from it.
            userNameEd.Text = Xamarin.Essentials.Preferences.Get("UserName", "");
            // Not awaited: the password field is filled whenever the storage read completes, after
            // OnCreate has returned.
            _ = LoadSavedPassword();
            ricordamiChk.Checked = userNameEd.Text != string.Empty;

            passwordEd.EditorAction += async (s, e) =>
            {
                // Only the Done action is consumed. Other editor actions stay unhandled so the
                // default behaviour still applies.
                e.Handled = false;
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    e.Handled = true;
                    await UserLogin(userNameEd.Text, passwordEd.Text);
                }
            };

            loginBtn.Click += async (s, e) =>
            {
                await UserLogin(userNameEd.Text, passwordEd.Text);
            };

        }

        public override void
            OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Forwards results to Xamarin.Essentials so that its own permission requests can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Moves a password still held in Preferences into SecureStorage. Otherwise it reads the
        /// password from SecureStorage, turning null into empty. The Preferences copy is removed
        /// only after SetAsync succeeds, so a failed move is retried on the next launch. Storage
        /// errors are swallowed, and the field still receives whatever value was read.
        /// </summary>
        private async System.Threading.Tasks.Task LoadSavedPassword()
        {
            string password = Xamarin.Essentials.Preferences.Get("Password", "");
            try
            {
                if (password != string.Empty)
                {
                    await Xamarin.Essentials.SecureStorage.SetAsync("Password", password);
                    Xamarin.Essentials.Preferences.Remove("Password");
                }
                else
                {
                    password = await Xamarin.Essentials.SecureStorage.GetAsync("Password") ?? "";
                }
            }
            catch (Exception)
            {
            }
            passwordEd.Text = password;
        }

        private async System.Threading.Tasks.Task SavePassword(string password)
        {
            // Any old Preferences copy is always removed, so the password is kept at most in
            // SecureStorage.
            Xamarin.Essentials.Preferences.Remove("Password");
            try
            {
                if (password != string.Empty)
                {
                    await Xamarin.Essentials.SecureStorage.SetAsync("Password", password);
                }
                else
                {
                    // An empty password clears the stored entry instead of saving an empty string.
                    Xamarin.Essentials.SecureStorage.Remove("Password");
                }
            }
            catch (Exception)
            {
            }
        }

        private async System.Threading.Tasks.Task UserLogin(string userName, string password)
        {
            this.HideKeyboard();

            // Checks run in order: user name, password, then internet access. The first failure
            // shows its warning and stops the login.
            if (userName == string.Empty)
            {
                DialogsUtils.ShowDialog(this, "Attenzione!", "Nome utente non inserito!", DialogsUtils.MessageIconType.Warning);
                return;
            }

            if (password == string.Empty)
            {
                DialogsUtils.ShowDialog(this, "Attenzione!", "Campo password non inserito!", DialogsUtils.MessageIconType.Warning);
                return;
            }

            if (Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.Internet)
            {
                DialogsUtils.ShowDialogConnNotAvailable(this);
                return;
            }

            // The black-masked HUD and the disabled button cover the server call, and the finally
            // re-enables both whether the call succeeds or throws.
            AndroidHUD.AndHUD.Shared.Show(this, maskType: AndroidHUD.MaskType.Black);
            loginBtn.Enabled = false;

            try
            {
                Utente utente = await new RsManager().UtenteLogin(userName, password);
                AppGlobal.UtenteLogin = utente;
            }
            finally
            {
                AndroidHUD.AndHUD.Shared.Dismiss(this);
                loginBtn.Enabled = true;

                // A null user is reported as an unreachable server, while a returned user with
                // Islogged false is reported as wrong credentials.
                if (AppGlobal.UtenteLogin == null)
                {
                    DialogsUtils.ShowDialog(this, "Attenzione!", "Impossibile contattare il server!", DialogsUtils.MessageIconType.Warning);
                }
                else
                {
                    if (!AppGlobal.UtenteLogin.Islogged)
                    {
                        DialogsUtils.ShowDialog(this, "Attenzione!", "Nome utente o password errati!", DialogsUtils.MessageIconType.Warning);
                    }
                    else
                    {
                        if (ricordamiChk.Checked)
                        {
                            Xamarin.Essentials.Preferences.Set("UserName", userName);
                            await SavePassword(password);
                        }
                        else
                        {
                            Xamarin.Essentials.Preferences.Set("UserName", "");
                            await SavePassword("");
                        }

                        this.RunOnUiThread(() =>
                        {
                            Toast.MakeText(this, "Benvenuto " + AppGlobal.UtenteLogin.NomeUtenteEsteso, ToastLength.Long).Show();
                        });

                        // Returns Ok to the activity that started this one for a result, then
                        // closes the login screen.
                        SetResult(Result.Ok);
                        Finish();
                    }

                }
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }
    }
}
