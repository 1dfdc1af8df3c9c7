/*
 * Names the app's pages and views by string keys.
 */
namespace SOLRELIO.GalreVik.Mobile.Common;

/// <summary>
/// Being const, these strings are copied into callers at compile time; change one and rebuild every
/// referencing assembly.
/// </summary>
public static class ViewNames
{
    public const string AssociateCodeBar = "AssociateCodeBarPage";
    public const string BrowseArticles = "BrowseArticlesPage";
    public const string BrowseCasiers = "BrowseCasiersPage";
    public const string CreateArticle = "CreateArticlePage";
    public const string ElementVentilPicker = "ElementVentilPickerView";
    public const string EditSerialLot = "EditSerialLotView";
    public const string EditVentil = "EditVentilView";
    public const string AppSettings = "AppSettingsPage";
}
