// Stands in for the .NET for Android HTTP handler (Xamarin.Android.Net.AndroidMessageHandler).
// It does real HTTP through .NET's SocketsHttpHandler, with the settings the Android handler has.
namespace Xamarin.Android.Net
{
    public class AndroidMessageHandler : HttpMessageHandler
    {
        private HttpMessageInvoker? _invoker;

        public bool AllowAutoRedirect { get; set; } = true;

        public int MaxAutomaticRedirections { get; set; } = 50;

        /// <summary>Longest wait for the connection to the server.</summary>
        public TimeSpan ConnectTimeout { get; set; } = TimeSpan.FromSeconds(120);

        /// <summary>Longest wait for the server's answer once the request is sent.</summary>
        public TimeSpan ReadTimeout { get; set; } = TimeSpan.FromHours(24);

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Like the Android handler, the settings are read when the first request goes out.
            if (_invoker is null)
            {
                var invoker = new HttpMessageInvoker(new SocketsHttpHandler
                {
                    AllowAutoRedirect = AllowAutoRedirect,
                    MaxAutomaticRedirections = MaxAutomaticRedirections,
                    ConnectTimeout = ConnectTimeout,
                });
                if (Interlocked.CompareExchange(ref _invoker, invoker, null) is not null)
                    invoker.Dispose();
            }

            using var readTimeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            readTimeout.CancelAfter(ReadTimeout);
            try
            {
                return await _invoker.SendAsync(request, readTimeout.Token).ConfigureAwait(false);
            }
            catch (OperationCanceledException ex) when (!cancellationToken.IsCancellationRequested)
            {
                throw new TaskCanceledException($"No answer within the read timeout ({ReadTimeout}).", new TimeoutException(ex.Message, ex));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _invoker?.Dispose();
            base.Dispose(disposing);
        }
    }
}
