/*
 * Declares asynchronous repository operations to close a stock's casier, close it entirely, reload
 * the store, and start closing a locker.
 */
using BelvaLio.Models;

namespace BelvaLio {
    public interface IRepo {
        Task CloseCasierAsync( string codeStock, string codeCasier );

        Task CloseCasierAllAsync( string codeStock, string codeCasier );

        Task ReloadStoreAsync();

        Task<InventArtToCloseBundle> StartCloseLockerAsync(
            string codeStock, string codeCasier );
    }
}
