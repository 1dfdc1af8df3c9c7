using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

/// <summary>
/// Pages through the server's article search, AppSettings.InfiniteListPageSize rows at a time. A
/// page shorter than that is the last one.
/// </summary>
public class BrowseArticlesBehavior : IBrowseArticlesBehavior
{
    private readonly ProxyBase _proxy;
    private readonly AppSettings _appSettings;
    private string _search;
    private bool _withDisabled;

    public BrowseArticlesBehavior(IProxy proxy, AppSettings appSettings)
    {
        _proxy = (ProxyBase)proxy;
        _appSettings = appSettings;
    }

    public bool IsComplete { get; private set; }

    public async Task<IList<ArticleListItem>> GetList(string search, bool withDisabled)
    {
        // A new search starts again from the first row.
        _search = search;
        _withDisabled = withDisabled;
        IsComplete = false;
        return await GetMore(0);
    }

    public async Task<IList<ArticleListItem>> GetMore(int actualListCount)
    {
        if (IsComplete) return new List<ArticleListItem>();

        int pageSize = _appSettings.InfiniteListPageSize;
        // Same search as the article controller's: plain text, stock-aware articles only.
        var items = await _proxy.GetArticlesAsync(_search, actualListCount, pageSize, false, _withDisabled, true);
        IsComplete = items.Count < pageSize;
        return items;
    }
}
