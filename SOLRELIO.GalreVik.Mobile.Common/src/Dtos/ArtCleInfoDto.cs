/*
 * Transfer object linking one Cle string to an article through IdArticle; Cle starts as an empty
 * string rather than null.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    public class ArtCleInfoDto
    {
        public Guid Id { get; set; }
        
        public Guid IdArticle { get; set; }
        
        public string Cle { get; set; } = string.Empty;
    }
}
