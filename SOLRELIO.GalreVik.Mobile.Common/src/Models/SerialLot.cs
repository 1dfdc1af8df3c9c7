/*
 * Serial and lot pair whose fields default to empty; Ignore is one shared instance holding "-i" in
 * both fields.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class SerialLot : ISerialLot
    {
        public string NumSerie { get; set; } = string.Empty;

        public string NumLot { get; set; } = string.Empty;

        public static readonly SerialLot Ignore = new SerialLot { NumSerie = "-i", NumLot = "-i" };
    }
}
