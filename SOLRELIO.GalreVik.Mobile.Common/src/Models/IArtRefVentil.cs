namespace SOLRELIO.GalreVik.Mobile.Common.Models;

/// <summary>
/// An article reference with its variant.
/// </summary>
public interface IArtRefVentil : IRefArticle, IVentilation
{
}

/// <summary>
/// An article reference with its variant and serial/lot.
/// </summary>
public interface IArtRefVentilLot : IArtRefVentil, IVentilLot
{
}
