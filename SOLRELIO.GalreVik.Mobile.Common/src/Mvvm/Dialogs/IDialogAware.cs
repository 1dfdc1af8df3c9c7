namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

/// <summary>
/// View model of a dialog view shown by <see cref="IDialogService"/>.
/// </summary>
public interface IDialogAware
{
    /// <summary>
    /// Checked when the view model raises <see cref="RequestClose"/>; false keeps the dialog open.
    /// </summary>
    bool CanCloseDialog { get; }

    void OnDialogClosed();

    Task OnDialogOpened(IDialogParameters parameters);

    /// <summary>
    /// Raised to close the dialog with a result; null means cancelled.
    /// </summary>
    event Action<IDialogParameters> RequestClose;
}
