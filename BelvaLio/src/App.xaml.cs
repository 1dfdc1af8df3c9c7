/*
 * Sets up the MAUI application. It registers the Syncfusion license, loads its XAML, forces the
 * light theme and keeps the provider it was given as Services for IServicesAware. It then opens a
 * window hosting AppShell.
 */
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using System;
using Application = Microsoft.Maui.Controls.Application;
using Syncfusion.Licensing;

namespace BelvaLio;

public partial class App : Application, IServicesAware
{
    public IServiceProvider Services { get; private set; }

    public App(IServiceProvider serviceProvider)
    {
        
        SyncfusionLicenseProvider.RegisterLicense(
            "YOUR_SYNCFUSION_LICENSE_KEY");

        InitializeComponent();

        Application.Current.UserAppTheme = AppTheme.Light;
      
        Services = serviceProvider;
        
    }

    protected override Window CreateWindow(IActivationState? activationState)
    {
        return new Window(new AppShell());
    }
}
