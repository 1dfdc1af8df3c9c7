namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

public interface IDialogResult
{
    /// <summary>
    /// What the dialog returned; empty (never null) when it was cancelled.
    /// </summary>
    IDialogParameters Parameters { get; }
}

internal class DialogResult(IDialogParameters parameters) : IDialogResult
{
    public IDialogParameters Parameters { get; } = parameters;
}
