using System.Text.Json;
using BelvaLio.Device;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Stubs.Server;

// The app keeps process-wide state (Shell.Current, Ioc.Default, the phone's UI loop): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvaLio.Tests;

/// <summary>
/// The app started on the phone stand-in, as a user starts it, against a fresh server stand-in on a loopback port.
/// </summary>
public sealed class AppSession : IDisposable
{
    public WebApplication Server { get; }
    public ServerData Data { get; }
    public string ApiUrl { get; }
    public Phone Phone { get; private set; }
    public List<string> Log { get; } = new();

    private AppSession(WebApplication server, string apiUrl, Phone phone)
    {
        Server = server;
        Data = server.Services.GetRequiredService<ServerData>();
        ApiUrl = apiUrl;
        Phone = phone;
    }

    /// <summary>
    /// Starts the server, then the app. With <paramref name="user"/>, the settings and that user are already saved
    /// (a user who signed in before): the app opens Home. Without, nothing is saved.
    /// </summary>
    public static AppSession Start(string? user = "admin", bool withSettings = true, Action<ServerData>? seed = null)
    {
        var server = StubServer.Create(["--urls", "http://127.0.0.1:0"]);
        seed?.Invoke(server.Services.GetRequiredService<ServerData>());
        server.StartAsync().GetAwaiter().GetResult();
        var apiUrl = server.Urls.First() + "/api/";

        var data = Directory.CreateTempSubdirectory("belvalio-phone-").FullName;
        var preferences = new Dictionary<string, string>();
        var secureStorage = new Dictionary<string, string>();
        if (withSettings)
        {
            preferences["ApiEndPointUrl"] = apiUrl;
            preferences["ApiDossierName"] = "DEMO";
        }
        if (user != null)
        {
            preferences["UserName"] = user;
            secureStorage["Password"] = user;
        }
        File.WriteAllText(Path.Combine(data, Phone.PreferencesFile), JsonSerializer.Serialize(new Dictionary<string, object> { [""] = preferences }));
        File.WriteAllText(Path.Combine(data, Phone.SecureStorageFile), JsonSerializer.Serialize(new Dictionary<string, object> { [""] = secureStorage }));

        var session = new AppSession(server, apiUrl, null!);
        session.Phone = Phone.Start(data, session.Log.Add);
        return session;
    }

    public string Title => Phone.CurrentPage?.Title;

    public string Screen => Phone.Screen();

    /// <summary>The number of the first screen item whose text contains <paramref name="text"/>.</summary>
    public int Item(string text, string kind = null) =>
        Phone.Items.First(i => i.Text.Contains(text, StringComparison.OrdinalIgnoreCase) && (kind == null || i.Kind == kind)).Number;

    public void Dispose()
    {
        Phone.Dispose();
        Directory.Delete(Phone.DataDirectory, true);
        Server.StopAsync().GetAwaiter().GetResult();
        Server.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }
}
