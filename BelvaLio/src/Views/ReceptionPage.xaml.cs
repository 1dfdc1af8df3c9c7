using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Attributes;
using BelvaLio.ViewModels;

namespace BelvaLio.Views;

[ViewModel(typeof(ReceptionViewModel))]
public partial class ReceptionPage : ContentPage
{
}
