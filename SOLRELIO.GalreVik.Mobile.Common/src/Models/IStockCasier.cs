namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// Code de stock et de casier
/// </summary>
public interface IStockCasier
{
    /// <summary>
    /// Stock
    /// </summary>
    string? CodeStock {get;set;}
    /// <summary>
    /// Code casier
    /// </summary>
    string? CodeCasier {get;set;}
}
