/*
 * Supplies article lists for browsing: a first search, then more items after the current count.
 */
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace SOLRELIO.GalreVik.Mobile.Common.ViewModels;

public interface IBrowseArticlesBehavior
{
    public bool IsComplete { get; }
    public Task<IList<ArticleListItem>> GetList(string search, bool withDisabled);
    public Task<IList<ArticleListItem>> GetMore(int actualListCount);
}
