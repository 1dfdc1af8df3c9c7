/*
 * SerialLot extended with quantity fields; Text uses FormatHelper's DLC lot wording when GererDLC
 * is set, otherwise the serial/lot wording.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class SerialLotQu : SerialLot
    {
        public bool GererDLC { get; set; }

        public decimal QuStock { get; set; }

        public decimal QuPrep { get; set; }

        public decimal QuPret { get; set; }

        public decimal QuCas { get; set; }

        public string Text => GererDLC ? FormatHelper.DlcLotText(NumSerie, NumLot, false) : FormatHelper.SerialLotText(NumSerie, NumLot, false);
    }
}
