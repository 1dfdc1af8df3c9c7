using CommunityToolkit.Mvvm.Messaging;

using SOLRELIO.GalreVik.Mobile.Common.Mvvm.Messages;

namespace BelvaLio.Components
{
    /// <summary>
    /// A custom content view control for article quantity input, displaying quantity controls with plus/minus buttons
    /// and quantity entry field with support for decimal precision and unit display.
    /// </summary>
    public partial class ArticleQuantityInput : ContentView
    {
        /// <summary>
        /// Indicates whether an article is selected for quantity input.
        /// </summary>
        public static readonly BindableProperty HasArticleProperty = BindableProperty.Create(
            nameof(HasArticle),
            typeof(bool),
            typeof(ArticleQuantityInput),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The unit of measurement displayed next to the quantity (e.g., kg, pcs).
        /// </summary>
        public static readonly BindableProperty UniteProperty = BindableProperty.Create(
            nameof(Unite),
            typeof(string),
            typeof(ArticleQuantityInput),
            string.Empty,
            BindingMode.TwoWay);

        /// <summary>
        /// The number of decimal places to display for the quantity.
        /// </summary>
        public static readonly BindableProperty DecimalesQuProperty = BindableProperty.Create(
            nameof(DecimalesQu),
            typeof(double),
            typeof(ArticleQuantityInput),
            (double)0,
            BindingMode.TwoWay);

        /// <summary>
        /// The current quantity value for the selected article.
        /// </summary>
        public static readonly BindableProperty QuProperty = BindableProperty.Create(
            nameof(Qu),
            typeof(double),
            typeof(ArticleQuantityInput),
            0.0,
            BindingMode.TwoWay);

        /// <summary>
        /// Indicates whether the article selection is valid (can be edited individually).
        /// </summary>
        public static readonly BindableProperty HasValidArticleProperty = BindableProperty.Create(
            nameof(HasValidArticle),
            typeof(bool),
            typeof(ArticleQuantityInput),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// Command for plus/minus quantity adjustments.
        /// </summary>
        public static readonly BindableProperty PlusMinusCommandProperty = BindableProperty.Create(
            nameof(PlusMinusCommand),
            typeof(System.Windows.Input.ICommand),
            typeof(ArticleQuantityInput),
            null,
            BindingMode.OneWay);


        /// <summary>
        /// Gets or sets whether an article is selected for quantity input.
        /// </summary>
        public bool HasArticle
        {
            get { return (bool)GetValue(HasArticleProperty); }
            set { SetValue(HasArticleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the unit of measurement (e.g., kg, pcs, l).
        /// </summary>
        public string Unite
        {
            get { return (string)GetValue(UniteProperty); }
            set { SetValue(UniteProperty, value); }
        }

        /// <summary>
        /// Gets or sets the number of decimal places to display.
        /// </summary>
        public double DecimalesQu
        {
            // Although typed as double, this is forwarded to the entry behavior as a count of
            // decimal places, for example 2 for 12.50.
            get { return (double)GetValue(DecimalesQuProperty); }
            set { SetValue(DecimalesQuProperty, value); }
        }

        /// <summary>
        /// Gets or sets the current quantity value.
        /// </summary>
        public double Qu
        {
            // The entry shows this value through the NumberBinder converter, so typed text only
            // reaches here after conversion.
            get { return (double)GetValue(QuProperty); }
            set { SetValue(QuProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether the article selection is valid for individual editing.
        /// </summary>
        public bool HasValidArticle
        {
            get { return (bool)GetValue(HasValidArticleProperty); }
            set { SetValue(HasValidArticleProperty, value); }
        }

        /// <summary>
        /// Command for plus/minus quantity adjustments.
        /// </summary>
        public System.Windows.Input.ICommand PlusMinusCommand
        {
            // The buttons pass the string parameters "-1" and "1", not numbers, so the command
            // must parse them.
            get { return (System.Windows.Input.ICommand)GetValue(PlusMinusCommandProperty); }
            set { SetValue(PlusMinusCommandProperty, value); }
        }


        public ArticleQuantityInput()
        {
            InitializeComponent();

            // Registering this recipient twice with the same token throws, so each Loaded must be
            // preceded by an Unload when the view reappears.
            Unloaded += (s, e) => Unload();
            Loaded += (s, e) => Load();
        }

        private void Load()
        {
            // With no binding context nothing is registered, and a context set later does not
            // register until the next Loaded event.
            if (BindingContext is null) return;

            // focus on otherwise not visible (bug?) qantity entry with messenger
            WeakReferenceMessenger.Default.Register<ViewFocusMessage, string>(this, "FocusQuantityEntry", (r, m) =>
            {
                // The messenger runs handlers on the sender's thread, so focus calls are sent to
                // the UI thread through the view's dispatcher.
                Dispatcher.Dispatch(async () =>
                {
                    // The short pause lets a pending layout or visibility change finish before
                    // focus is requested.
                    await Task.Delay(100);

                    // Workaround fix where focus is not properly set without an initial unfocus
                    QuantityEntry.Unfocus();
                    QuantityEntry.Focus();
                });
            });
        }

        private void Unload()
        {
            // The unregister matches the register: it runs whenever Load registered, even if the
            // context has become null since, so the next Load can register again.
            if (!WeakReferenceMessenger.Default.IsRegistered<ViewFocusMessage, string>(this, "FocusQuantityEntry")) return;

            WeakReferenceMessenger.Default.Unregister<ViewFocusMessage, string>(this, "FocusQuantityEntry");
        }
    }
}
