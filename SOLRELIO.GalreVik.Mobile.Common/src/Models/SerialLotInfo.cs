using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    /// <summary>
    /// Serial or lot row with its quantities, displayed through FormatHelper with the true flag.
    /// </summary>
    public class SerialLotInfo : ISerialLot
    {
        public string NumSerie { get; set; } = string.Empty;

        public string NumLot { get; set; } = string.Empty;

        /// <summary>
        /// physical quantity available from the solrelio table
        /// </summary>
        public decimal QuStock { get; set; }

        /// <summary>
        /// theoretical quantity to retrieve for preparation documents 
        /// </summary>
        public decimal QuPrep { get; set; }

        /// <summary>
        /// loan quantity from the solrelio table (not loan document, only the summarized quantity)
        /// </summary>
        public decimal QuPret { get; set; }

        /// <summary>
        /// returned quantity from the solrelio table (not return document, only summarized quantity)!!
        /// </summary>
        public decimal QuCas { get; set; }

        /// <summary>
        /// serial/lot text of 'NumSerie' and 'NumLot'.
        /// </summary>
        public string SerialLotText => FormatHelper.SerialLotText(NumSerie, NumLot, true);
    }
}
