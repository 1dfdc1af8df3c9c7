/*
 * Covers the app's start and session: reconnecting a saved user, a server that refuses the app's
 * version, sign-in without settings or with a wrong password, the home page's group and
 * statistics, replacing an expired group, signing out, and the HTTP client's handling of a 404.
 * Each test builds an AppSession; with user null nothing is saved and the app opens Sign in.
 * Captions and buttons are matched through the app's resource strings. Expire seeds an expired
 * group, and Stats reads the three home figures.
 */
using System.Text.Json.Serialization.Metadata;
using BelvaLio.Device;
using Microsoft.Extensions.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.Views;
using SOLRELIO.GalreVik.Mobile.Common.Web;
using Stubs.Server;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;
using GroupeVentil = SOLRELIO.GalreVik.Mobile.Common.Models.GroupeVentil;
using Resources = BelvaLio.Properties.Resources;

namespace BelvaLio.Tests;

/// <summary>Start, settings, sign-in, error page and home.</summary>
public class StartJobTests
{
    [Fact]
    public void Start_with_a_saved_user_signs_in_again_and_opens_home()
    {
        // The default session saves admin and the settings, so the start lands on the Inventory
        // home page.
        using var app = AppSession.Start();
        Assert.Equal("Inventory", app.Title);
        Assert.Contains("Demo warehouse", app.Screen);
    }

    [Fact]
    public void Start_refused_for_too_old_a_version_shows_the_error_page_whose_button_opens_the_download_page()
    {
        // A minimum above the app's 1.0 makes the server refuse the start.
        using var app = AppSession.Start(seed: d => d.MinAppVersion = "2.0");
        Assert.IsType<ErrorPage>(app.Phone.CurrentPage);
        Assert.Contains("Version 1.0 is too old, minimum 2.0", app.Screen);

        app.Phone.Tap(CommonResources.DownloadLatestVersion);
        Assert.Contains("[browser] opens https://downloads.example/mobile-download/", app.Log);
    }

    [Fact]
    public void Start_without_settings_opens_login_with_the_reason_and_the_settings_entered_there_are_kept()
    {
        // No settings and no user: the login page shows why it can't reach the server.
        using var app = AppSession.Start(user: null, withSettings: false);
        Assert.Equal("Sign in", app.Title);
        Assert.Contains("The API endpoint URL is empty.", app.Screen);

        app.Phone.Menu(CommonResources.Settings);
        // Entry 2 is the URL, padded with spaces that must be trimmed, since the restart check
        // below compares the plain URL.
        app.Phone.Type(2, $" {app.ApiUrl} ");
        // Entry 4 is the dossier name.
        app.Phone.Type(4, "DEMO");
        app.Phone.Tap(CommonResources.Ok);
        var login = app.Screen;
        Assert.Equal("Sign in", app.Title);

        // Restarted on the same data, the app checks the server with the kept settings: Login without a warning.
        using var phone = Phone.Start(app.Phone.DataDirectory, app.Log.Add);
        // The same screen as before the restart, so no empty-URL warning.
        Assert.Equal(login, phone.Screen());
        var settings = phone.Services.GetRequiredService<AppSettings>();
        Assert.Equal((app.ApiUrl, "DEMO"), (settings.ApiEndPointUrl, settings.ApiDossierName));
    }

    [Fact]
    public void Sign_in_refuses_a_wrong_password_then_opens_home_and_keeps_the_user()
    {
        using var app = AppSession.Start(user: null);
        var settings = app.Phone.Services.GetRequiredService<AppSettings>();
        // Entries 3 and 4 are the user name and the password.
        app.Phone.Type(3, "admin");
        app.Phone.Type(4, "wrong"); // the keyboard's Done signs in
        Assert.Contains(CommonResources.SignInFailed, app.Screen);

        app.Phone.Type(4, "admin");
        Assert.Equal("Inventory", app.Title);
        Assert.Equal(("admin", "admin"), (settings.UserName, settings.Password));
        // The password must not reach the preferences file; the session keeps it in the separate
        // secure-storage file.
        Assert.DoesNotContain("Password", File.ReadAllText(Path.Combine(app.Phone.DataDirectory, Phone.PreferencesFile)));
    }

    [Fact]
    public void Home_shows_the_group_and_the_server_stats_refreshes_them_and_starts_counting()
    {
        using var app = AppSession.Start();
        Assert.Contains($"{Resources.Group} 1 from ", app.Screen);
        // 11 lots on the site, none counted.
        Assert.Equal(["11", "0", "11"], Stats(app));

        // Another scanner counts a lot meanwhile.
        var line = app.Data.StockLines[0];
        // The first stock line counted on the server as if by another device; Refresh must show 1
        // counted, 10 left.
        lock (app.Data) app.Data.Counts.Add(new InvCount { GroupId = 1, IdArticle = line.IdArticle, CodeStock = "STO", CodeCasier = "A01", Qu = 12 });
        app.Phone.Refresh();
        Assert.Equal(["11", "1", "10"], Stats(app));

        app.Phone.Tap(CommonResources.Start);
        Assert.Equal(CommonResources.SelectLocker, app.Title);
    }

    [Fact]
    public void An_admin_replaces_an_expired_group_after_confirming()
    {
        // Expire puts the group's end 40 days back.
        using var app = AppSession.Start(seed: Expire);
        // The admin variant of the message, with the group's 70 days.
        Assert.Contains(string.Format(Resources.InvGroupExpired1, 70), app.Screen);
        Assert.Contains($"[button] {CommonResources.Start} (disabled)", app.Screen);

        // No to the confirmation leaves the single group.
        app.Phone.Answers.Enqueue(CommonResources.No);
        app.Phone.Tap(Resources.CreateNewGroup);
        Assert.Single(app.Data.Groups);

        app.Phone.Tap(Resources.CreateNewGroup);
        Assert.Equal(Resources.QstCreateGroup, app.Phone.Dialog.Message);
        app.Phone.Answer(CommonResources.Yes);
        // The new group's id, 2, is in the message.
        Assert.Equal(string.Format(Resources.GroupCreated, 2), app.Phone.Dialog.Message);
        app.Phone.Answer(CommonResources.Ok);

        Assert.Equal(2, app.Data.Groups.Count);
        Assert.Contains($"{Resources.Group} 2 from ", app.Screen);
        Assert.DoesNotContain("expired", app.Screen);
        Assert.DoesNotContain("disabled", app.Screen);
        Assert.DoesNotContain($"[button] {Resources.CreateNewGroup}", app.Screen);
    }

    [Fact]
    public void A_user_who_is_not_admin_can_neither_count_in_an_expired_group_nor_replace_it()
    {
        using var app = AppSession.Start("user", seed: Expire);
        // The non-admin variant of the message, also with 70 days.
        Assert.Contains(string.Format(Resources.InvGroupExpired2, 70), app.Screen);
        Assert.Contains($"[button] {CommonResources.Start} (disabled)", app.Screen);
        Assert.Contains($"{Resources.CreateNewGroup} (disabled)", app.Screen);
        Assert.DoesNotContain($"[button] {Resources.CreateNewGroup}", app.Screen);
    }

    [Fact]
    public void Sign_out_forgets_the_password_and_returns_to_login()
    {
        using var app = AppSession.Start();
        app.Phone.Menu(CommonResources.SignOut);
        Assert.Equal("Sign in", app.Title);
        Assert.Contains("[entry] admin", app.Screen);
        var settings = app.Phone.Services.GetRequiredService<AppSettings>();
        // Signing out keeps the user name for the next sign-in but clears the password.
        Assert.Equal(("admin", null), (settings.UserName, settings.Password));
    }

    [Fact]
    public async Task WebApiClient_gives_null_for_a_404_only_when_asked_and_turns_an_error_body_into_a_UserMessageException()
    {
        using var app = AppSession.Start(user: null);
        // A client built by hand on the app's HTTP factory and JSON resolver, asked for a random
        // unknown group.
        var api = new WebApiClient(app.Phone.Services.GetRequiredService<IHttpClientFactory>(), app.ApiUrl,
            app.Phone.Services.GetRequiredService<IJsonTypeInfoResolver>());
        var path = $"DEMO/ventilations/groupes/{Guid.NewGuid()}";

        // true asks for null on a 404.
        Assert.Null(await api.GetAsync<GroupeVentil>(path, true));
        var error = await Assert.ThrowsAsync<UserMessageException>(() => api.GetAsync<GroupeVentil>(path));
        // The error body's code and message reach the exception.
        Assert.Equal((404, "Unknown ventilation group"), (error.Code, error.Message));
    }

    /// <summary>The group started 70 days ago and ended 40 days ago, past the 30 days' grace.</summary>
    private static void Expire(ServerData d)
    {
        d.Groups[0].StartDate = ServerData.Now().Date.AddDays(-70);
        // The end is derived from the start so the two stay 30 days apart.
        d.Groups[0].EndDate = d.Groups[0].StartDate.AddDays(30);
    }

    /// <summary>Lots on the site, counted, left to count: the figure after each caption.</summary>
    private static string[] Stats(AppSession app) =>
        [..new[] { Resources.ArtLotsOnThisPos, Resources.ArtLotsInventoried, Resources.ArtLotsLeftToCount }.Select(c => app.Phone.Items[app.Item(c)].Text)];
}
