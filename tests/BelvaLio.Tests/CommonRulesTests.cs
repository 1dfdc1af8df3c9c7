/*
 * Checks three rules of the Common library outside any page: the query string built by
 * QueryBuilder, how NavigationParameters read missing or null values, and the navigation mode the
 * navigation service stamps on parameters. The last test needs the running app, so it starts a
 * session with no saved user and runs navigation on the phone's UI loop through Phone.Run.
 */
using Microsoft.Extensions.DependencyInjection;
using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.Sys;
using NavigationMode = SOLRELIO.GalreVik.Mobile.Common.NavigationMode;

namespace BelvaLio.Tests;

/// <summary>
/// Rules of the Common library that the jobs rest on: query strings, navigation parameters and the navigation mode.
/// </summary>
public class CommonRulesTests
{
    [Fact]
    public void QueryBuilder_gives_its_own_leading_question_mark_and_encodes_values()
    {
        var query = new QueryBuilder();
        // An empty builder gives an empty string, not a lone "?".
        Assert.Equal(string.Empty, query.ToString());

        query.Add("search", "a b&c/é");
        query.Add("skip", 20);
        query.Add("isbarcode", true);
        query.Add("codeVentil1", Ventilation.Ignore.CodeVentil1);

        // Values are percent-encoded (space as %20, & as %26, / as %2F, é as its two UTF-8 bytes),
        // booleans come out lower-case, and the Ignore ventilation's code goes out as the proxy's
        // ignore value.
        Assert.Equal("?search=a%20b%26c%2F%C3%A9&skip=20&isbarcode=true&codeVentil1=" + ProxyBase.IgnoreParamValue, query.ToString());
    }

    [Fact]
    public void Parameters_read_a_missing_key_or_a_null_value_as_the_default()
    {
        // Id is present with a null value while WithNegatives and CodeBar are absent; both cases
        // read as the type's default.
        var parameters = new NavigationParameters { { "Id", (Guid?)null }, { "Count", 3 } };

        Assert.Equal(Guid.Empty, parameters.GetValue<Guid>("Id"));
        Assert.False(parameters.GetValue<bool>("WithNegatives"));
        Assert.Null(parameters.GetValue<string>("CodeBar"));
        Assert.Equal(3, parameters.GetValue<int>("Count"));
    }

    [Fact]
    public void The_navigation_service_stamps_a_push_as_new_and_a_return_as_back()
    {
        using var app = AppSession.Start(user: null);
        var navigation = app.Phone.Services.GetRequiredService<INavigationService>();
        var parameters = new NavigationParameters();

        // Run executes the call on the phone's UI loop, where navigation takes place.
        app.Phone.Run(() => navigation.Navigate2Async("AppSettingsPage", parameters));
        Assert.Equal("Settings", app.Title);
        app.Phone.Run(() => navigation.GoBackAsync(parameters));
        Assert.Equal("Sign in", app.Title);
        // GoBackAsync stamped the shared parameters Back.
        Assert.Equal(NavigationMode.Back, parameters.GetNavigationMode());
        // The same parameters, read as Back, are pushed again: the push must stamp them New.
        app.Phone.Run(() => navigation.Navigate2Async("AppSettingsPage", parameters));
        Assert.Equal(NavigationMode.New, parameters.GetNavigationMode());
    }
}
