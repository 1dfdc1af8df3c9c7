/*
 * Full casier record as transferred: its own Id, the owning stock by both Id and code, label and
 * barcode text, an optional InvGroupIdClo, a Disabled flag and creation and update timestamps.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Dtos
{
    public class CasierDto
    {
        public Guid Id { get; set; }

        public Guid IdStock { get; set; }

        public string CodeStock { get; set; } = string.Empty;

        public string CodeCasier { get; set; } = string.Empty;

        public string Libelle { get; set; } = string.Empty;

        public string CodeBar { get; set; } = string.Empty;

        public string Glyphs { get; set; } = string.Empty;

        public int? InvGroupIdClo { get; set; }

        public bool Disabled { get; set; }

        public DateTime DateCreation { get; set; }

        public DateTime DateMaj { get; set; }
    }
}
