/*
 * List entry for a GroupeVentil with its Libelle and three nature labels; ToString returns
 * Libelle, so any control that displays the object shows that label.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class GroupeVentilListItem
    {
        public Guid Id { get; set; }

        public string Libelle { get; set; } = string.Empty;

        public string LibNature1 { get; set; } = string.Empty;

        public string LibNature2 { get; set; } = string.Empty;

        public string LibNature3 { get; set; } = string.Empty;

        public override string ToString() => Libelle;
    }
}
