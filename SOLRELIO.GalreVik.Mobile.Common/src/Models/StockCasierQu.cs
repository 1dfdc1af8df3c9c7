/*
 * StockCasier with quantity fields and an IsDefault flag; the inherited Ignore remains a plain
 * StockCasier instance.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models
{
    public class StockCasierQu : StockCasier
    {
        public bool IsDefault { get; set; }
        
        public decimal QuStock { get; set; }
        
        public decimal QuPrep { get; set; }
        
        public decimal QuPret { get; set; }
        
        public decimal QuCas { get; set; }
    }
}
