/*
 * Backs a dialog where the user picks or types a serial number and a lot number for an article.
 * When the "Dlc" option is on, a date entry takes the place of the serial number. OnDialogOpened
 * reads an EditSerialLotParameters from the "EditParameters" entry, copies its option flags and
 * current values, and picks a list title. It then loads two lists from the proxy: one requested
 * without a stock casier and one with the given casier. ShowAll switches the displayed Items
 * between those two lists. Tapping an entry fills the fields; Ok validates and closes the dialog
 * with a new SerialLot, while Close closes it with null parameters.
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
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Nodes;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using SOLRELIO.Sys;
using SOLRELIO.Sys.Validation;
#endregion Using Directives

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// Carried in the "EditParameters" dialog parameter; every member except IdArticle may be null, and
/// OnDialogOpened then falls back to false flags and null field values.
/// </summary>
internal class EditSerialLotParameters
{
  #region Properties

  public Guid IdArticle { get; set; }

  public IVentilation? Ventilation { get; set; } = null;

  public ISerialLot? SerialLot { get; set; } = null;

  public IStockCasier? StockCasier { get; set; } = null;

  public SerialLotOptions? Options { get; set; } = null;

  #endregion Properties
}

public partial class EditSerialLotViewModel : ValidatableViewModelBase, IDialogAware
{
  #region Fields

  [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
  private ILogger<EditSerialLotViewModel> _logger;

  /// <summary>
  /// Set by a direct cast in the constructor, so construction throws InvalidCastException when the
  /// injected IProxy is not a ProxyBase.
  /// </summary>
  private readonly ProxyBase _proxy;

  [ObservableProperty]
  private string? _title;

  [ObservableProperty]
  private bool _numSerieRequis = false;

  [ObservableProperty]
  private bool _numLotRequis = false;

  [ObservableProperty]
  private bool _gererDLC = false;

  [ObservableProperty]
  private string? _message;

  [ObservableProperty]
  [NotifyCanExecuteChangedFor(nameof(OkCommand))]
  [StringLengthLoc(25)]
  [Display(Name = nameof(ModelLng.SerialNo))]
  private string? _numSerie;

  /// <summary>
  /// Required only while GererDLC is true; in that mode the value is returned to the caller in the
  /// SerialLot's NumSerie field.
  /// </summary>
  [ObservableProperty]
  [NotifyDataErrorInfo]
  [RequiredIfLoc(nameof(GererDLC), true)]
  [Display(Name = nameof(ModelLng.DlcTemplated), ResourceType = typeof(Resources))]
  [Dlc]
  private string? _dlc;

  [ObservableProperty]
  [NotifyDataErrorInfo]
  [NotifyCanExecuteChangedFor(nameof(OkCommand))]
  [StringLengthLoc(25)]
  [Display(Name = nameof(ModelLng.LotNo), ResourceType = typeof(Resources))]
  private string? _numLot;

  [ObservableProperty]
  private string? _serialsLotsListTitle;

  [ObservableProperty]
  private bool _showAll;

  [ObservableProperty]
  private IList<SerialLotQu> _items;

  [ObservableProperty]
  private bool _hasItems;

  [ObservableProperty]
  private bool _hasMoreItems;

  /// <summary>
  /// List fetched with the StockCasier filter; Items points at either this list or _allItems, and
  /// GetDataAsync replaces both.
  /// </summary>
  private IList<SerialLotQu> _scopedItems;

  private IList<SerialLotQu> _allItems;
  #endregion Fields

  #region Constructors

  public EditSerialLotViewModel(IProxy proxy, ILogger<EditSerialLotViewModel> logger)
  {
    _logger = logger;
    _proxy = (ProxyBase)proxy;
    _items = new List<SerialLotQu>();
    _scopedItems = new List<SerialLotQu>();
    _allItems = new List<SerialLotQu>();
  }

  #endregion Constructors

  #region Public methods

  public event Action<IDialogParameters>? RequestClose;

  [RelayCommand]
  private void Close()
  {
    RequestClose?.Invoke(null);
  }

  /// <summary>
  /// False until something subscribes to RequestClose.
  /// </summary>
  public bool CanCloseDialog => RequestClose != null;
  public void OnDialogClosed() { }

  [RelayCommand(CanExecute = nameof(CanExecuteOkCommand))]
  [RequiresUnreferencedCode("This method required unreferenced code")]
  private void Ok()
  {
    try
    {
      // Any validation error keeps the dialog open and only sets Message.
      ValidateModel();
      if (HasErrors)
      {
        Message = Validation.Err_FieldsOnError;
        return;
      }

      // NumSerie carries Dlc when GererDLC is true and the serial number otherwise, matching how
      // ItemTapped and OnDialogOpened fill the fields; a null NumLot becomes an empty string.
      DialogParameters p = new()
      {
        {
          "SerialLot",
          new SerialLot
          {
            NumSerie = (GererDLC ? Dlc : NumSerie).GetValueOrEmpty(),
            NumLot = NumLot ?? string.Empty
          }
        }
      };

      RequestClose?.Invoke(p);
    }
    catch (Exception ex)
    {
      // Errors are shown in Message and logged rather than rethrown, so the dialog stays open.
      Message = UserNotification.GetExceptionMessage(ex);
      _logger.LogCritical("An unexpected error happened: {ex}", ex);
    }
  }

  private bool CanExecuteOkCommand()
  {
    return true;
  }

  #endregion Public methods

  #region Event handlers

  [RelayCommand]
  [RequiresUnreferencedCode("This method required unreferenced code")]
  private void ItemTapped(SerialLotQu tappedItem)
  {
    ValidateModel();

    // The tapped item's NumSerie goes to Dlc or NumSerie according to GererDLC, the same mapping
    // Ok uses to build the result.
    if (GererDLC)
      Dlc = tappedItem.NumSerie;
    else
      NumSerie = tappedItem.NumSerie;

    NumLot = tappedItem.NumLot;

    // Drops model errors and Message after the fields are filled.
    ClearMainErrors();
  }

  public async Task OnDialogOpened(IDialogParameters parameters)
  {
    try
    {
      // A missing entry throws, which the catch below turns into Message, so no data is loaded.
      if (!parameters.ContainsKey("EditParameters"))
        throw new InvalidOperationException("EditParameters expected on OnNavigateTo.");

      Title = Resources.Traceability;

      EditSerialLotParameters? editParameters = parameters.GetValue<EditSerialLotParameters>("EditParameters");

      NumSerieRequis = editParameters?.Options?.NumSerieRequis ?? false;
      NumLotRequis = editParameters?.Options?.NumLotRequis ?? false;
      GererDLC = editParameters?.Options?.GererDLC ?? false;

      if (GererDLC)
        Dlc = editParameters?.SerialLot?.NumSerie;
      else
        NumSerie = editParameters?.SerialLot?.NumSerie;

      NumLot = editParameters?.SerialLot?.NumLot;

      // NumSerieRequis outranks GererDLC in both branches. Example: NumLotRequis true,
      // NumSerieRequis false and GererDLC true gives ExistingDlcsLots; all three false gives an
      // empty title.
      SerialsLotsListTitle = NumLotRequis
                             ? NumSerieRequis
                               ? Resources.ExistingSerialsLots
                               : GererDLC
                                 ? Resources.ExistingDlcsLots
                                 : Resources.ExistingLots
                             : NumSerieRequis
                               ? Resources.ExistingSerials
                               : GererDLC
                                 ? Resources.ExistingDlcs
                                 : string.Empty;

      await GetDataAsync(editParameters);
    }
    catch (Exception ex)
    {
      Message = UserNotification.GetExceptionMessage(ex);
      _logger.LogCritical("An unexpected error happened: {ex}", ex);
    }
  }

  protected override void OnPropertyChanged(PropertyChangedEventArgs args)
  {
    base.OnPropertyChanged(args);

    // Any change to NumSerie or NumLot, typed or set by a tap, clears the errors and Message.
    switch (args.PropertyName)
    {
      case nameof(NumSerie):
      case nameof(NumLot):
        ClearMainErrors();
        break;
      case nameof(ShowAll):
        Items = ShowAll ? _allItems : _scopedItems; // Switch items between allItems and ScopedItems with ShowAll button
        break;
    }
  }
  #endregion Event handlers

  #region Private methods

  private void ClearMainErrors()
  {
    ClearModelErrors();

    Message = null;
  }

  /// <summary>
  /// Calls the proxy twice with the same article, ventilation and negative-lots flag: first with
  /// null for the casier, then with the StockCasier. A null result becomes an empty list.
  /// </summary>
  private async Task GetDataAsync(EditSerialLotParameters? editParameters)
  {
    // Récupération de tous les magasins de l'article
    _allItems = await _proxy.GetSerialLotQuListAsync(
                editParameters?.IdArticle,
                editParameters?.Ventilation,
                null,
                editParameters?.Options?.WithVentilLotsNegatives ?? false) ??
                new List<SerialLotQu>();

    _scopedItems = await _proxy.GetSerialLotQuListAsync(
      editParameters?.IdArticle,
      editParameters?.Ventilation,
      editParameters?.StockCasier,
      editParameters?.Options?.WithVentilLotsNegatives ?? false) ??
      new List<SerialLotQu>();

    // The scoped list is shown first; ShowAll changes later swap Items in OnPropertyChanged.
    Items = _scopedItems;
    HasItems = _allItems.Count > 0;
    // Example: 5 entries without the casier filter and 3 with it gives HasItems and HasMoreItems
    // both true; 0 unfiltered entries gives both false.
    HasMoreItems = _allItems.Count > _scopedItems.Count;

    ClearMainErrors();
  }
  #endregion Private methods
}
