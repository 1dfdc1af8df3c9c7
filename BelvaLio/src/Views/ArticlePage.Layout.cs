/*
 * Builds the article page in code: a ten-row grid with search, article summary, details, a
 * default-locker switch, quantity input and an apply button. Each part is bound by path to the
 * view model and sits under a busy overlay, inside a pull-to-refresh scroll view.
 */
using SOLRELIO.GalreVik.Mobile.Common.Views;
using SOLRELIO.GalreVik.Mobile.Common.Xamlib.Behaviors;
using BelvaLio.Components;
using BelvaLio.Components.Indicator;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;
using AppResources = BelvaLio.Properties.Resources;

namespace BelvaLio.Views;
// Inside BelvaLio, Style would name the app's resource dictionary BelvaLio.Style.
using Style = Microsoft.Maui.Controls.Style;

public partial class ArticlePage : ContentPage
{
    private void InitializeComponent()
    {
        SetBinding(TitleProperty, new Binding("Title"));
        Behaviors.Add(new ViewModelLifecycleBehavior());
        Behaviors.Add(new LinkViewModelBehavior());

        var backButtonBehavior = new BackButtonBehavior();
        backButtonBehavior.SetBinding(BackButtonBehavior.CommandProperty, new Binding("GoBackCommand"));
        Shell.SetBackButtonBehavior(this, backButtonBehavior);

        ToolbarItems.Add(CreateToolbarItem(CommonResources.ChangeVentil, "ChangeVentilCommand"));
        ToolbarItems.Add(CreateToolbarItem(CommonResources.ChangeSerLot, "ChangeSerLotCommand"));
        ToolbarItems.Add(CreateToolbarItem(CommonResources.CreateArticle, "CreateArticleCommand"));
        ToolbarItems.Add(CreateToolbarItem(CommonResources.Label, "LabelCommand"));

        var mainGrid = new Grid
        {
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)),
            Padding = new Thickness(10, 0, 10, 0)
        };

        // Search header
        var headerLayout = new StackLayout();
        Grid.SetRow(headerLayout, 0);

        var searchGrid = new Grid
        {
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            ColumnSpacing = 10
        };

        var indicatorLayout = new StackLayout();
        Grid.SetColumn(indicatorLayout, 0);
        var indicatorTap = new TapGestureRecognizer();
        indicatorTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("SeeContentCommand"));
        indicatorLayout.GestureRecognizers.Add(indicatorTap);

        var quantityIndicator = new QuantityIndicator();
        quantityIndicator.SetValue(QuantityIndicator.IndicatorWidthProperty, 50);
        quantityIndicator.SetValue(QuantityIndicator.IndicatorHeightProperty, 50);
        quantityIndicator.SetBinding(QuantityIndicator.ProgressColorProperty, new Binding("ProgressColor"));
        quantityIndicator.SetBinding(QuantityIndicator.ProgressPercentProperty, new Binding("ProgressPercent"));
        quantityIndicator.SetValue(QuantityIndicator.PointerWidthProperty, 3);
        quantityIndicator.SetValue(QuantityIndicator.TextSizeProperty, 11);
        quantityIndicator.SetBinding(QuantityIndicator.ClickCommandProperty, new Binding("SeeContentCommand"));
        indicatorLayout.Children.Add(quantityIndicator);
        searchGrid.Children.Add(indicatorLayout);

        var searchEntry = new ArticleSearchEntryPart();
        Grid.SetColumn(searchEntry, 1);
        searchEntry.SetBinding(ArticleSearchEntryPart.BrowseArticleCommandProperty, new Binding("BrowseArticleCommand"));
        searchEntry.SetBinding(ArticleSearchEntryPart.SearchArticleCommandProperty, new Binding("SearchArticleCommand"));
        searchEntry.SetBinding(ArticleSearchEntryPart.SearchProperty, new Binding("Search"));
        searchGrid.Children.Add(searchEntry);
        headerLayout.Children.Add(searchGrid);

        var messageLabel = new Label { Style = (Style)FindResource("WarningLabelStyle") };
        messageLabel.SetBinding(Label.TextProperty, new Binding("Message"));
        headerLayout.Children.Add(messageLabel);
        mainGrid.Children.Add(headerLayout);

        // Article summary
        var articleGrid = new Grid
        {
            Padding = new Thickness(0, 10, 0, 10),
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            ColumnSpacing = 2
        };
        Grid.SetRow(articleGrid, 2);

        var articleImage = new Image { HeightRequest = 64 };
        Grid.SetColumn(articleImage, 0);
        articleImage.SetBinding(Image.SourceProperty, new Binding("ImageArticle"));
        articleGrid.Children.Add(articleImage);

        var articleTexts = new VerticalStackLayout();
        Grid.SetColumn(articleTexts, 1);

        var libelleLabel = new Label
        {
            Style = (Style)FindResource("BigText"),
            VerticalOptions = LayoutOptions.Center,
            HorizontalOptions = LayoutOptions.Start,
            HorizontalTextAlignment = TextAlignment.Start
        };
        libelleLabel.SetBinding(Label.TextProperty, new Binding("LibelleAndVentil"));
        articleTexts.Children.Add(libelleLabel);

        var serialLotLabel = new Label
        {
            Style = (Style)FindResource("ListCellDetailText"),
            HorizontalOptions = LayoutOptions.Start,
            HorizontalTextAlignment = TextAlignment.Center
        };
        serialLotLabel.SetBinding(Label.TextProperty, new Binding("SerialLotText"));
        serialLotLabel.SetValue(LabelBehavior.HideIfEmptyProperty, true);
        articleTexts.Children.Add(serialLotLabel);

        var ventilMissingLabel = new Label
        {
            Text = CommonResources.VentilIsMissing,
            Style = (Style)FindResource("WarningLabelStyle"),
            HorizontalOptions = LayoutOptions.Start
        };
        ventilMissingLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("VentilIsMissing"));
        articleTexts.Children.Add(ventilMissingLabel);
        articleGrid.Children.Add(articleTexts);
        mainGrid.Children.Add(articleGrid);

        // Article details
        var detailsBorder = new Border { Style = (Style)FindResource("FramePanel") };
        Grid.SetRow(detailsBorder, 4);
        detailsBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasArticle"));

        var detailsLayout = new StackLayout();
        var detailsTap = new TapGestureRecognizer();
        detailsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("DetailsCommand"));
        detailsLayout.GestureRecognizers.Add(detailsTap);

        var detailsGrid = new Grid
        {
            ColumnSpacing = 10,
            RowSpacing = 0,
            ColumnDefinitions = new ColumnDefinitionCollection(
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)),
            RowDefinitions = new RowDefinitionCollection(
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto))
        };

        var referencesLabel = new Label { Style = (Style)FindResource("EnhancedDataText") };
        Grid.SetRow(referencesLabel, 0);
        Grid.SetColumnSpan(referencesLabel, 2);
        referencesLabel.SetBinding(Label.TextProperty, new Binding("References"));
        detailsGrid.Children.Add(referencesLabel);

        var defaultLockerCaption = new Label { Text = CommonResources.DefaultLocker };
        Grid.SetRow(defaultLockerCaption, 1);
        Grid.SetColumn(defaultLockerCaption, 0);
        detailsGrid.Children.Add(defaultLockerCaption);

        var defaultLockerLabel = new Label
        {
            Style = (Style)FindResource("EnhancedDataText"),
            HorizontalOptions = LayoutOptions.End
        };
        Grid.SetRow(defaultLockerLabel, 1);
        Grid.SetColumn(defaultLockerLabel, 1);
        defaultLockerLabel.SetBinding(Label.TextProperty, new Binding("CasierDefText"));
        defaultLockerLabel.SetBinding(Label.TextColorProperty, new Binding("IsDefaultCasier",
            converter: (IValueConverter)FindResource("BoolToColorConverter"),
            converterParameter: "sr:EnhancedTextColor|sr:WarningTextColor"));
        detailsGrid.Children.Add(defaultLockerLabel);

        var reservedCaption = new Label { Text = AppResources.ReservedQuantity };
        Grid.SetRow(reservedCaption, 2);
        Grid.SetColumn(reservedCaption, 0);
        reservedCaption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsApplied", converter: (IValueConverter)FindResource("NotConverter")));
        detailsGrid.Children.Add(reservedCaption);

        var reservedLabel = new Label();
        Grid.SetRow(reservedLabel, 2);
        Grid.SetColumn(reservedLabel, 1);
        reservedLabel.SetBinding(Label.TextProperty, new Binding("QuCas", converter: (IValueConverter)FindResource("QuFormatter")));
        reservedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsApplied", converter: (IValueConverter)FindResource("NotConverter")));
        reservedLabel.Style = (Style)FindResource("EnhancedDataText");
        reservedLabel.HorizontalOptions = LayoutOptions.End;
        detailsGrid.Children.Add(reservedLabel);

        var preparedCaption = new Label { Text = AppResources.PreparedQuantity };
        Grid.SetRow(preparedCaption, 3);
        Grid.SetColumn(preparedCaption, 0);
        preparedCaption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsApplied", converter: (IValueConverter)FindResource("NotConverter")));
        detailsGrid.Children.Add(preparedCaption);

        var preparedLabel = new Label();
        Grid.SetRow(preparedLabel, 3);
        Grid.SetColumn(preparedLabel, 1);
        preparedLabel.SetBinding(Label.TextProperty, new Binding("QuPrep", converter: (IValueConverter)FindResource("QuFormatter")));
        preparedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsApplied", converter: (IValueConverter)FindResource("NotConverter")));
        preparedLabel.Style = (Style)FindResource("EnhancedDataText");
        preparedLabel.HorizontalOptions = LayoutOptions.End;
        detailsGrid.Children.Add(preparedLabel);

        var inventoriedCaption = new Label();
        Grid.SetRow(inventoriedCaption, 4);
        Grid.SetColumn(inventoriedCaption, 0);
        inventoriedCaption.SetBinding(Label.TextProperty, new Binding("InventoriedOnText"));
        inventoriedCaption.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOnInv"));
        inventoriedCaption.Style = (Style)FindResource("EnhancedDataText");
        inventoriedCaption.TextColor = (Color)FindResource("WarningTextColor");
        detailsGrid.Children.Add(inventoriedCaption);

        var inventoriedLabel = new Label();
        Grid.SetRow(inventoriedLabel, 4);
        Grid.SetColumn(inventoriedLabel, 1);
        inventoriedLabel.SetBinding(Label.TextProperty, new Binding("QuOnInv", converter: (IValueConverter)FindResource("QuFormatter")));
        inventoriedLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsOnInv"));
        inventoriedLabel.Style = (Style)FindResource("EnhancedDataText");
        inventoriedLabel.HorizontalOptions = LayoutOptions.End;
        inventoriedLabel.TextColor = (Color)FindResource("WarningTextColor");
        detailsGrid.Children.Add(inventoriedLabel);
        detailsLayout.Children.Add(detailsGrid);

        var detailsHelpLabel = new Label
        {
            Text = AppResources.TapToSeeDetails,
            Style = (Style)FindResource("ContextHelpText"),
            HorizontalTextAlignment = TextAlignment.Center
        };
        detailsLayout.Children.Add(detailsHelpLabel);
        detailsBorder.Content = detailsLayout;
        mainGrid.Children.Add(detailsBorder);

        // Default locker switch
        var defaultLockerLayout = new StackLayout
        {
            Orientation = StackOrientation.Horizontal,
            Padding = new Thickness(0, 5, 0, 0),
            Spacing = 10,
            HorizontalOptions = LayoutOptions.Center
        };
        Grid.SetRow(defaultLockerLayout, 6);
        defaultLockerLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasArticle"));

        var defaultLockerSwitchCaption = new Label
        {
            Text = CommonResources.DefaultLocker,
            Style = (Style)FindResource("BigInstructionText"),
            VerticalOptions = LayoutOptions.Center
        };
        defaultLockerLayout.Children.Add(defaultLockerSwitchCaption);

        var setDefaultLockerSwitch = new Switch();
        setDefaultLockerSwitch.SetBinding(Switch.IsToggledProperty, new Binding("SetCasierDef"));
        setDefaultLockerSwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefaultCasier", converter: (IValueConverter)FindResource("NotConverter")));
        defaultLockerLayout.Children.Add(setDefaultLockerSwitch);

        var isDefaultLockerSwitch = new Switch { IsToggled = true, IsEnabled = false };
        isDefaultLockerSwitch.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDefaultCasier"));
        defaultLockerLayout.Children.Add(isDefaultLockerSwitch);
        mainGrid.Children.Add(defaultLockerLayout);

        // Quantity input
        var quantityInput = new ArticleQuantityInput();
        Grid.SetRow(quantityInput, 7);
        quantityInput.SetBinding(VisualElement.IsVisibleProperty, new Binding("HasArticle"));
        quantityInput.SetBinding(ArticleQuantityInput.HasValidArticleProperty, new Binding("HasValidArticle"));
        quantityInput.SetBinding(ArticleQuantityInput.DecimalesQuProperty, new Binding("DecimalesQu"));
        quantityInput.SetBinding(ArticleQuantityInput.UniteProperty, new Binding("Unite"));
        quantityInput.SetBinding(ArticleQuantityInput.QuProperty, new Binding("Qu"));
        quantityInput.SetBinding(ArticleQuantityInput.PlusMinusCommandProperty, new Binding("PlusMinusCommand"));
        mainGrid.Children.Add(quantityInput);

        // Apply button
        var applyLayout = new StackLayout
        {
            Padding = new Thickness(0, 20, 0, 0),
            VerticalOptions = LayoutOptions.Fill,
            Margin = new Thickness(0, 0, 0, 50)
        };
        Grid.SetRow(applyLayout, 9);

        var applyButton = new Button { Text = CommonResources.Apply };
        applyButton.SetBinding(Button.CommandProperty, new Binding("ApplyCommand"));
        applyButton.Style = (Style)FindResource("GreenButton");
        applyLayout.Children.Add(applyButton);
        mainGrid.Children.Add(applyLayout);

        // Busy overlay
        var contentGrid = new Grid();
        contentGrid.Children.Add(mainGrid);

        var busyOverlay = new Grid
        {
            BackgroundColor = (Color)FindResource("InactiveBackgroundColor"),
            Opacity = 0.5
        };
        busyOverlay.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLongRunning"));
        contentGrid.Children.Add(busyOverlay);

        var activityIndicator = new ActivityIndicator();
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsLongRunning"));
        contentGrid.Children.Add(activityIndicator);

        var scrollView = new ScrollView { Content = contentGrid };

        var refreshView = new RefreshView();
        refreshView.SetBinding(RefreshView.IsRefreshingProperty, new Binding("IsRefreshing"));
        refreshView.SetBinding(RefreshView.CommandProperty, new Binding("RefreshCommand"));
        refreshView.Content = scrollView;

        var rootGrid = new Grid();
        rootGrid.Children.Add(refreshView);
        Content = rootGrid;
    }

    private static ToolbarItem CreateToolbarItem(string text, string commandPath)
    {
        var item = new ToolbarItem { Text = text, Order = ToolbarItemOrder.Secondary };
        item.SetBinding(MenuItem.CommandProperty, new Binding(commandPath));
        return item;
    }

    private static object FindResource(string key)
    {
        // Returns null when no application is running or the key is missing.
        if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var value))
            return value;
        return null;
    }
}
