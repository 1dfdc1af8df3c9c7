/*
 * Parameter bag for dialogs; DialogService creates empty ones for missing or cancelled results.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;

public class DialogParameters : ParametersBase, IDialogParameters
{
}
