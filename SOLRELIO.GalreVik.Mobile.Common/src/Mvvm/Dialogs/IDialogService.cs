namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

public interface IDialogService
{
    /// <summary>
    /// Shows the dialog view registered under <paramref name="name"/> (its class name) and
    /// completes when its view model closes it.
    /// </summary>
    Task<IDialogResult> ShowDialog2Async(string name, IDialogParameters parameters);
}
