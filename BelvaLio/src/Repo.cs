/*
 * Keeps the shared LocalStore in step with server calls made through Proxy. Closing a casier
 * stores the refreshed casier stats and clears IsClosing. Reloading refreshes the current
 * inventory group and the selected casier. Starting a close sets IsClosing before asking the
 * server what is left to count.
 */
using SOLRELIO.GalreVik.Mobile.Common;
using BelvaLio.Models;

namespace BelvaLio
{
    /// <summary>
    /// Repository principal pour l'inventaire articles
    /// </summary>
    public class Repo : IRepo
    {
        private readonly Proxy _proxy;
        private readonly LocalStore _localStore;

        public Repo(IProxy proxy, LocalStore localStore)
        {
            // The cast throws InvalidCastException if the injected IProxy is not a Proxy.
            _proxy = (Proxy)proxy;
            _localStore = localStore;
        }
        public async Task CloseCasierAsync(string codeStock, string codeCasier)
        {
            _localStore.StockCasier = await _proxy.CloseCasierAsync(codeStock, codeCasier);
            _localStore.IsClosing = false;


        }

        public async Task CloseCasierAllAsync(string codeStock, string codeCasier)
        {
            _localStore.StockCasier = await _proxy.CloseCasierAllAsync(codeStock, codeCasier);
            _localStore.IsClosing = false;
        }

        public async Task ReloadStoreAsync()
        {
            _localStore.InvGroup = await _proxy.GetLastInvGroupAsync();
            // Stats are re-read only when a casier is already selected, using that casier's own
            // codes.
            if (_localStore.StockCasier != null)
                _localStore.StockCasier = await _proxy.GetStockCasierStatsAsync(_localStore.StockCasier.CodeStock, _localStore.StockCasier.CodeCasier);

        }

        /// <summary>
        /// Démarre la fermeture du casier ou retourne le nombre d'articles à faire avant la fermeture
        /// </summary>
        public async Task<InventArtToCloseBundle> StartCloseLockerAsync(string codeStock, string codeCasier)
        {
            // Set before the request, it stays true when articles remain or when a call throws,
            // and is cleared by a successful close.
            _localStore.IsClosing = true;

            var artToCloseBundle = await _proxy.GetNextArticleToCloseAsync(codeStock, codeCasier);
            // Zero remaining closes the casier at once; a count of 3 instead leaves IsClosing true
            // and returns the bundle so counting can continue.
            if (artToCloseBundle.ToCloseCount == 0)
                await CloseCasierAsync(codeStock, codeCasier);

            return artToCloseBundle;

        }
    }
}
