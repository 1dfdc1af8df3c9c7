/*
 * Read-only RefArticle string, inherited by IArticleKey and IArticleKeyAttrib.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public interface IRefArticle
{
    string RefArticle {get;}
}
