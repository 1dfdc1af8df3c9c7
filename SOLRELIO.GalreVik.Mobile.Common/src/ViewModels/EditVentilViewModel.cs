/*
 * Dialog view model that lets the user choose up to three ventilation elements for an article and
 * returns their codes. On opening it reads the article id and any current ventilation from the
 * parameters. It then loads the three level labels and the level-1 and level-3 lists, fetches the
 * level-2 list for the chosen level-1 element and restores the saved selections. While that runs,
 * _isInitializing keeps the level-1 change handler from clearing level 2. Ok packs the three codes
 * into a Ventilation and closes with it, while Close closes with null.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Dialogs;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public partial class EditVentilViewModel : ObservableObject, IDialogAware
{
    /// <summary>
    /// A level is required only when its nature label is non-empty, so a change here also re-checks
    /// HasNatureVentil1 and OkCommand.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasNatureVentil1)), NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string? _natureVentil1;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasNatureVentil2)), NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string? _natureVentil2;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(HasNatureVentil3)), NotifyCanExecuteChangedFor(nameof(OkCommand))]
    private string? _natureVentil3;

    public bool HasNatureVentil1 => !string.IsNullOrEmpty(NatureVentil1);
    public bool HasNatureVentil2 => !string.IsNullOrEmpty(NatureVentil2);
    public bool HasNatureVentil3 => !string.IsNullOrEmpty(NatureVentil3);

    [ObservableProperty] IList<ElementVentil> _elementsVentil1 = new List<ElementVentil>();
    [ObservableProperty] IList<ElementVentil> _elementsVentil2 = new List<ElementVentil>();
    [ObservableProperty] IList<ElementVentil> _elementsVentil3 = new List<ElementVentil>();
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(OkCommand))] ElementVentil? _elemVentil1;
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(OkCommand))] ElementVentil? _elemVentil2;
    [ObservableProperty, NotifyCanExecuteChangedFor(nameof(OkCommand))] ElementVentil? _elemVentil3;

    private readonly ProxyBase _proxy;
    private readonly ILogger<EditVentilViewModel> _logger;
    private Guid? _idArticle;
    /// <summary>
    /// Set during OnDialogOpened so that restoring ElemVentil1 does not run the reload-and-clear
    /// logic in OnElemVentil1Changed.
    /// </summary>
    private bool _isInitializing = false;

    public EditVentilViewModel(
        IProxy proxy,
        ILogger<EditVentilViewModel> logger
    )
    {
        // The proxy must derive from ProxyBase, because any other IProxy makes this cast throw
        // InvalidCastException.
        _proxy = (ProxyBase)proxy;
        _logger = logger;
    }

    public event Action<IDialogParameters>? RequestClose;

    [RelayCommand]
    void Close()
    {
        RequestClose?.Invoke(null);
    }

    public bool CanCloseDialog => RequestClose != null;

    public void OnDialogClosed()
    {

    }

    [RelayCommand(CanExecute = nameof(CanOk))]
    void Ok()
    {
        // Levels with no selection are sent as empty codes, not null.
        var ventil = new Ventilation
        {
            CodeVentil1 = ElemVentil1?.Code ?? string.Empty,
            CodeVentil2 = ElemVentil2?.Code ?? string.Empty,
            CodeVentil3 = ElemVentil3?.Code ?? string.Empty
        };

        var p = new DialogParameters
            {
                { "Ventil", ventil },
            };
        RequestClose?.Invoke(p);
    }
    /// <summary>
    /// Each level passes either when it has no nature label or when its selected element has a
    /// non-empty code. For example, with only levels 1 and 3 labelled, picking elements for those
    /// two enables Ok with nothing chosen for level 2.
    /// </summary>
    bool CanOk => (!HasNatureVentil1 || !string.IsNullOrEmpty(ElemVentil1?.Code)) &&
                  (!HasNatureVentil2 || !string.IsNullOrEmpty(ElemVentil2?.Code)) &&
                  (!HasNatureVentil3 || !string.IsNullOrEmpty(ElemVentil3?.Code));

    public async Task OnDialogOpened(IDialogParameters parameters)
    {
        _isInitializing = true;
        try
        {
            // A missing key throws, but a key holding null skips all loading without error.
            if (!parameters.ContainsKey("EditParameters"))
                throw new InvalidOperationException("EditParameters expected on OnNavigateTo.");

            var editParameters = parameters.GetValue<EditVentilParameters>("EditParameters");
            if (editParameters != null)
            {
                _idArticle = editParameters.IdArticle;
                var currentVentil = editParameters.Ventilation;

                // The lists must be loaded before InitCurrentValues matches the saved codes
                // against them.
                await GetInitialData();

                if (currentVentil != null)
                {
                    await InitCurrentValues(currentVentil);
                }
            }
        }
        finally
        {
            // Resetting in finally keeps later user choices reloading list 2 even if loading
            // threw.
            _isInitializing = false;
        }
    }

    private async Task GetInitialData()
    {
        var groupe = await _proxy.GetGroupeVentilByIdArticleAsync(_idArticle);
        NatureVentil1 = groupe?.NatureVentil1?.Libelle;
        NatureVentil2 = groupe?.NatureVentil2?.Libelle;
        NatureVentil3 = groupe?.NatureVentil3?.Libelle;

        // List 2 is not loaded here because it depends on the level-1 element; InitCurrentValues
        // or OnElemVentil1Changed fetches it.
        ElementsVentil1 = await _proxy.GetArticleVentils1Async(_idArticle);
        ElementsVentil3 = await _proxy.GetArticleVentils3Async(_idArticle);
    }

    private async Task InitCurrentValues(IVentilation currentVentil)
    {
        // Codes must match exactly. An unknown code leaves the selection null, and level 2 then
        // gets an empty list.
        ElemVentil1 = ElementsVentil1?.Where(e => e.Code == currentVentil.CodeVentil1).FirstOrDefault();
        var idElementVentil1 = ElemVentil1?.Id;
        ElementsVentil2 = await GetElementsVentil2(idElementVentil1);
        ElemVentil2 = ElementsVentil2?.Where(e => e.Code == currentVentil.CodeVentil2).FirstOrDefault();
        ElemVentil3 = ElementsVentil3?.Where(e => e.Code == currentVentil.CodeVentil3).FirstOrDefault();
    }

    async Task<IList<ElementVentil>> GetElementsVentil2(Guid? idElementVentil1)
    {
        // With no level-1 element there is nothing to filter by, so an empty list is returned
        // without calling the proxy.
        return idElementVentil1 == null
            ? new List<ElementVentil>()
            : await _proxy.GetArticleVentils2Async(_idArticle, idElementVentil1);
    }

    async partial void OnElemVentil1Changed(ElementVentil? value)
    {
        if (_isInitializing) return;

        // List 2 is reloaded for each new level-1 choice, and the level-2 selection, which belongs
        // to the previous choice, is cleared.
        ElemVentil2 = null;
        try
        {
            var elementsVentil2 = await GetElementsVentil2(value?.Id);
            // A later level-1 choice may have been made meanwhile: only its own list is shown.
            if (value == ElemVentil1) ElementsVentil2 = elementsVentil2;
        }
        catch (Exception ex)
        {
            // Load errors are logged and swallowed, so list 2 keeps its old contents while
            // ElemVentil2 stays cleared.
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }
}
