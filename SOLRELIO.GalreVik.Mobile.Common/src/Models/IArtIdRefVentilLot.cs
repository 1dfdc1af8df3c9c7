namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// An article (id and reference) with its variant and serial/lot.
/// </summary>
public interface IArtIdRefVentilLot : IVentilLot, IArticleKey
{
}

/// <summary>
/// An article lot in a given stock and bin.
/// </summary>
public interface IArtIdRefVentilLotStock : IArtIdRefVentilLot, IStockCasier
{
}
