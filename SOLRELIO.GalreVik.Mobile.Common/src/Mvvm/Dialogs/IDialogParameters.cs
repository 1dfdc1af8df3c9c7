namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

/// <summary>
/// Parameters passed to a dialog and returned by it. GetValue returns the default of
/// <typeparamref name="T"/> for a missing key or a null value.
/// </summary>
public interface IDialogParameters
{
    int Count { get; }

    bool ContainsKey(string key);

    T GetValue<T>(string key);
}
