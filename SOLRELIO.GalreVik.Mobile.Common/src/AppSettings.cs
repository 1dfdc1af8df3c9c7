namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// Paramètres de l'application, conservés dans les préférences de l'appareil.
/// </summary>
public class AppSettings
{
    #region Collections and datagrid

    /// <summary>
    /// Unlike the other settings this flag is not persisted and resets with each instance.
    /// </summary>
    public bool CanUseCustomJournal { get; set; }

    public string? CustomJournal
    {
        // Each access reads device preferences directly; nothing is cached in this object.
        get => Preferences.Default.Get<string?>("CustomJournal", null);
        set => Preferences.Default.Set("CustomJournal", value);
    }

    public string? ApiEndPointUrl
    {
        get => Preferences.Default.Get<string?>("ApiEndPointUrl", null);
        set => Preferences.Default.Set("ApiEndPointUrl", value);
    }

    public string? ApiDossierName
    {
        get => Preferences.Default.Get<string?>("ApiDossierName", null);
        set => Preferences.Default.Set("ApiDossierName", value);
    }

    public string? UserName
    {
        get => Preferences.Default.Get<string?>("UserName", null);
        set => Preferences.Default.Set("UserName", value);
    }

    /// <summary>
    /// The password is kept in the device's secure storage, not in plain preferences like the other settings;
    /// setting it also drops a copy that an earlier version left in the preferences.
    /// </summary>
    public string? Password
    {
        get => SecureStorage.Default.GetAsync("Password").GetAwaiter().GetResult();
        set
        {
            Preferences.Default.Remove("Password");
            if (value == null) SecureStorage.Default.Remove("Password");
            else SecureStorage.Default.SetAsync("Password", value).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// Maximum number of items to display in queries.
    /// </summary>
    public int FixedListMaxCount = 500;
    /// <summary>
    /// Page size and threshold are plain fields, not stored in preferences.
    /// </summary>
    public int InfiniteListPageSize = 100;
    public int InfiniteListThreshold = 20;

    #endregion
}
