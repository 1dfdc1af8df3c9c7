namespace SOLRELIO.GalreVik.Mobile.Common.Vmmv.Dialogs;

public class DialogParameters : ParametersBase, IDialogParameters
{
}
