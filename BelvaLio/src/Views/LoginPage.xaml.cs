/*
 * Moves the return key from the user-name field to the password field, then to sign-in, and forces
 * the light theme.
 */
namespace BelvaLio.Views
{
    [global::SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes.ViewModelAttribute(typeof(global::BelvaLio.ViewModels.LoginViewModel))]
    public partial class LoginPage : global::Microsoft.Maui.Controls.ContentPage
    {
        public LoginPage()
        {
            // Must run first so the named entries exist before handlers attach.
            InitializeComponent();
            UserNameEntry.Completed += (object sender, global::System.EventArgs e) => { PasswordEntry.Focus(); };
            // Needs BindingContext to already be a LoginViewModel.
            PasswordEntry.Completed += (object sender, global::System.EventArgs e) => { ((global::BelvaLio.ViewModels.LoginViewModel)BindingContext).SignInCommand.Execute(null); };
            // Sets the theme for the whole application, not only this page.
            global::Microsoft.Maui.Controls.Application.Current.UserAppTheme = global::Microsoft.Maui.ApplicationModel.AppTheme.Light;
        }
    }
}
