/*
 * A ventilation group with up to three natures.
 */
namespace SOLRELIO.GalreVik.Mobile.Common.Models;

public class GroupeVentil
{
    public Guid Id { get; set; }
    public string Libelle { get; set; } = string.Empty;
    public NatureVentil NatureVentil1 { get; set; }
    public NatureVentil NatureVentil2 { get; set; }
    public NatureVentil NatureVentil3 { get; set; }

    /// <summary>
    /// A level exists only when its nature is non-null, and each of the three checks is independent
    /// of the others.
    /// </summary>
    public bool HasVentil1 => NatureVentil1 != null;
    public bool HasVentil2 => NatureVentil2 != null;
    public bool HasVentil3 => NatureVentil3 != null;
}
