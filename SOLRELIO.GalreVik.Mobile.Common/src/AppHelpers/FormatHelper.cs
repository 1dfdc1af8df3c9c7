using SOLRELIO.GalreVik.Mobile.Common.Properties;

namespace SOLRELIO.GalreVik.Mobile.Common.AppHelpers;

/// <summary>
/// Helpers will format text and other displayed data
/// </summary>
public static class FormatHelper
{
    /// <summary>
    /// Shared by every formatter here so combined texts use one separator, e.g. "A • B • C".
    /// </summary>
    public static readonly string Separateur = " • ";

    /// <summary>
    /// Renvoi le format de numérique avec <paramref name="decimales"/>
    /// </summary>
    public static string NumFormat(int decimales) => $"n{decimales}";

    /// <summary>
    /// Returns null, not "label : ", when data is null or empty, so callers can hide the whole
    /// line.
    /// </summary>
    public static string? LabelData(string label, string? data)
    {
        if (string.IsNullOrEmpty(data))
            return null;
        else
            return label + " : " + data;
    }

    /// <summary>
    /// Renvoi un texte de référence document sous la forme 'codeJou numDoc'
    /// </summary>
    public static string RefDoc(string codeJou, int numDoc) => $"{codeJou} {numDoc}".Trim();

    /// <summary>
    /// Renvoi un texte pour un alias tiers sous la forme 'Nom (ALIAS)'
    /// </summary>
    public static string AliasNom(string alias, string nom) => (nom + " (" + alias + ")").Trim();

    /// <summary>
    /// Renvoi un texte représentant une place de stockage : 'Stk casier'
    /// </summary>
    public static string CasierText(string? codeStock, string? codeCasier)
    {
        // A missing stock code yields the unclassified text alone, even if a casier code is given.
        if (string.IsNullOrEmpty(codeStock))
            return Properties.Resources.Unclassified;
        else
            return (codeStock + Separateur + StockOrCasierText(codeCasier)).Trim();
    }

    /// <summary>
    /// Renvoi un texte représentant une place de stockage : 'Stk casier (défaut)'
    /// </summary>
    public static string CasierText(string? codeStock, string? codeCasier, bool isDefault)
    {
        // A null suffix leaves a trailing space after concatenation, which Trim removes.
        var suffix = isDefault ? Properties.Resources.DefaultInParenth : null;
        return (CasierText(codeStock, codeCasier) + " " + suffix).Trim();
    }

    /// <summary>
    /// If <paramref name="code"/> is blank, return the text 'Unclassifed'
    /// </summary>
    public static string StockOrCasierText(string? code) => !string.IsNullOrEmpty(code) ? code : Properties.Resources.Unclassified;

    /// <summary>
    /// Retourne les Ref. article sur une ligne sous la forme 'Ref. • Fou • Fab'
    /// </summary>
    public static string? References(string refArticle, string refArtFou, string refArtFab) => Combine(refArticle, refArtFou, refArtFab);

    /// <summary>
    /// Retourne les références d'un article ventilé sur une ligne sous la forme 'Ref. • Code-ventil-1' et ajoute le reste des ventils
    /// </summary>
    public static string RefArtVtl(string refArticle, string? codeVentil1, string? codeVentil2, string? codeVentil3)
    {
        // The article reference always comes first; ventilations are appended only after the check
        // below.
        var sb = new System.Text.StringBuilder(refArticle);
        var ventils = Combine(codeVentil1, codeVentil2, codeVentil3);
        // Appending depends on the first ventilation code only, so codes 2 and 3 are dropped when
        // code 1 is empty.
        if (!string.IsNullOrEmpty(codeVentil1))
        {
            sb.Append(Separateur).Append(ventils);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Retourne le libellé et les ventilations sur une seule ligne sous la forme '5mm • Décalé • Vert'
    /// </summary>
    public static string? LibelleAndVentilText(string? libelle, string? codeVentil1, string? codeVentil2, string? codeVentil3)
    {
        // A null or empty libelle gives an empty builder, and the result then starts directly with
        // the ventilations, without a separator.
        var sb = new System.Text.StringBuilder(libelle);
        var ventils = Combine(codeVentil1, codeVentil2, codeVentil3);
        if (!string.IsNullOrEmpty(ventils))
        {
            sb.Append(sb.Length > 0 ? Separateur : null).Append(ventils);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Retourne les codes de ventilation sur une seule ligne sous la forme 'Code-ventil-1 • Code-ventil-2 • Code-ventil-3'
    /// </summary>
    public static string? VentilText(string? codeVentil1, string? codeVentil2, string? codeVentil3) => Combine(codeVentil1, codeVentil2, codeVentil3);

    /// <summary>
    /// Combine <paramref name="textes"/> en les séparants par le séparateur prédéfini si non vide
    /// </summary>
    public static string? Combine(params string?[] textes)
    {
        // Null and empty entries are skipped, and the result is never null: with no text it is an
        // empty string.
        var sb = new System.Text.StringBuilder();
        foreach (var texte in textes)
        {
            if (!string.IsNullOrEmpty(texte))
            {
                // The separator goes only between kept texts, e.g. ("A", null, "C") gives "A • C".
                if (sb.Length > 0)
                    sb.Append(Separateur);
                sb.Append(texte);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Retourne le texte "SN" | "Lot" avec un séparateur préféfini sur une ou deux lignes
    /// </summary>
    public static string SerialLotText(string? numSerie, string? numLot, bool twoLines = false)
    {
        // The two-line separator is the "\n\r" pair as written, not Environment.NewLine.
        var sep = twoLines ? "\n\r" : Separateur;
        var sb = new System.Text.StringBuilder();
        if (!string.IsNullOrEmpty(numSerie))
        {
            sb.Append(Properties.Resources.SN).Append(" : ").Append(numSerie);
        }

        if (!string.IsNullOrEmpty(numLot))
        {
            // The separator is only added when a serial number precedes the lot; a lone lot has no
            // leading separator.
            if (sb.Length > 0) sb.Append(sep);

            sb.Append(Properties.Resources.Lot).Append(" : ").Append(numLot);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Retourne le texte "DLC" | "Lot" avec un séparateur préféfini sur une ou deux lignes
    /// </summary>
    public static string DlcLotText(string? dlc, string? numLot, bool twoLines = false)
    {
        // Same layout as SerialLotText, with the DLC text in place of the serial number.
        var sep = twoLines ? "\n\r" : Separateur;
        var sb = new System.Text.StringBuilder();
        if (!string.IsNullOrEmpty(dlc))
        {
            sb.Append(Properties.Resources.Dlc).Append(" : ").Append(dlc);
        }

        if (!string.IsNullOrEmpty(numLot))
        {
            if (sb.Length > 0) sb.Append(sep);

            sb.Append(Properties.Resources.Lot).Append(" : ").Append(numLot);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Si <paramref name="code"/> est vide retourne le code par défaut 'Sans ventilation' sinon le libellé '<paramref name="libelle"/> (<paramref name="code"/>)'
    /// </summary>
    public static string? ElementVentilText(string? code, string? libelle)
    {
        // An empty code means no ventilation element, whatever the libelle.
        if(string.IsNullOrEmpty(code))
            return Properties.Resources.NoneInParenthesis;
        else
            return (libelle + " (" + code + ")").Trim();
    }

    /// <summary>
    /// Transforme dans en un source utilisable pour afficher une image
    /// </summary>
    /// <param name="artImage">Objet retourné par un appel à api/art-images/xxx/image</param>
    public static Microsoft.Maui.Controls.ImageSource? GetArtImageSource(Models.ArtImage artImage)
    {
        // A null or zero-length image falls back to the bundled placeholder picture.
        if ((artImage.Image?.Length ?? 0) > 0)
        {
            // The factory opens a new stream over the same bytes each time the source is read.
            return Microsoft.Maui.Controls.ImageSource.FromStream(() => new System.IO.MemoryStream(artImage.Image!));
        }
        else
        {
            return Microsoft.Maui.Controls.ImageSource.FromFile("article.png");
        }
    }

    /// <summary>
    /// Retourne '{GroupId} du {startDate} au {endDate}' formaté
    /// </summary>
    public static string InvGroupText(int? invGroupId, DateTime? invGroupStartDate, DateTime? invGroupEndDate) =>
        string.Format(Properties.Resources.InvGroupTextPattern, invGroupId, invGroupStartDate, invGroupEndDate);
}
