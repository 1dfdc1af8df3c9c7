/*
 * Registers HTTP client setup on a service collection and returns the same collection so calls can
 * be chained. A named client gets a five-minute handler lifetime, and defaults applied to clients
 * from the factory chain the error interceptor, a standard resilience pipeline and an Android
 * primary handler.
 */
using SOLRELIO.GalreVik.Mobile.Common.Web.HttpHandler;

using Microsoft.Extensions.DependencyInjection;

using Polly;
using Polly.Retry;

using System.Net;

using Xamarin.Android.Net;

namespace SOLRELIO.GalreVik.Mobile.Common;

public static class HttpClientConfiguration
{
    /// <summary>
    /// Configure le client HTTP avec la résilience à toute épreuve du monde moderne
    /// </summary>
    /// <param name="services">Collections de services à enregistrer</param>
    /// <returns>collections de services réenregistrés</returns>
    public static IServiceCollection ConfigureHttpClient(
this IServiceCollection services)
    {
        services.AddHttpClient("DefaultClient")
        .SetHandlerLifetime(TimeSpan.FromMinutes(5));

// Transient, because each handler pipeline resolves its own instance.
_ = services.AddTransient<HttpErrorInterceptorHandler>();

_ = services.ConfigureHttpClientDefaults(httpClientBuilder =>
{
    // Added first, so it wraps the resilience handler and sees each request's outcome after
    // retries.
    _ = httpClientBuilder.AddHttpMessageHandler<HttpErrorInterceptorHandler>();
    _ = httpClientBuilder.AddStandardResilienceHandler(
        options =>
        {
            // Caps all attempts together; each single attempt stops at 60 s.
            options.TotalRequestTimeout.Timeout = TimeSpan.FromSeconds(180);
            options.AttemptTimeout.Timeout = TimeSpan.FromSeconds(60);
            // Retries exceptions and non-success codes; for example, a 503 is retried.
            options.Retry.ShouldHandle = args =>
                ValueTask.FromResult<bool>
               (args.Outcome.Result?.StatusCode == HttpStatusCode.GatewayTimeout
               || args.Outcome.Exception != null
               || !(args.Outcome.Result?.IsSuccessStatusCode ?? true));
            // Half of the calls sampled over 150 s must fail to open the breaker.
            options.CircuitBreaker.SamplingDuration = TimeSpan.FromSeconds(150);
            options.CircuitBreaker.FailureRatio = 0.5;
        });

    _ = httpClientBuilder.ConfigurePrimaryHttpMessageHandler(() =>
        new AndroidMessageHandler
        {
            // Activer le suivi des redirections
            AllowAutoRedirect = true,
            MaxAutomaticRedirections = 3,
            ReadTimeout = TimeSpan.FromSeconds(60),
            ConnectTimeout = TimeSpan.FromSeconds(20)
        });

        });
        return services;
    }
}
