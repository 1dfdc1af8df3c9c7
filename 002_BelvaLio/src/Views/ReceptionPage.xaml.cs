using SOLRELIO.GalreVik.Mobile.Common.Vmmv.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(ReceptionViewModel))]
public partial class ReceptionPage : ContentPage
{
}
