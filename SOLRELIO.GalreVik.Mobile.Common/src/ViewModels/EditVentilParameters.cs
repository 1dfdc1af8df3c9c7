/*
 * Holds the parameters for a ventilation edit dialog: the article id and an optional ventilation.
 */
#region Using Directives
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Maui.Core;
using Microsoft.Extensions.Logging;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Controllers;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using SOLRELIO.GalreVik.Mobile.Common.Services;
using SOLRELIO.GalreVik.Mobile.Common.Sys.Validation;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Nodes;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
#endregion Using Directives

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// IdArticle stays Guid.Empty and Ventilation stays null until the caller sets them.
/// </summary>
internal class EditVentilParameters
{
  #region Properties

  public Guid IdArticle { get; set; }

  public IVentilation? Ventilation { get; set; } = null;

  #endregion Properties
}
