namespace SOLRELIO.GalreVik.Mobile.Common.Mvvm.Messages;

/// <summary>
/// Asks the view registered under the message token to take the focus.
/// </summary>
public class ViewFocusMessage
{
}
