namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Identifie un article de façon unique à partir de son Id
/// </summary>
public interface IArticleKey : IRefArticle
{
    /// <summary>
    /// Identifiant unique de l'article
    /// </summary>
    Guid IdArticle { get; }
}

/// <summary>
/// Identifie un article de façon unique à partir de son Id et ses attributs requis
/// </summary>
public interface IArticleKeyAttrib : IArticleKey, IRefArticle
{
    /// <summary>
    /// True si l'article est ventilé
    /// </summary>
    bool IsVentil { get; }

    /// <summary>
    /// True si le numéro de série est requis
    /// </summary>
    bool NumSerieRequis { get; }

    /// <summary>
    /// True si le numéro de lot est requis
    /// </summary>
    bool NumLotRequis { get; }

    /// <summary>
    /// True si le lot est un lot DLC
    /// </summary>
    bool GererDLC { get; }
}
