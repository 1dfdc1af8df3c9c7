/*
 * Flat article row for lists. It carries identity and reference fields and flags for serial
 * number, lot and DLC handling. It also holds an optional sale price and two stock quantities.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    public class ArticleListItemDto
    {
        public Guid Id { get; set; }

        public int IdePos { get; set; }

        public string RefArticle { get; set; } = string.Empty;

        public string Libelle { get; set; } = string.Empty;

        /// <summary>
        /// Nullable, so an article row can carry no group id at all.
        /// </summary>
        public Guid? IdGroupeVentil { get; set; }

        public bool NumSerieRequis { get; set; }

        public bool NumLotRequis { get; set; }

        public bool GererDLC { get; set; }

        public int PublierSurCow { get; set; }

        /// <summary>
        /// Nullable, unlike the quantity fields, so an absent price stays distinct from a price of
        /// zero.
        /// </summary>
        public decimal? PrixVente1 { get; set; }

        public bool Disabled { get; set; }             // : from SOLRELIO_ARTICLERELATION

        public decimal QuStock { get; set; }           // : from view SOLRELIO_DISPONIBLE

        public decimal QuCas { get; set; }             // : from view SOLRELIO_DISPONIBLE
    }
}
