namespace SOLRELIO.GalreVik.Mobile.Common.Sys.Validation;

internal static class DisplayNameResolver
{
    /// <summary>
    /// The label of the validated member. The [Display] names of the view models are keys of
    /// Properties.Resources; a name that is no key is shown as it is.
    /// </summary>
    public static string Resolve(string? name)
    {
        if (string.IsNullOrEmpty(name))
            return string.Empty;
        return Properties.Resources.ResourceManager.GetString(name, Properties.Resources.Culture) ?? name;
    }
}
