/*
 * Backs a dialog that shows one article's details. When the dialog opens, the mapper copies the
 * ArticleViewModel passed under the "Model" key onto this instance's observable properties. It
 * then builds the inventory-date text from a resource format string. The Close command raises
 * RequestClose so the dialog host can dismiss the dialog.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.ViewModels;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using MapsterMapper;
using Microsoft.Extensions.Logging;

namespace BelvaLio.ViewModels;

public partial class ArticleDetailsViewModel : ViewModelBase,IDialogAware
{
    #region -    Constructors

    /// <summary>
    /// The navigation service, dialog service and base logger go to ViewModelBase, while the mapper
    /// and typed logger are kept for OnDialogOpened.
    /// </summary>
    public ArticleDetailsViewModel(IMapper mapper,
        INavigationService navigationService,
        IPageDialogService pageDialogService,
        ILogger<ArticleDetailsViewModel> logger,
        ILogger<ViewModelBase> loggerViewModelBase) : base(navigationService, pageDialogService, loggerViewModelBase)
    {
        _mapper = mapper;
        _logger = logger;
    }

    #endregion -    Constructors

    #region -    Properties

    /// <summary>
    /// Each field gets a generated public property with change notification, filled by the mapping
    /// in OnDialogOpened.
    /// </summary>
    [ObservableProperty] private string _refArticle;
    [ObservableProperty] private string _refArtFou;
    [ObservableProperty] private string _refArtFab;
    [ObservableProperty] private string _casierDefText;
    [ObservableProperty] private string _unite;
    [ObservableProperty] private decimal _quStock;
    [ObservableProperty] private decimal _quPrep;
    [ObservableProperty] private decimal _quPret;
    [ObservableProperty] private decimal _quCas;
    [ObservableProperty] private bool _isOnInv;
    [ObservableProperty] private DateTime? _dateInv;
    [ObservableProperty] private decimal _quOnInv;
    [ObservableProperty] private string _inventoriedOnText;

    #endregion -    Properties

    #region -    Fields

    private readonly IMapper                          _mapper;
    private readonly ILogger<ArticleDetailsViewModel> _logger;

    #endregion -    Fields
    #region -    Commands

    [RelayCommand]
    private void Close()
    {
        // Passes no result parameters, and does nothing if no host has subscribed.
        RequestClose?.Invoke(null);
    }

    #endregion -    Commands

    #region -    IDialogAware implementation
    public event Action<IDialogParameters> RequestClose;
    /// <summary>
    /// Closing is allowed only while a host is subscribed to RequestClose.
    /// </summary>
    public bool CanCloseDialog => RequestClose != null;

    

    public void OnDialogClosed()
    {
    }

    public Task OnDialogOpened(IDialogParameters parameters)
    {
        // Without a "Model" entry the properties keep their defaults and InventoriedOnText stays
        // unset.
        if (parameters.ContainsKey("Model"))
        {
            ArticleViewModel wModel = parameters.GetValue<ArticleViewModel>("Model");
            _mapper.Map(wModel, this);
            // This must run after the mapping so DateInv holds the model's value, and a null date
            // formats as empty text.
            InventoriedOnText = string.Format(Properties.Resources.InventoriedOn,DateInv);
        }
        return Task.CompletedTask;
    }
    #endregion -    IDialogAware implementation
}
