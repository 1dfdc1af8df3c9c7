/*
 * Holds one row of an article's lot or serial stock in a stock and bin, with its quantities and
 * whether it is on inventory. The computed properties pass the raw fields to FormatHelper to build
 * display text: the three references joined, the label with its three CodeVentil codes, and a lot
 * or serial line.
 */
using SOLRELIO.GalreVik.Mobile.Common.AppHelpers;
using SOLRELIO.GalreVik.Mobile.Common.Models;

namespace BelvaLio.Models;

public class ArtLotStockListItem : IArtIdRefVentilLotStock, IStockCasier
{
    public Guid IdArticle { get; set; }
    public bool GererDLC { get; set; }

    public string RefArticle { get; set; } = string.Empty;
    public string RefArtFou { get; set; } = string.Empty;
    public string RefArtFab { get; set; } = string.Empty;

    public string Libelle { get; set; } = string.Empty;
    public string CodeVentil1 { get; set; } = string.Empty;
    public string CodeVentil2 { get; set; } = string.Empty;
    public string CodeVentil3 { get; set; } = string.Empty;

    public string NumSerie { get; set; } = string.Empty;
    public string NumLot { get; set; } = string.Empty;

    public decimal QuStock { get; set; }
    public decimal QuPrep { get; set; }
    public decimal QuPret { get; set; }

    public string CodeStock { get; set; } = string.Empty;
    public string CodeCasier { get; set; } = string.Empty;
    public decimal QuCas { get; set; }

    public bool IsOnInv { get; set; }

    public string References
    {
        get { return FormatHelper.References(RefArticle, RefArtFou, RefArtFab); }
    }

    public string LibelleVtl
    {
        get { return FormatHelper.LibelleAndVentilText(Libelle, CodeVentil1, CodeVentil2, CodeVentil3); }
    }

    public string LotSerialText
    {
        get
        {
            // GererDLC picks the FormatHelper routine for NumSerie and NumLot: DlcLotText when
            // true, SerialLotText otherwise, both called with false as the third argument.
            if (GererDLC)
                return FormatHelper.DlcLotText(NumSerie, NumLot, false);
            else
                return FormatHelper.SerialLotText(NumSerie, NumLot, false);
        }
    }
}
