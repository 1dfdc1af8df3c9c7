/*
 * Backs an article-creation form. On navigation it reads an optional CodeBar parameter, sets the
 * title and loads the ventilation groups from the proxy. Picking a group triggers a second lookup
 * that decides which of the three nature pickers apply, with their labels and element lists. Save
 * checks the attribute rules plus a rule that one of four identifying fields is filled, maps this
 * view model to ArticleCreateShort, creates the article and goes back with the result. CanNavigate
 * serves as a busy flag shared by Save and the error handlers.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SOLRELIO.GalreVik.Mobile.Common.Models;
using SOLRELIO.GalreVik.Mobile.Common.Properties;
using SOLRELIO.GalreVik.Mobile.Common.Services.Dialogs;
using SOLRELIO.GalreVik.Mobile.Common.Sys.Validation;
using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Navigation;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib;
using JetBrains.Annotations;
using Mapster;
using MapsterMapper;
using Microsoft.Extensions.Logging;

using Validation = SOLRELIO.GalreVik.Mobile.Common.Properties.Validation;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public partial class CreateArticleViewModel : ViewModelBase
{
    #region ObservablesProperties

    [ObservableProperty, StringLengthLoc(40), Display(Name = nameof(Resources.RefArtFou))]
    private string? _refArtFou;

    [ObservableProperty, StringLengthLoc(40), Display(Name = nameof(Resources.RefArtFab))]
    private string? _refArtFab;

    [ObservableProperty, StringLengthLoc(100), Display(Name = nameof(Resources.Libelle))]
    private string? _libelle;

    [ObservableProperty, StringLengthLoc(25), Display(Name = nameof(Resources.BarCode))]
    private string? _codeBar;

    [ObservableProperty]
    private GroupeVentilListItem? _selectedGroupeVentil;

    [ObservableProperty]
    private bool _isCodeBarLot;

    /// <summary>
    /// The condition and display name point at HasNature1 and LibNature1, which
    /// GroupeVentilChangedAsync sets from the selected group, so this picker's rule follows the
    /// group choice.
    /// </summary>
    [ObservableProperty, RequiredIfLoc("HasNature1", true, DisplayProp = "LibNature1")]
    private ElementVentil? _selectedElemVentil1;

    [ObservableProperty, RequiredIfLoc("HasNature2", true, DisplayProp = "LibNature2")]
    private ElementVentil? _selectedElemVentil2;

    [ObservableProperty, RequiredIfLoc("HasNature3", true, DisplayProp = "LibNature3")]
    private ElementVentil? _selectedElemVentil3;

    [ObservableProperty, StringLengthLoc(25), Display(Name = nameof(Resources.SerialNo))]
    private string? _numSerie;

    [ObservableProperty, StringLengthLoc(25), Display(Name = nameof(Resources.LotNo))]
    private string? _numLot;

    [ObservableProperty]
    private bool _hasLot;

    [ObservableProperty]
    private bool _hasGroupe;

    [ObservableProperty]
    private bool _hasNature1;

    [ObservableProperty]
    private bool _hasNature2;

    [ObservableProperty]
    private bool _hasNature3;

    [ObservableProperty]
    private string? _libNature1;

    [ObservableProperty]
    private string? _libNature2;

    [ObservableProperty]
    private string? _libNature3;

    /// <summary>
    /// These collections are replaced wholesale through the generated properties rather than edited
    /// in place, so each reload raises a single change notification.
    /// </summary>
    [ObservableProperty]
    public ObservableCollection<GroupeVentilListItem> _groupesVentils;

    [ObservableProperty]
    public ObservableCollection<ElementVentil> _elementsVentils1;

    [ObservableProperty]
    public ObservableCollection<ElementVentil> _elementsVentils2;

    [ObservableProperty]
    public ObservableCollection<ElementVentil> _elementsVentils3;

    #endregion ObservablesProperties

    private readonly ILogger<CreateArticleViewModel> _logger;

    private readonly ProxyBase _proxy;

    private readonly IMapper _mapper;

    [UsedImplicitly]
    public CreateArticleViewModel(INavigationService navigationService,
        IPageDialogService pageDialogService, IProxy proxy, IMapper mapper,
        ILogger<CreateArticleViewModel> logger, ILogger<ViewModelBase> viewModelBaseLogger) :
        base(navigationService, pageDialogService, viewModelBaseLogger)
    {
        this._logger = logger;
        // The cast throws InvalidCastException at construction if the injected IProxy is not a
        // ProxyBase.
        this._proxy = (ProxyBase) proxy;
        this._mapper = mapper;
        // Starting with empty collections lets bindings read them before the proxy data arrives.
        _groupesVentils = new ObservableCollection<GroupeVentilListItem>();
        _elementsVentils1 = new ObservableCollection<ElementVentil>();
        _elementsVentils2 = new ObservableCollection<ElementVentil>();
        _elementsVentils3 = new ObservableCollection<ElementVentil>();
    }

    #region Commands

    /// <summary>
    /// Setting the selection to null fires OnSelectedGroupeVentilChanged, which runs the group
    /// lookup with a null id and resets the nature flags, labels and element lists.
    /// </summary>
    [RelayCommand]
    private void ClearGroupeVentil()
    {
        try
        {
            SelectedGroupeVentil = null;
        }
        // ReSharper disable once CatchAllClause
        catch (Exception e)
        {
            Message = UserNotification.GetExceptionMessage(e);
            _logger.LogCritical("An unexpected error happened: {ex}", e);
            CanNavigate = true;
        }
    }

    [RelayCommand(AllowConcurrentExecutions = false)]
    private async Task Save()
    {
        // CanNavigate works as a busy flag: a second save while one is running returns at once. It
        // is reset on every failure path but not after a successful GoBackAsync, because the page
        // is leaving.
        if (!CanNavigate) return;
        CanNavigate = false;
        Message = null;
        try
        {
            // This calls the private ValidateModel below, which hides the base one and adds the
            // one-of-four rule on top of the attribute checks.
            ValidateModel();
            if (HasErrors)
            {
                Message = Validation.Err_FieldsOnError;
                CanNavigate = true;
                return;
            }

            var artCreate = _mapper.Map<ArticleCreateShort>(this);
            var artResponse = await _proxy.CreateArticleAsync(artCreate);
            // If the create call returns null, the id falls back to Guid.Empty and the reference
            // to an empty string. Codes, serial and lot are copied from the mapped request, not
            // from the response.
            var lot = new ArtIdRefVentilLot()
            {
                IdArticle = artResponse?.Id ?? Guid.Empty,
                RefArticle = artResponse?.RefArticle ?? string.Empty,
                CodeVentil1 = artCreate.CodeVentil1,
                CodeVentil2 = artCreate.CodeVentil2,
                CodeVentil3 = artCreate.CodeVentil3,
                NumSerie = artCreate.NumSerie,
                NumLot = artCreate.NumLot,
            };
            // The previous page receives the result under the keys Source and ArticleLot.
            NavigationParameters p = new NavigationParameters
            {
                { "Source", "CreateArticlePage" },
                { "ArticleLot", lot }
            };
            await NavigationService.GoBackAsync(p);
        }
        // ReSharper disable once CatchAllClause
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
            CanNavigate = true;
        }
    }

    #endregion Commands

    public override async Task OnNavigatedTo(INavigationParameters parameters)
    {
        // The base handler runs first. Its failures are outside this try block.
        await base.OnNavigatedTo(parameters);
        try
        {
            Message = null;
            // The using block disposes the cursor when loading ends, even when InitializaData
            // throws.
            using (_ = new RunningCursor(this, 500))
            {
                CodeBar = parameters.GetValue<string>("CodeBar");
                // With no barcode the plain create title is used. With barcode ABC, ABC is
                // formatted into the CreateArticleFor text.
                Title = string.IsNullOrEmpty(CodeBar)
                    ? Resources.CreateArticle
                    : string.Format(Resources.CreateArticleFor, CodeBar);
                await InitializaData();
            }
        }
        // ReSharper disable once CatchAllClause
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }

    /// <summary>
    /// Editing any field that takes part in validation clears the form-level error and the message,
    /// so a stale one-field-required error disappears as soon as the user types. The group
    /// selection is handled by its own change hook instead.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs args)
    {
        base.OnPropertyChanged(args);
        switch (args.PropertyName)
        {
            case nameof(this.RefArtFou):
            case nameof(this.RefArtFab):
            case nameof(this.Libelle):
            case nameof(this.CodeBar):
            case nameof(this.SelectedElemVentil1):
            case nameof(this.SelectedElemVentil2):
            case nameof(this.SelectedElemVentil3):
            {
                ClearMainErrors();
                break;
            }

            // Serial and lot numbers also change whether the lot section shows.
            case nameof(this.NumSerie):
            case nameof(this.NumLot):
            {
                SetHasLot();
                ClearMainErrors();
                break;
            }
        }
    }

    private new void ValidateModel()
    {
        base.ValidateModel();
        IList<string> errors = new List<string>();
        // Example: all four fields null or empty adds the error. Libelle alone set to "Vis" passes
        // and clears it.
        if (string.IsNullOrEmpty(RefArtFou) && string.IsNullOrEmpty(RefArtFab) &&
            string.IsNullOrEmpty(Libelle) && string.IsNullOrEmpty(CodeBar))
        {
            errors.Add(Resources.ErrOneFieldIsRequired);
        }

        // Save reads HasErrors right after this call, so both branches must leave the model errors
        // in a definite state.
        if (errors.Count > 0)
            SetModelErrors(errors);
        else
            ClearModelErrors();
    }

    private void ClearMainErrors()
    {
        ClearModelErrors();
        Message = null;
    }

    #region helpers

    /// <summary>
    /// The list is built off to the side and assigned once. A null result from the proxy would
    /// throw in the foreach and reach the catch in OnNavigatedTo.
    /// </summary>
    private async Task InitializaData()
    {
        ObservableCollection<GroupeVentilListItem> grps = new();
        var groupeVentils = await _proxy.GetGroupesVentilsAsync();
        foreach (var gv in groupeVentils)
            grps.Add(gv);
        GroupesVentils = grps;
    }

    /// <summary>
    /// async void because it is the generated property-change hook: nothing above it can catch a
    /// failed group lookup, so it is shown here as the page's message.
    /// </summary>
    async partial void OnSelectedGroupeVentilChanged(GroupeVentilListItem? value)
    {
        try
        {
            await GroupeVentilChangedAsync(value);
        }
        catch (Exception ex)
        {
            Message = UserNotification.GetExceptionMessage(ex);
            _logger.LogCritical("An unexpected error happened: {ex}", ex);
        }
    }

    /// <summary>
    /// A null group, or a null nature or element list, leaves the flags false, the labels null and
    /// the element collections empty, because of the null-conditional operators and the empty-list
    /// fallbacks.
    /// </summary>
    private async Task GroupeVentilChangedAsync(GroupeVentilListItem? groupeVentil)
    {
        // fill element ventils
        var id = groupeVentil?.Id;
        GroupeVentil? groupe = await _proxy.GetGroupeVentilAsync(id, true);
        HasGroupe = groupe != null;
        HasNature1 = groupe?.HasVentil1 ?? false;
        HasNature2 = groupe?.HasVentil2 ?? false;
        HasNature3 = groupe?.HasVentil3 ?? false;
        LibNature1 = groupe?.NatureVentil1?.Libelle;
        LibNature2 = groupe?.NatureVentil2?.Libelle;
        LibNature3 = groupe?.NatureVentil3?.Libelle;
        ObservableCollection<ElementVentil> _ev1 = new();
        foreach (ElementVentil elVentil in (groupe?.NatureVentil1?.Elements ?? new List<ElementVentil>()))
            _ev1.Add(elVentil);
        ElementsVentils1 = _ev1;
        ObservableCollection<ElementVentil> _ev2 = new();
        foreach (var elVentil in (groupe?.NatureVentil2?.Elements ?? new List<ElementVentil>()))
            _ev2.Add(elVentil);
        ElementsVentils2 = _ev2;
        ObservableCollection<ElementVentil> _ev3 = new();
        foreach (var elVentil in (groupe?.NatureVentil3?.Elements ?? new List<ElementVentil>()))
            _ev3.Add(elVentil);
        ElementsVentils3 = _ev3;
        // SetHasLot must run after HasGroupe is updated, since lot visibility depends on it.
        SetHasLot();
        // Raising Errors makes bindings re-read the errors, because the required-if rules on the
        // element pickers refer to the HasNature flags just changed.
        base.OnPropertyChanged("Errors");
        ClearMainErrors();
    }

    private void SetHasLot()
    {
        // By De Morgan this equals HasGroupe OR a non-empty NumSerie OR a non-empty NumLot.
        // Example: with no group, an empty serial and NumLot "L1", it is true. With no group and
        // both fields empty, it is false.
        HasLot = !(!HasGroupe && string.IsNullOrEmpty(NumSerie)) || !string.IsNullOrEmpty(NumLot);
        // The barcode-lot flag always mirrors HasLot.
        IsCodeBarLot = HasLot;

    }

    #endregion helpers
}
