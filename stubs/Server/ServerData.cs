// Stands in for the counting web service's data: an in-memory store seeded from seed.json, which
// the routes in Program.cs read and change. Tests reach it through app.Services; lock on the
// instance while reading it, as the routes do.
using System.Text.Json;

namespace Stubs.Server;

public class ServerData
{
    public string MinAppVersion { get; set; } = "1.0";
    /// <summary>A new group ends this many days after it starts; it is Old after its end, Expired GraceDays later.</summary>
    public int GroupDays { get; set; } = 30;
    public int GraceDays { get; set; } = 30;
    public List<User> Users { get; set; } = [];
    public DossierInfo Dossier { get; set; } = new();
    public List<Stock> Stocks { get; set; } = [];
    public List<Casier> Casiers { get; set; } = [];
    public List<NatureVentil> Natures { get; set; } = [];
    public List<GroupeVentil> GroupesVentil { get; set; } = [];
    public List<Article> Articles { get; set; } = [];
    public List<LotBarcode> LotBarcodes { get; set; } = [];
    public List<StockLine> StockLines { get; set; } = [];
    public List<InvGroup> Groups { get; set; } = [];
    public List<InvCount> Counts { get; set; } = [];
    public List<PrintJob> PrintJobs { get; set; } = [];

    internal static readonly JsonSerializerOptions ReadOptions = new(JsonSerializerDefaults.Web) { PropertyNamingPolicy = null };

    /// <summary>Reads the seed file (default: seed.json beside the assembly) into a fresh store.</summary>
    public static ServerData Load(string? seedPath = null)
    {
        seedPath ??= Path.Combine(AppContext.BaseDirectory, "seed.json");
        var d = JsonSerializer.Deserialize<ServerData>(File.ReadAllText(seedPath), ReadOptions)!;
        foreach (var c in d.Casiers) { c.CodeStock = NormalizeCode(c.CodeStock); c.CodeCasier = NormalizeCode(c.CodeCasier); }
        foreach (var s in d.Stocks) s.CodeStock = NormalizeCode(s.CodeStock);
        foreach (var a in d.Articles)
        {
            a.CodeStockDef = NormalizeCode(a.CodeStockDef); a.CodeCasierDef = NormalizeCode(a.CodeCasierDef);
            a.Ventils = a.Ventils.Select(v => v.Select(NormalizeCode).ToArray()).ToList();
            foreach (var k in a.Cles.Where(k => k.Id == Guid.Empty)) k.Id = Guid.NewGuid();
        }
        foreach (var l in d.StockLines.Cast<LotAt>().Concat(d.LotBarcodes).Concat(d.Counts)) l.Normalize();
        foreach (var g in d.Groups.Where(g => g.StartDate == default))
        {
            g.StartDate = Now().Date.AddDays(-g.DaysAgo);
            g.EndDate = g.StartDate.AddDays(d.GroupDays);
        }
        return d;
    }

    /// <summary>Codes (ventilation, stock, casier) are compared upper-cased and trimmed.</summary>
    public static string NormalizeCode(string? s) => (s ?? "").Trim().ToUpperInvariant();
    public static DateTime Now() => DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Unspecified);

    public InvGroup CurrentGroup => Groups.MaxBy(g => g.Id)!;

    public InvGroupStatus StatusOf(InvGroup g)
    {
        var now = Now();
        return now <= g.EndDate ? InvGroupStatus.Normal : now <= g.EndDate.AddDays(GraceDays) ? InvGroupStatus.Old : InvGroupStatus.Expired;
    }

    public Article? Article(Guid id) => Articles.FirstOrDefault(a => a.Id == id);
    public Article? ArticleByRef(string refArticle) => Articles.FirstOrDefault(a => string.Equals(a.RefArticle, refArticle, StringComparison.OrdinalIgnoreCase));

    /// <summary>Expected lots: stock lines in scope with a quantity (negative ones need correcting too).</summary>
    public IEnumerable<StockLine> Expected(Func<LotAt, bool> scope) =>
        StockLines.Where(l => scope(l) && (l.QuStock != 0 || l.QuCas != 0));

    /// <summary>Counts of the current group in scope.</summary>
    public IEnumerable<InvCount> Counted(Func<LotAt, bool> scope)
    {
        var g = CurrentGroup.Id;
        return Counts.Where(c => c.GroupId == g && scope(c));
    }

    /// <summary>(expected, counted, expected and not counted) in scope, for the current group.</summary>
    public (int Dispo, int OnInv, int ToCount) Stats(Func<LotAt, bool> scope)
    {
        var counted = Counted(scope).Select(c => c.Key).ToHashSet();
        var expected = Expected(scope).Select(l => l.Key).ToHashSet();
        return (expected.Count, counted.Count, expected.Count(k => !counted.Contains(k)));
    }

    /// <summary>Expected lots of a location not counted yet in the current group, in a stable order.</summary>
    public List<StockLine> ToCount(string stock, string casier)
    {
        var counted = Counted(l => l.At(stock, casier)).Select(c => c.Key).ToHashSet();
        return Order(Expected(l => l.At(stock, casier)).Where(l => !counted.Contains(l.Key))).ToList();
    }

    public IEnumerable<T> Order<T>(IEnumerable<T> lots) where T : LotAt =>
        lots.OrderBy(l => Article(l.IdArticle)?.RefArticle).ThenBy(l => l.CodeVentil1).ThenBy(l => l.CodeVentil2)
            .ThenBy(l => l.CodeVentil3).ThenBy(l => l.NumSerie, StringComparer.Ordinal).ThenBy(l => l.NumLot, StringComparer.Ordinal);

    /// <summary>Every location: the casiers (not hidden), and those holding stock lines or counts of the current group.</summary>
    public List<(string Stock, string Casier)> Locations() =>
        Casiers.Where(c => !c.Hidden).Select(c => (c.CodeStock, c.CodeCasier))
            .Concat(StockLines.Select(l => (l.CodeStock, l.CodeCasier)))
            .Concat(Counted(_ => true).Select(l => (l.CodeStock, l.CodeCasier)))
            .Distinct().OrderBy(x => x.Item1).ThenBy(x => x.Item2).ToList();

    public Casier? CasierAt(string stock, string casier) => Casiers.FirstOrDefault(c => c.CodeStock == stock && c.CodeCasier == casier);

    /// <summary>A known location has a casier row, stock lines or counts; ("", "") is the unclassified one.</summary>
    public bool IsKnown(string stock, string casier) =>
        (stock == "" && casier == "") || (casier == "" && Stocks.Any(s => s.CodeStock == stock)) ||
        Locations().Contains((stock, casier));

    /// <summary>Sets the closing group of a location; one without a casier row gets a hidden one.</summary>
    public void SetClosed(string stock, string casier, int? groupId)
    {
        var c = CasierAt(stock, casier);
        if (c == null)
        {
            c = new Casier { CodeStock = stock, CodeCasier = casier, Hidden = true, IdStock = StockId(stock), DateCreation = Now() };
            Casiers.Add(c);
        }
        c.InvGroupIdClo = groupId;
        c.DateMaj = Now();
    }

    public Guid StockId(string stock) => Stocks.FirstOrDefault(s => s.CodeStock == stock)?.Id ?? Guid.Empty;
}

public class User
{
    public string UserId { get; set; } = "";
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    public bool IsAdmin { get; set; }
    public string UserLang { get; set; } = "en";
    public bool CanCreateLabel { get; set; }
}

public class DossierInfo
{
    public string NomAbrege { get; set; } = "";
    public string Denomination { get; set; } = "";
    public int NbrPos { get; set; }
    public short DecimalesDoc { get; set; }
    public short DecimalesQu { get; set; }
    public short DecimalesPU { get; set; }
    public bool UseCodeStock { get; set; }
    public bool UseCodeCasier { get; set; }
    public bool DocCliUseNombreColis { get; set; }
    public bool DocFouUseNombreColis { get; set; }
    public bool UseDpaDocInStock { get; set; }
    public bool UseDpaDocPA { get; set; }
    public int InventWarningQuGapMin { get; set; }
    public bool CheckIfTierWithMultipleOpenedPrp { get; set; }
}

public class Stock
{
    public Guid Id { get; set; }
    public string CodeStock { get; set; } = "";
}

public class Casier
{
    public Guid Id { get; set; }
    public Guid IdStock { get; set; }
    public string CodeStock { get; set; } = "";
    public string CodeCasier { get; set; } = "";
    public string Libelle { get; set; } = "";
    public string CodeBar { get; set; } = "";
    public string Glyphs { get; set; } = "";
    public int? InvGroupIdClo { get; set; }
    public bool Disabled { get; set; }
    public DateTime DateCreation { get; set; }
    public DateTime DateMaj { get; set; }
    /// <summary>Only holds the closing of a location that has no casier row (not listed, no barcode).</summary>
    public bool Hidden { get; set; }
}

public class ElementVentil
{
    public Guid Id { get; set; }
    public string Code { get; set; } = "";
    public string Libelle { get; set; } = "";
}

public class NatureVentil
{
    public Guid Id { get; set; }
    public string Libelle { get; set; } = "";
    public List<ElementVentil> Elements { get; set; } = [];
}

public class GroupeVentil
{
    public Guid Id { get; set; }
    public string Libelle { get; set; } = "";
    public Guid? IdNature1 { get; set; }
    public Guid? IdNature2 { get; set; }
    public Guid? IdNature3 { get; set; }
}

public class ArtCle
{
    public Guid Id { get; set; }
    public string Cle { get; set; } = "";
}

public class Article
{
    public Guid Id { get; set; }
    public int IdePos { get; set; } = 1;
    public string RefArticle { get; set; } = "";
    public string RefArtFou { get; set; } = "";
    public string RefArtFab { get; set; } = "";
    public string Libelle { get; set; } = "";
    public string Unite { get; set; } = "";
    public Guid? IdGroupeVentil { get; set; }
    public bool NumSerieRequis { get; set; }
    public bool NumLotRequis { get; set; }
    public bool GererDLC { get; set; }
    public int ValiditeMinDLC { get; set; }
    public int PublierSurCow { get; set; }
    public bool HasImage { get; set; }
    public int Statut { get; set; }
    public decimal? PrixVente1 { get; set; }
    public decimal? QuMin { get; set; }
    public decimal? QuMax { get; set; }
    public bool Disabled { get; set; }
    public bool StockAware { get; set; } = true;
    public string CodeStockDef { get; set; } = "";
    public string CodeCasierDef { get; set; } = "";
    /// <summary>Article barcodes.</summary>
    public List<ArtCle> Cles { get; set; } = [];
    /// <summary>Allowed ventilation combinations [code1, code2, code3]; none means every element is allowed.</summary>
    public List<string[]> Ventils { get; set; } = [];
}

/// <summary>One article lot (ventilation, serial, lot) at one location.</summary>
public class LotAt
{
    public Guid IdArticle { get; set; }
    public string CodeVentil1 { get; set; } = "";
    public string CodeVentil2 { get; set; } = "";
    public string CodeVentil3 { get; set; } = "";
    public string NumSerie { get; set; } = "";
    public string NumLot { get; set; } = "";
    public string CodeStock { get; set; } = "";
    public string CodeCasier { get; set; } = "";

    public string Key => string.Join('\u001f', IdArticle, CodeVentil1, CodeVentil2, CodeVentil3, NumSerie, NumLot, CodeStock, CodeCasier);
    public bool At(string stock, string casier) => CodeStock == stock && CodeCasier == casier;

    /// <summary>Codes upper-cased, serial and lot kept as given (null becomes "").</summary>
    public void Normalize()
    {
        CodeVentil1 = ServerData.NormalizeCode(CodeVentil1); CodeVentil2 = ServerData.NormalizeCode(CodeVentil2); CodeVentil3 = ServerData.NormalizeCode(CodeVentil3);
        CodeStock = ServerData.NormalizeCode(CodeStock); CodeCasier = ServerData.NormalizeCode(CodeCasier);
        NumSerie ??= ""; NumLot ??= "";
    }
}

public class StockLine : LotAt
{
    public decimal QuStock { get; set; }
    /// <summary>On preparation.</summary>
    public decimal QuPrep { get; set; }
    /// <summary>On loan.</summary>
    public decimal QuPret { get; set; }
    /// <summary>Expected on the shelf.</summary>
    public decimal QuCas => QuStock - QuPrep - QuPret;
}

/// <summary>A barcode naming a lot (the location fields stay empty).</summary>
public class LotBarcode : LotAt
{
    public string CodeBar { get; set; } = "";
}

public class InvCount : LotAt
{
    public int GroupId { get; set; }
    public decimal Qu { get; set; }
    public DateTime DateInv { get; set; }
}

public enum InvGroupStatus { Normal, Old, Expired }

public class InvGroup
{
    public int Id { get; set; }
    public DateTime StartDate { get; set; }
    public DateTime EndDate { get; set; }
    /// <summary>Seed only: a group without dates starts this many days before today.</summary>
    public int DaysAgo { get; set; }
}

public class PrintJob
{
    public string ResourceId { get; set; } = "";
    public string ResourceType { get; set; } = "";
    public DateTime Date { get; set; }
}
