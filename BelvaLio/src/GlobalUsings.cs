// Namespaces the view models share; CasierContentViewModel has no using directives of its own.
// SOLRELIO.GalreVik.Mobile.Common.Properties is not here: with BelvaLio.Properties imported by
// other files, an unqualified Resources would become ambiguous there.
global using CommunityToolkit.Mvvm.ComponentModel;
global using CommunityToolkit.Mvvm.Input;
global using Microsoft.Extensions.Logging;
global using SOLRELIO.GalreVik.Mobile.Common;
global using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
global using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
global using SOLRELIO.GalreVik.Mobile.Common.Sys.Collections.ObjectModel;
global using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
global using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
global using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
global using BelvaLio.Models;
