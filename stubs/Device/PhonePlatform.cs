// Stands in for the phone (Android + MAUI's Android layer + screen): the UI thread and its dispatcher,
// the Essentials the app uses (Preferences, SecureStorage, FileSystem, Browser, AppInfo, MainThread) and the minimal
// handlers and MauiContext that MAUI's Android layer would give the window and its pages.
using System.Collections.Concurrent;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls.Internals;

namespace BelvaLio.Device;

/// <summary>The phone's UI thread: one loop running posted work in order, counting pending async operations.</summary>
public sealed class PhoneLoop : SynchronizationContext
{
    private readonly BlockingCollection<(SendOrPostCallback Callback, object? State)> _queue = new();
    private readonly object _gate = new();
    private int _queued, _operations;
    private DateTime _lastRun = DateTime.UtcNow;

    public Thread Thread { get; }
    public event Action<Exception>? Error;

    public PhoneLoop()
    {
        Thread = new Thread(Run) { Name = "UI thread", IsBackground = true };
        Thread.Start();
    }

    public bool IsUiThread => Thread.CurrentThread == Thread;

    /// <summary>No queued work and no async operation (async void, async command) still running.</summary>
    public bool IsIdle { get { lock (_gate) return _queued == 0 && _operations == 0; } }

    /// <summary>Nothing queued and nothing run for <paramref name="period"/> (async operations may still wait).</summary>
    public bool IsQuietFor(TimeSpan period) { lock (_gate) return _queued == 0 && DateTime.UtcNow - _lastRun >= period; }

    public override void Post(SendOrPostCallback d, object? state)
    {
        lock (_gate)
        {
            // A stopped phone runs nothing more: what is posted later is dropped, as when its process has ended.
            if (_queue.IsAddingCompleted) return;
            _queued++;
            _queue.Add((d, state));
        }
    }

    public override void Send(SendOrPostCallback d, object? state) => Invoke(() => d(state));

    public override void OperationStarted() { lock (_gate) _operations++; }
    public override void OperationCompleted() { lock (_gate) { _operations--; Monitor.PulseAll(_gate); } }
    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs <paramref name="action"/> on the UI thread and returns when it has run (its exception rethrown).</summary>
    public void Invoke(Action action)
    {
        if (IsUiThread) { action(); return; }
        Exception? error = null;
        using var done = new ManualResetEventSlim();
        Post(_ => { try { action(); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
        done.Wait();
        if (error != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(error);
    }

    public T Invoke<T>(Func<T> func) { T result = default!; Invoke(() => { result = func(); }); return result; }

    /// <summary>Waits until <paramref name="done"/> holds, checking each time the loop settles or every 20 ms.</summary>
    public bool WaitUntil(Func<bool> done, TimeSpan timeout)
    {
        var end = DateTime.UtcNow + timeout;
        while (!done())
        {
            if (DateTime.UtcNow > end) return false;
            lock (_gate) Monitor.Wait(_gate, 20);
        }
        return true;
    }

    public void Stop() { lock (_gate) _queue.CompleteAdding(); }

    private void Run()
    {
        SetSynchronizationContext(this);
        foreach (var (callback, state) in _queue.GetConsumingEnumerable())
        {
            try { callback(state); }
            catch (Exception e) { Error?.Invoke(e); }
            finally { lock (_gate) { _queued--; _lastRun = DateTime.UtcNow; Monitor.PulseAll(_gate); } }
        }
    }
}

/// <summary>MAUI's dispatcher for the phone's UI thread.</summary>
public sealed class PhoneDispatcher(PhoneLoop loop) : IDispatcher, IDispatcherProvider
{
    public bool IsDispatchRequired => !loop.IsUiThread;
    public bool Dispatch(Action action) { loop.Post(_ => action(), null); return true; }
    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Timer? timer = null;
        timer = new Timer(_ => { timer!.Dispose(); Dispatch(action); }, null, delay, Timeout.InfiniteTimeSpan);
        return true;
    }
    public IDispatcherTimer CreateTimer() => new PhoneTimer(this);
    public IDispatcher? GetForCurrentThread() => loop.IsUiThread ? this : null;

    private sealed class PhoneTimer(PhoneDispatcher dispatcher) : IDispatcherTimer
    {
        private Timer? _timer;
        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => _timer != null;
        public event EventHandler? Tick;
        public void Start()
        {
            Stop();
            _timer = new Timer(_ => dispatcher.Dispatch(() =>
            {
                if (!IsRunning) return;
                if (!IsRepeating) Stop();
                Tick?.Invoke(this, EventArgs.Empty);
            }), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }
        public void Stop() { _timer?.Dispose(); _timer = null; }
    }
}

/// <summary>Preferences kept in a JSON file: settings and the saved user survive a restart.</summary>
public sealed class FilePreferences(string file) : IPreferences
{
    private readonly object _gate = new();
    private Dictionary<string, Dictionary<string, string>> Load() => File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file)) ?? new()
        : new();
    private void Update(Action<Dictionary<string, Dictionary<string, string>>> change)
    {
        lock (_gate) { var all = Load(); change(all); File.WriteAllText(file, JsonSerializer.Serialize(all)); }
    }
    private static string Shared(string? name) => name ?? "";

    public bool ContainsKey(string key, string? sharedName = null)
    { lock (_gate) return Load().TryGetValue(Shared(sharedName), out var s) && s.ContainsKey(key); }
    public void Remove(string key, string? sharedName = null) => Update(a => { if (a.TryGetValue(Shared(sharedName), out var s)) s.Remove(key); });
    public void Clear(string? sharedName = null) => Update(a => a.Remove(Shared(sharedName)));

    public void Set<T>(string key, T value, string? sharedName = null)
    {
        if (value is null) { Remove(key, sharedName); return; }
        var text = Convert.ToString(value, CultureInfo.InvariantCulture)!;
        Update(a => { if (!a.TryGetValue(Shared(sharedName), out var s)) a[Shared(sharedName)] = s = new(); s[key] = text; });
    }

    public T Get<T>(string key, T defaultValue, string? sharedName = null)
    {
        string? text;
        lock (_gate) text = Load().TryGetValue(Shared(sharedName), out var s) && s.TryGetValue(key, out var v) ? v : null;
        return text is null ? defaultValue : (T)Convert.ChangeType(text, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T), CultureInfo.InvariantCulture);
    }
}

/// <summary>The phone's secure storage. Android encrypts it with a key of its keystore; this machine has none, so the values are
/// kept in their own file, apart from the preferences, that only its owner may read.</summary>
public sealed class FileSecureStorage(string file) : ISecureStorage
{
    private readonly FilePreferences _values = new(file);
    public Task<string?> GetAsync(string key) => Task.FromResult(_values.Get<string?>(key, null));
    public Task SetAsync(string key, string value)
    {
        _values.Set(key, value);
        File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        return Task.CompletedTask;
    }
    public bool Remove(string key) { var had = _values.ContainsKey(key); _values.Remove(key); return had; }
    public void RemoveAll() => _values.Clear();
}

/// <summary>The app's data folders; app-package files are the app's Resources/Raw files, copied beside the program as Raw/….</summary>
public sealed class PhoneFileSystem(string dataDirectory) : IFileSystem
{
    private static string PackageFile(string name) => Path.Combine(AppContext.BaseDirectory, "Raw", name);
    public string CacheDirectory => Directory.CreateDirectory(Path.Combine(dataDirectory, "cache")).FullName;
    public string AppDataDirectory => Directory.CreateDirectory(Path.Combine(dataDirectory, "files")).FullName;
    public Task<Stream> OpenAppPackageFileAsync(string filename) => Task.FromResult<Stream>(File.OpenRead(PackageFile(filename)));
    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackageFile(filename)));
}

/// <summary>The browser: the phone prints the address it would open.</summary>
public sealed class PhoneBrowser(Action<string> print) : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options) { print($"[browser] opens {uri}"); return Task.FromResult(true); }
}

/// <summary>The installed app's identity as Android reports it.</summary>
public sealed class PhoneAppInfo(string name, string version) : IAppInfo
{
    public string PackageName => name;
    public string Name => name;
    public string VersionString => version;
    public Version Version => Version.Parse(version.Contains('.') ? version : version + ".0");
    public string BuildString => "1";
    public void ShowSettingsUI() { }
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

/// <summary>Installs the dispatcher and Essentials; their setters are internal to MAUI, reached by reflection.</summary>
public static class PhoneEssentials
{
    public static void Install(PhoneDispatcher dispatcher, PhoneLoop loop, IPreferences preferences, ISecureStorage secureStorage, IFileSystem fileSystem, IBrowser browser, IAppInfo appInfo)
    {
        DispatcherProvider.SetCurrent(dispatcher);
        SetInternal(typeof(MainThread), "SetCustomImplementation", (Func<bool>)(() => loop.IsUiThread), (Action<Action>)(a => dispatcher.Dispatch(a)));
        SetInternal(typeof(Preferences), "SetDefault", preferences);
        SetInternal(typeof(SecureStorage), "SetDefault", secureStorage);
        SetInternal(typeof(FileSystem), "SetCurrent", fileSystem);
        SetInternal(typeof(Browser), "SetDefault", browser);
        SetInternal(typeof(AppInfo), "SetCurrent", appInfo);
    }

    private static void SetInternal(Type type, string method, params object[] args) =>
        type.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, args);
}

/// <summary>The handler MAUI's Android layer gives the application, window and every page: no platform view, just a MauiContext.</summary>
public sealed class PhoneHandler(IMauiContext context) : IViewHandler
{
    public IElement? VirtualView { get; private set; }
    public object? PlatformView => VirtualView;
    public IMauiContext? MauiContext { get; private set; } = context;
    public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
    public void SetVirtualView(IElement view) => VirtualView = view;
    public void UpdateValue(string property) { }
    public void Invoke(string command, object? args = null) { }
    public void DisconnectHandler() => VirtualView = null;
    public bool HasContainer { get; set; }
    public object? ContainerView => null;
    IView? IViewHandler.VirtualView => VirtualView as IView;
    public Size GetDesiredSize(double widthConstraint, double heightConstraint) => Size.Zero;
    public void PlatformArrange(Rect frame) { }
}

/// <summary>The app's services as the MauiContext sees them, plus the keyed services through which Page.DisplayAlert and
/// Page.DisplayActionSheet reach the screen.</summary>
public sealed class PhoneServices(IServiceProvider services, Func<Page, AlertArguments, Task<bool>> alert, Func<Page, ActionSheetArguments, Task<string>> actionSheet)
    : IServiceProvider, IKeyedServiceProvider
{
    public object? GetService(Type serviceType) => services.GetService(serviceType);

    public object? GetKeyedService(Type serviceType, object? serviceKey) => serviceKey switch
    {
        "Microsoft.Maui.Controls.DisplayAlert" when serviceType == typeof(Func<Page, AlertArguments, Task<bool>>) => alert,
        "Microsoft.Maui.Controls.DisplayActionSheet" when serviceType == typeof(Func<Page, ActionSheetArguments, Task<string>>) => actionSheet,
        _ => (services as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
    };

    public object GetRequiredKeyedService(Type serviceType, object? serviceKey) =>
        GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No keyed service {serviceType} '{serviceKey}'.");
}
