/*
 * A NatureVentil with its label and an Elements list that starts empty rather than null.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class NatureVentil
    {
        public Guid Id { get; set; }

        public string Libelle { get; set; } = string.Empty;

        public IList<ElementVentil> Elements { get; set; } = new List<ElementVentil>();
    }
}
