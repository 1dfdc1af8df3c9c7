// Stands in for the phone (Android + MAUI's Android layer + screen): starts the app as Android does, shows its
// current page as text and performs the user's touches, typing and barcode scans. Used by the console program and the tests.
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using SOLRELIO.GalreVik.Mobile.Common.Scanning;

namespace BelvaLio.Device;

/// <summary>An alert or action sheet on the screen, waiting for one of its buttons.</summary>
public sealed record PhoneDialog(string Kind, string? Title, string? Message, IReadOnlyList<string> Buttons, Action<string> Choose);

/// <summary>One numbered thing on the screen: a label, entry, button, switch or list row.</summary>
public sealed record ScreenItem(int Number, string Kind, string Text, Element Element, object? Row = null, Element? List = null);

public sealed class Phone : IDisposable
{
    private static Phone? _running;
    private readonly PhoneLoop _loop = new();
    private readonly ConditionalWeakTable<Element, List<(object Item, View View)>> _rows = new();
    private IMauiContext _context = null!;
    private Window _window = null!;
    private MainActivity _activity = null!;
    private InputView? _focused;
    private volatile int _modals;

    /// <summary>Answers given in advance to the next alerts and action sheets (button text, or its number).</summary>
    public ConcurrentQueue<string> Answers { get; } = new();
    /// <summary>The alert or action sheet waiting for an answer, if any.</summary>
    public PhoneDialog? Dialog { get; private set; }
    /// <summary>Where the phone writes what it does besides the screen (browser, answered dialogs, app errors).</summary>
    public Action<string> Log { get; }
    /// <summary>The app's services (MauiApplication.Services).</summary>
    public IServiceProvider Services { get; private set; } = null!;
    public string DataDirectory { get; }
    /// <summary>The Preferences file in the data directory (a test may write it before Start).</summary>
    public const string PreferencesFile = "preferences.json";
    /// <summary>The SecureStorage file in the data directory (a test may write it before Start).</summary>
    public const string SecureStorageFile = "secure-storage.json";

    private Phone(string dataDirectory, Action<string> log)
    {
        DataDirectory = Directory.CreateDirectory(dataDirectory).FullName;
        Log = log;
        // An exception escaping the app on the UI thread reaches Android's runtime, which raises UnhandledExceptionRaiser;
        // unhandled there, the app would crash.
        _loop.Error += e =>
            Log(AndroidEnvironment.RaiseUnhandledException(e) ? $"[phone] the app caught: {e.Message}" : $"[phone] the app crashed: {e}");
    }

    /// <summary>Starts the app as Android does (Application, then its launcher Activity, then MAUI's window) and waits until it is idle.
    /// Preferences and files live in <paramref name="dataDirectory"/> (default: the user's local app data, so they survive a restart).</summary>
    public static Phone Start(string? dataDirectory = null, Action<string>? log = null)
    {
        _ = HttpListener;
        _running?.Dispose();
        var phone = new Phone(dataDirectory ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BelvaLio.Phone"),
            log ?? Console.WriteLine);
        _running = phone;
        phone._loop.Invoke(phone.Boot);
        phone.WaitIdle();
        return phone;
    }

    private void Boot()
    {
        var dispatcher = new PhoneDispatcher(_loop);
        var version = typeof(Phone).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "ApplicationDisplayVersion").Value!;
        PhoneEssentials.Install(dispatcher, _loop, new FilePreferences(Path.Combine(DataDirectory, PreferencesFile)),
            new FileSecureStorage(Path.Combine(DataDirectory, SecureStorageFile)),
            new PhoneFileSystem(DataDirectory), new PhoneBrowser(s => Log(s)),
            new PhoneAppInfo(typeof(MainApplication).Assembly.GetName().Name!, version));

        // Android: the application object first, then the launcher activity.
        var application = new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
        application.OnCreate();
        Services = application.Services;
        _context = new MauiContext(new PhoneServices(Services, ShowAlert, ShowActionSheet));
        var app = application.Application;
        ((Element)app).Handler = new PhoneHandler(_context);
        ((Application)app).ModalPushed += (_, _) => _modals++;
        ((Application)app).ModalPopped += (_, _) => _modals--;

        _activity = new MainActivity();
        _activity.PerformCreate(null);
        // MAUI's activity creates the window in its OnCreate.
        _window = (Window)app.CreateWindow(new ActivationState(_context));
        _window.Handler = new PhoneHandler(_context);
        ((IWindow)_window).Created();
        _activity.PerformResume();
        ((IWindow)_window).Activated();
        Realize();
    }

    /// <summary>Gives the window's pages a handler and realizes the current ShellContent, as MAUI's Android layer does on navigation.
    /// Returns whether anything was new.</summary>
    private bool Realize()
    {
        var changed = false;
        void Give(Element? e)
        {
            if (e == null || e.Handler != null) return;
            e.Handler = new PhoneHandler(_context);
            changed = true;
        }
        if (_window.Page is Shell shell)
        {
            Give(shell);
            if (shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content) Give(content.GetOrCreateContent());
            foreach (var page in shell.Navigation.NavigationStack) Give(page);
        }
        else Give(_window.Page);
        foreach (var page in _window.Navigation.ModalStack) Give(page);
        return changed;
    }

    #region Waiting

    /// <summary>Waits until the app is idle: no queued UI work, no async command or handler still running, every shown page realized;
    /// or until an alert/action sheet waits for an answer. False if still busy after the timeout (default 60 s).</summary>
    public bool WaitIdle(TimeSpan? timeout = null)
    {
        var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(60));
        while (true)
        {
            var left = end - DateTime.UtcNow;
            if (left <= TimeSpan.Zero || !_loop.WaitUntil(() => Dialog != null || _loop.IsIdle || WaitsOnModal, left)) return false;
            if (Dialog != null) return true;
            var onModal = !_loop.IsIdle;
            if (_loop.Invoke(Realize)) continue;
            if (onModal) return true;
            Thread.Sleep(30);
            if (Dialog != null || _loop.IsIdle) return true;
        }
    }

    /// <summary>A modal page (a popup) is shown and all is quiet (no UI work, no HTTP request): what still runs waits for it to close.</summary>
    private bool WaitsOnModal => _modals > 0 && Interlocked.Read(ref _httpRequests) == 0 && _loop.IsQuietFor(TimeSpan.FromMilliseconds(300));

    private static long _httpRequests;
    private static readonly System.Diagnostics.Metrics.MeterListener HttpListener = StartHttpListener();

    /// <summary>Counts the HTTP requests in flight in this process (.NET's http.client.active_requests).</summary>
    private static System.Diagnostics.Metrics.MeterListener StartHttpListener()
    {
        var listener = new System.Diagnostics.Metrics.MeterListener
        {
            InstrumentPublished = (instrument, l) =>
            {
                if (instrument is { Meter.Name: "System.Net.Http", Name: "http.client.active_requests" }) l.EnableMeasurementEvents(instrument);
            },
        };
        listener.SetMeasurementEventCallback<long>((_, value, _, _) => Interlocked.Add(ref _httpRequests, value));
        listener.Start();
        return listener;
    }

    /// <summary>Runs <paramref name="action"/> on the UI thread, then waits until the app is idle.</summary>
    public void Run(Action action) { _loop.Invoke(action); WaitIdle(); }
    public T Run<T>(Func<T> func) { var result = _loop.Invoke(func); WaitIdle(); return result; }

    #endregion

    #region Dialogs

    private Task<bool> ShowAlert(Page page, AlertArguments args)
    {
        var buttons = new[] { args.Accept, args.Cancel }.Where(b => b != null).Select(b => b!).ToList();
        Show(new PhoneDialog("alert", args.Title, args.Message, buttons, b => args.SetResult(b == args.Accept)));
        return args.Result.Task;
    }

    private Task<string> ShowActionSheet(Page page, ActionSheetArguments args)
    {
        var buttons = new[] { args.Destruction }.Concat(args.Buttons ?? []).Append(args.Cancel).Where(b => b != null).Select(b => b!).ToList();
        Show(new PhoneDialog("action sheet", args.Title, null, buttons, args.SetResult));
        return args.Result.Task;
    }

    private void Show(PhoneDialog dialog)
    {
        Dialog = dialog;
        if (Answers.TryDequeue(out var answer))
        {
            Log($"[{dialog.Kind}] {string.Join(" - ", new[] { dialog.Title, dialog.Message }.Where(t => !string.IsNullOrEmpty(t)))} -> {answer}");
            Answer(answer);
        }
    }

    /// <summary>Answers the waiting alert/action sheet with a button's text or number, then waits until idle.</summary>
    public void Answer(string answer)
    {
        var dialog = Dialog ?? throw new InvalidOperationException("No alert or action sheet is shown.");
        var button = int.TryParse(answer, out var n) && n >= 1 && n <= dialog.Buttons.Count ? dialog.Buttons[n - 1]
            : dialog.Buttons.FirstOrDefault(b => string.Equals(b, answer.Trim(), StringComparison.OrdinalIgnoreCase))
              ?? throw new InvalidOperationException($"No button '{answer}' in the {dialog.Kind}.");
        Dialog = null;
        _loop.Post(_ => dialog.Choose(button), null);
        if (!_loop.IsUiThread) WaitIdle();
    }

    #endregion

    #region Screen

    /// <summary>The page on screen: the top modal page if any (popups show as one), else the Shell's current page.</summary>
    public Page? CurrentPage => _loop.Invoke(() =>
        _window.Navigation.ModalStack.LastOrDefault() ?? (_window.Page is Shell s ? s.CurrentPage : _window.Page));

    /// <summary>The numbered labels, entries, buttons, switches, pickers and list rows of the current page, in order.</summary>
    public IReadOnlyList<ScreenItem> Items => _loop.Invoke(() => ReadItems(CurrentPage));

    /// <summary>The screen as text: title, toolbar items, numbered items, and the waiting alert/action sheet.</summary>
    public string Screen() => _loop.Invoke(() =>
    {
        var page = CurrentPage;
        var text = new System.Text.StringBuilder();
        text.AppendLine($"==== {(string.IsNullOrEmpty(page?.Title) ? page?.GetType().Name : page.Title)} ====");
        var menu = page?.ToolbarItems.Where(t => !string.IsNullOrEmpty(t.Text)).Select(t => t.Text + (t.IsEnabled ? "" : " (disabled)")).ToList();
        if (menu is { Count: > 0 }) text.AppendLine("  menu: " + string.Join(" | ", menu));
        foreach (var item in ReadItems(page))
        {
            var disabled = item.Element is VisualElement { IsEnabled: false } && item.Kind != "label" ? " (disabled)" : "";
            text.AppendLine($"  {item.Number,2}. " + item.Kind switch
            {
                "label" => item.Text,
                "row" => "- " + item.Text,
                _ => $"[{item.Kind}] {item.Text}",
            } + disabled);
        }
        if (Dialog is { } d)
            text.AppendLine($"  ** {d.Kind}: {string.Join(" - ", new[] { d.Title, d.Message }.Where(t => !string.IsNullOrEmpty(t)))} **  " +
                            string.Join("  ", d.Buttons.Select((b, i) => $"[{i + 1}] {b}")));
        return text.ToString();
    });

    private List<ScreenItem> ReadItems(Page? page)
    {
        var items = new List<ScreenItem>();
        void Add(string kind, string? text, Element element, object? row = null, Element? list = null) =>
            items.Add(new ScreenItem(items.Count + 1, kind, text ?? "", element, row, list));

        // The Shell's title bar comes first; its title view is also a logical child of the page.
        var titleView = page != null ? Shell.GetTitleView(page) : null;
        void Walk(Element element, bool titleBar = false)
        {
            if (element is VisualElement { IsVisible: false } || (element == titleView && !titleBar)) return;
            switch (element)
            {
                case Label label:
                    if (!string.IsNullOrWhiteSpace(label.Text)) Add("label", label.Text, label);
                    return;
                case Entry or SearchBar:
                    var input = (InputView)element;
                    Add("entry", string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : input is Entry { IsPassword: true } ? "••••" : input.Text, input);
                    return;
                case Button button: Add("button", button.Text, button); return;
                case Switch toggle: Add("switch", toggle.IsToggled ? "on" : "off", toggle); return;
                case GraphicsView graphic when SemanticProperties.GetDescription(graphic) is { Length: > 0 } description:
                    // A drawing shows as the text a screen reader reads for it.
                    Add("label", description, graphic);
                    return;
                case Picker picker:
                    // A picker shows its choice, then its items as rows to select.
                    Add("picker", $"{picker.Title}: {picker.SelectedItem switch { null => "-", var i => picker.Items[picker.SelectedIndex] }}", picker);
                    for (var i = 0; i < picker.Items.Count; i++) Add("row", picker.Items[i], picker, i, picker);
                    return;
                case ItemsView list: Rows(list); return;
            }
            foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().ToList()) Walk(child);
        }

        void Rows(ItemsView list)
        {
            var rows = list.ItemsSource?.Cast<object>().ToList() ?? [];
            if (rows.Count == 0)
            {
                if (list.EmptyView is View v) { if (v.Parent == null) list.AddLogicalChild(v); Walk(v); }
                return;
            }
            var views = _rows.GetValue(list, _ => new());
            var kept = new List<(object Item, View View)>();
            foreach (var row in rows)
            {
                var index = views.FindIndex(r => ReferenceEquals(r.Item, row) || Equals(r.Item, row));
                View? view = null;
                if (index >= 0) { view = views[index].View; views.RemoveAt(index); }
                else if (list.ItemTemplate?.CreateContent() is View created)
                {
                    view = created;
                    view.BindingContext = row;
                    list.AddLogicalChild(view);
                }
                if (view != null) kept.Add((row, view));
                var start = items.Count;
                if (view != null) Walk(view);
                var rowItems = items.GetRange(start, items.Count - start);
                items.RemoveRange(start, rowItems.Count);
                var texts = rowItems.Where(i => i.Kind == "label").Select(i => i.Text).ToList();
                Add("row", texts.Count > 0 ? string.Join(" | ", texts) : row.ToString(), view ?? list, row, list);
                foreach (var control in rowItems.Where(i => i.Kind != "label")) Add(control.Kind, control.Text, control.Element, row, list);
            }
            foreach (var stale in views) list.RemoveLogicalChild(stale.View);
            views.Clear();
            views.AddRange(kept);
        }

        if (titleView != null) Walk(titleView, titleBar: true);
        if (page != null) Walk(page);
        return items;
    }

    private ScreenItem Item(int number, params string[] kinds) =>
        ReadItems(CurrentPage).FirstOrDefault(i => i.Number == number && kinds.Contains(i.Kind))
        ?? throw new InvalidOperationException($"Item {number} is not a {string.Join("/", kinds)} on this screen.");

    private static T? Find<T>(IEnumerable<T> candidates, Func<T, string?> text, string wanted) where T : class
    {
        var list = candidates.ToList();
        return list.FirstOrDefault(c => string.Equals(text(c)?.Trim(), wanted.Trim(), StringComparison.OrdinalIgnoreCase))
               ?? list.FirstOrDefault(c => text(c)?.Contains(wanted.Trim(), StringComparison.OrdinalIgnoreCase) == true);
    }

    private static TapGestureRecognizer? TapGesture(Element? element)
    {
        for (; element != null && element is not Page; element = element.Parent)
            if (element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().FirstOrDefault() is { } tap) return tap;
        return null;
    }

    private static void SendTapped(TapGestureRecognizer tap, View view) =>
        typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(tap, [view, null]);

    #endregion

    #region Touches

    /// <summary>Taps the button, tappable label or toolbar item whose text matches (exactly, else containing).</summary>
    public void Tap(string text) => Run(() =>
    {
        var page = CurrentPage;
        var target = Find(ReadItems(page).Where(i => i.Kind == "button" || (i.Kind is "label" or "row" && TapGesture(i.Element) != null)), i => i.Text, text);
        if (target == null) { MenuItem(page, text); return; }
        if (target.Element is VisualElement { IsEnabled: false }) throw new InvalidOperationException($"'{target.Text}' is disabled.");
        if (target.Element is Button button) ((IButton)button).Clicked();
        else SendTapped(TapGesture(target.Element)!, (View)target.Element);
    });

    /// <summary>Taps the toolbar item whose text matches.</summary>
    public void Menu(string text) => Run(() => MenuItem(CurrentPage, text));

    private static void MenuItem(Page? page, string text)
    {
        var item = Find(page?.ToolbarItems ?? [], t => t.Text, text) ?? throw new InvalidOperationException($"Nothing called '{text}' on this screen.");
        if (!item.IsEnabled) throw new InvalidOperationException($"'{item.Text}' is disabled.");
        ((IMenuItemController)item).Activate();
    }

    /// <summary>Types <paramref name="text"/> into entry number <paramref name="number"/> and presses the keyboard's Done key.</summary>
    public void Type(int number, string text) => Run(() =>
    {
        var input = (InputView)Item(number, "entry").Element;
        if (_focused != input)
        {
            if (_focused != null) ((IView)_focused).IsFocused = false;
            ((IView)input).IsFocused = true;
            _focused = input;
        }
        input.Text = text;
        switch (input)
        {
            case Entry entry: entry.SendCompleted(); break;
            case SearchBar bar: bar.OnSearchButtonPressed(); break;
        }
    });

    /// <summary>Touches list row number <paramref name="number"/>: selects it, or taps it if the list does not select.</summary>
    public void Select(int number) => Run(() =>
    {
        var row = Item(number, "row");
        switch (row.List)
        {
            case SelectableItemsView { SelectionMode: SelectionMode.Single } list: list.SelectedItem = row.Row; break;
            case Picker picker: picker.SelectedIndex = (int)row.Row!; break;
            default:
                var tap = TapGesture(row.Element) ?? throw new InvalidOperationException("This row cannot be touched.");
                SendTapped(tap, (View)row.Element);
                break;
        }
    });

    /// <summary>Flips switch number <paramref name="number"/>.</summary>
    public void Toggle(int number) => Run(() =>
    {
        var toggle = (Switch)Item(number, "switch").Element;
        toggle.IsToggled = !toggle.IsToggled;
    });

    /// <summary>The back key: the Shell's back (or the page's BackButtonBehavior command), or closing the top modal page.</summary>
    public void Back() => Run(() =>
    {
        if (!((IWindow)_window).BackButtonClicked()) Log("[phone] back leaves the app: ignored");
    });

    /// <summary>Pulls the first visible RefreshView down: runs its command.</summary>
    public void Refresh() => Run(() =>
    {
        RefreshView? Search(Element e) => e is VisualElement { IsVisible: false } ? null : e as RefreshView
            ?? ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().Select(Search).FirstOrDefault(r => r != null);
        var view = (CurrentPage is { } p ? Search(p) : null) ?? throw new InvalidOperationException("Nothing to refresh on this screen.");
        view.IsRefreshing = true;
    });

    /// <summary>The scanner's trigger: DataWedge broadcasts the code as its intent output to the receiver the app registered.</summary>
    public void Scan(string code) => Run(() =>
    {
        var intent = new Android.Content.Intent();
        intent.SetAction(DataWedgeReceiver.IntentAction);
        intent.AddCategory(DataWedgeReceiver.IntentCategory);
        intent.PutExtra("com.symbol.datawedge.data_string", code);
        Android.App.Application.Context.SendBroadcast(intent);
    });

    #endregion

    /// <summary>Turns the phone off: the window is destroyed and the app's process ends, so what the process held goes with it
    /// (receivers registered by the activity, the app's Ioc container, messenger registrations): a next Start begins afresh.</summary>
    public void Dispose()
    {
        if (_running != this) return;
        _running = null;
        try { _loop.Invoke(() => { IWindow window = _window; window.Deactivated(); window.Stopped(); window.Destroying(); }); } catch { }
        _loop.Stop();
        var registrations = (System.Collections.IList)typeof(Android.Content.Context)
            .GetField("Registrations", BindingFlags.Static | BindingFlags.NonPublic)!.GetValue(null)!;
        lock (registrations)
            foreach (var registration in registrations.Cast<System.Runtime.CompilerServices.ITuple>().Where(r => r[0] == _activity).ToList())
                registrations.Remove(registration);
        typeof(CommunityToolkit.Mvvm.DependencyInjection.Ioc).GetField("serviceProvider", BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default, null);
        CommunityToolkit.Mvvm.Messaging.WeakReferenceMessenger.Default.Reset();
        CommunityToolkit.Mvvm.Messaging.StrongReferenceMessenger.Default.Reset();
    }
}
