/*
 * Inspects each answer after the inner handler returns and acts only on failures that WebApiClient
 * did not ask to keep. For those, the body is read and parsed as JSON, and only a root object with
 * an integer Code becomes an exception.
 */
using System.Net;
using System.Text.Json;

namespace SOLRELIO.GalreVik.Mobile.Common.Web.HttpHandler;

/// <summary>
/// Turns a non-success answer carrying the server's error body {"Code":…,"Message":…} into a
/// UserMessageException. A 404 that WebApiClient turns into null, and any other error, pass
/// through unchanged.
/// </summary>
public class HttpErrorInterceptorHandler : DelegatingHandler
{
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var response = await base.SendAsync(request, cancellationToken);
        if (response.IsSuccessStatusCode) return response;
        // WebApiClient sets this option on every request, so a 404 passes through only when that
        // call asked for null.
        if (response.StatusCode == HttpStatusCode.NotFound
            && request.Options.TryGetValue(WebApiClient.NullIfNotFoundKey, out var nullIfNotFound) && nullIfNotFound)
            return response;

        var body = await response.Content.ReadAsStringAsync(cancellationToken);
        if (TryReadError(body, out var code, out var message))
        {
            // No caller receives a response once the exception is thrown, so the response is
            // disposed here.
            response.Dispose();
            throw new UserMessageException(code, message);
        }
        // A body without a usable Code goes back to WebApiClient, where EnsureSuccessStatusCode
        // raises the HTTP error.
        return response;
    }

    private static bool TryReadError(string body, out int code, out string message)
    {
        code = 0;
        message = null;
        try
        {
            using var doc = JsonDocument.Parse(body);
            // Example: {"Code":9000} passes, while a Code of "9000" (a string) or 3.5 (not an
            // Int32) returns false.
            if (doc.RootElement.ValueKind != JsonValueKind.Object
                || !doc.RootElement.TryGetProperty("Code", out var codeElement)
                || codeElement.ValueKind != JsonValueKind.Number
                || !codeElement.TryGetInt32(out code))
                return false;
            // A missing or non-string Message gives an empty text instead of null.
            message = doc.RootElement.TryGetProperty("Message", out var messageElement)
                      && messageElement.ValueKind == JsonValueKind.String
                          ? messageElement.GetString()
                          : string.Empty;
            return true;
        }
        catch (JsonException)
        {
            // An empty or non-JSON body, such as an HTML error page, ends here as false.
            return false;
        }
    }
}
