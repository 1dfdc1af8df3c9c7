/*
 * Reduced casier row for lists, keeping only identity, stock link, codes, label and the Disabled
 * flag.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    public class CasierListItemDto
    {
        public Guid Id { get; set; }

        public Guid IdStock { get; set; }

        public string CodeStock { get; set; } = string.Empty;

        public string CodeCasier { get; set; } = string.Empty;

        public string Libelle { get; set; } = string.Empty;

        public bool Disabled { get; set; }
    }
}
