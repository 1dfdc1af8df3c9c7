namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;

/// <summary>
/// Parameters handed to a view model's OnNavigatedTo/OnNavigatedFrom. GetValue returns the default
/// of <typeparamref name="T"/> for a missing key.
/// </summary>
public interface INavigationParameters
{
    bool ContainsKey(string key);

    T GetValue<T>(string key);

    bool TryGetValue<T>(string key, out T value);
}
