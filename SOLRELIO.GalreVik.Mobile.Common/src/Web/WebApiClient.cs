using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using SOLRELIO.GalreVik.Mobile.Common.Dtos;

namespace SOLRELIO.GalreVik.Mobile.Common.Web;

/// <summary>
/// JSON client of the REST server, made anew for each call. Paths are relative to endPointUrl,
/// which ends with '/'. Bodies are PascalCase, as the DTOs are declared. Error bodies
/// {"Code","Message"} become UserMessageException in HttpErrorInterceptorHandler.
/// </summary>
public class WebApiClient
{
    /// <summary>
    /// Name of the client registered by HttpClientConfiguration.
    /// </summary>
    private const string ClientName = "DefaultClient";

    /// <summary>
    /// The server refuses versions below its minimum with code 9000.
    /// </summary>
    private const string AppVersionHeader = "X-App-Version";

    /// <summary>
    /// Set on a request whose 404 the caller turns into null; the error handler lets it through.
    /// </summary>
    internal static readonly HttpRequestOptionsKey<bool> NullIfNotFoundKey = new("NullIfNotFound");

    private readonly IHttpClientFactory _httpClientFactory;
    private readonly Uri _endPoint;
    private readonly JsonSerializerOptions _jsonOptions;

    public WebApiClient(IHttpClientFactory httpClientFactory, string endPointUrl, IJsonTypeInfoResolver jsonResolver)
    {
        _httpClientFactory = httpClientFactory;
        _endPoint = new Uri(endPointUrl);
        // The given source-generated metadata comes first; reflection covers what no context
        // registers (anonymous bodies, object).
        _jsonOptions = new JsonSerializerOptions
        {
            TypeInfoResolver = JsonTypeInfoResolver.Combine(jsonResolver, new DefaultJsonTypeInfoResolver())
        };
    }

    /// <summary>
    /// With nullIfNotFound, a 404 gives default(T); otherwise it throws like any other error.
    /// </summary>
    public Task<T> GetAsync<T>(string relativeUrl, bool nullIfNotFound = false)
        => SendAsync<T>(HttpMethod.Get, relativeUrl, null, nullIfNotFound);

    /// <summary>
    /// A null body sends an empty POST.
    /// </summary>
    public Task<T> PostAsync<T>(string relativeUrl, object? body)
        => SendAsync<T>(HttpMethod.Post, relativeUrl, body, false);

    public Task<T> PatchAsync<T>(string relativeUrl, object body)
        => SendAsync<T>(HttpMethod.Patch, relativeUrl, body, false);

    /// <summary>
    /// Posts the credentials; a null answer means they were refused.
    /// </summary>
    public Task<SessionInfo> SignInAsync(string relativeUrl, string userName, string password)
        => PostAsync<SessionInfo>(relativeUrl, new SignInRequestDto(userName, password));

    private async Task<T> SendAsync<T>(HttpMethod method, string relativeUrl, object? body, bool nullIfNotFound)
    {
        using var request = new HttpRequestMessage(method, new Uri(_endPoint, relativeUrl));
        request.Headers.Add(AppVersionHeader, AppInfo.Current.VersionString);
        request.Options.Set(NullIfNotFoundKey, nullIfNotFound);
        if (body != null)
            request.Content = new StringContent(JsonSerializer.Serialize(body, body.GetType(), _jsonOptions), Encoding.UTF8, "application/json");

        using var client = _httpClientFactory.CreateClient(ClientName);
        using var response = await client.SendAsync(request);

        if (nullIfNotFound && response.StatusCode == HttpStatusCode.NotFound)
            return default;
        response.EnsureSuccessStatusCode();

        // No content (204 or an empty body) gives default(T).
        var json = await response.Content.ReadAsStringAsync();
        if (string.IsNullOrWhiteSpace(json))
            return default;
        return JsonSerializer.Deserialize<T>(json, _jsonOptions);
    }
}
