/*
 * Full details of one article as IArticleKeyAttrib: flags for serial, lot and DLC handling, price,
 * stock quantities and min/max bounds, default stock and casier, and references and labels.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class ArticleInfo : IArticleKeyAttrib
{
    public Guid Id { get; set; }
    public int IdePos { get; set; }
    public Guid? IdGroupeVentil { get; set; }
    public bool NumSerieRequis { get; set; }
    public bool NumLotRequis { get; set; }
    public bool GererDLC { get; set; }
    public int PublierSurCow { get; set; }
    public bool HasImage { get; set; }
    public int Statut { get; set; }
    public decimal? PrixVente1 { get; set; }
    public bool Disabled { get; set; }
    public decimal? QuMin { get; set; }
    public decimal? QuMax { get; set; }
    public decimal QuStock { get; set; }
    public decimal QuCas { get; set; }

    /// <summary>
    /// True exactly when a ventilation group id is set; being derived, it cannot disagree with
    /// IdGroupeVentil.
    /// </summary>
    public bool IsVentil => IdGroupeVentil.HasValue;
    public int ValiditeMinDLC { get; set; }

    /// <summary>
    /// Read-only alias of Id, so the key interface sees the same value.
    /// </summary>
    public Guid IdArticle => Id;

    public string RefArticle { get; set; } = string.Empty;
    public string RefArtFou { get; set; } = string.Empty;
    public string RefArtFab { get; set; } = string.Empty;
    public string Libelle { get; set; } = string.Empty;
    public string Unite { get; set; } = string.Empty;
    public string CodeStockDef { get; set; } = string.Empty;
    public string CodeCasierDef { get; set; } = string.Empty;
}
