/*
 * Declares a class with no members and no implemented interfaces.
 */
using Microsoft.Maui.Controls;

namespace SOLRELIO.GalreVik.Mobile.Common.Xamlib.Converters;

public class ItemTappedEventArgsConverter
{
    
}
