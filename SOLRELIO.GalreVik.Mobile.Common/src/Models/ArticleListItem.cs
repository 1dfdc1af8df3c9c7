/*
 * A lighter article row for lists that shares ArticleInfo's key attributes. It carries publication
 * as a bool and has free and extra text instead of full details.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArticleListItem : IArticleKeyAttrib
{
    public Guid Id { get; set; }
    public int IdePos { get; set; }
    public Guid? IdGroupeVentil { get; set; }
    public bool NumSerieRequis { get; set; }
    public bool NumLotRequis { get; set; }
    public bool GererDLC { get; set; }
    public bool IsPubSurCow { get; set; }
    public decimal? PrixVente1 { get; set; }
    public bool Disabled { get; set; }
    public decimal QuStock { get; set; }
    public decimal QuCas { get; set; }

    /// <summary>
    /// Both derived members read other properties: IsVentil comes from the group id and IdArticle
    /// from Id.
    /// </summary>
    public bool IsVentil => IdGroupeVentil.HasValue;

    public Guid IdArticle => Id;

    public string RefArticle { get; set; } = string.Empty;
    public string Libelle { get; set; } = string.Empty;
    public string FreeInfo { get; set; } = string.Empty;
    public string ExtraInfo { get; set; } = string.Empty;
}
