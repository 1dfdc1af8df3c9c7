using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Plugin.Maui.Audio;
using CommonResources = SOLRELIO.GalreVik.Mobile.Common.Properties.Resources;

namespace BelvaLio.Tests;

/// <summary>Counting an article on the counting page of locker STO • A01 (Home → Start → LOC-A01 → Next).</summary>
public class ArticleJobTests
{
    /// <summary>
    /// Article ids as seeded on the server; tests compare them with the ids stored on counts and
    /// look articles up by them.
    /// </summary>
    private static readonly Guid Screw = Guid.Parse("50000000-0000-0000-0000-000000000001");
    private static readonly Guid Tshirt = Guid.Parse("50000000-0000-0000-0000-000000000002");

    /// <summary>
    /// The title check fails the test at once if the locker was not chosen, before any article step
    /// runs.
    /// </summary>
    private static AppSession Counting()
    {
        var app = AppSession.Start();
        app.Phone.Tap("Start");
        // Entry 1 on the locker page is the barcode entry; typing the barcode selects locker A01,
        // and Next opens its counting page.
        app.Phone.Type(1, "LOC-A01");
        app.Phone.Tap("Next");
        Assert.Equal("STO • A01", app.Title);
        return app;
    }

    /// <summary>The text shown right after the label starting with <paramref name="label"/> (a figure after its caption).</summary>
    private static string After(AppSession app, string label)
    {
        // The list is taken once so that the index found and the item read come from the same
        // screen; StartsWith lets a caption be matched by its beginning only.
        var items = app.Phone.Items.ToList();
        return items[items.FindIndex(i => i.Text.StartsWith(label)) + 1].Text;
    }

    /// <summary>Chooses the picker item <paramref name="text"/> (the phone lists a picker's items as rows); the dialog
    /// may still be loading the next picker's items.</summary>
    private static void Pick(AppSession app, string text)
    {
        // Polls every 100 ms until a row with exactly this text appears; the assertion stops the
        // test with the missing text once 50 tries, about 5 s, have passed.
        for (var tries = 0; !app.Phone.Items.Any(i => i.Kind == "row" && i.Text == text); tries++)
        {
            Assert.True(tries < 50, $"no '{text}' to pick");
            Thread.Sleep(100);
        }
        // Items are addressed by their screen number, not by their position in the list.
        app.Phone.Select(app.Phone.Items.First(i => i.Kind == "row" && i.Text == text).Number);
    }

    [Fact]
    public void Finding_an_article_by_scan_or_text_loads_the_lot_to_count()
    {
        using var app = Counting();
        // A lot barcode scanned on the page loads that lot directly: its variant codes in the
        // heading and its expected quantity.
        app.Phone.Scan("LOT-TSHIRT-RED-S");
        Assert.Contains("T-shirt • RED • S", app.Screen);
        Assert.Equal("5.00", After(app, "Expected in the bin"));

        // One match with variants: one picker per variant level.
        app.Phone.Type(2, "TSHIRT");
        // Blue answers the first level's picker and Medium the second's; the result shows the
        // codes BLU and M rather than the names picked.
        app.Phone.Select(app.Item("Blue", "row"));
        app.Phone.Select(app.Item("Medium", "row"));
        Assert.Contains("T-shirt • BLU • M", app.Screen);
        Assert.Equal("4.00", After(app, "Expected in the bin"));

        // Several matches: the browse page, then the use-by/lot dialog of the chosen one.
        app.Phone.Type(2, "T");
        // A single letter matches several articles, so the browse page opens instead of the
        // pickers.
        Assert.Equal("Find an article", app.Title);
        app.Phone.Select(app.Item("YOGURT", "row"));
        app.Phone.Select(app.Item("B12", "row"));
        app.Phone.Tap("OK");
        Assert.Equal("STO • A01", app.Title);
        // The use-by date and the lot chosen in the dialog both appear on the counting page.
        Assert.Contains("Use-by date : 27/06/30 • Lot : B12", app.Screen);
        Assert.Equal("24.00", After(app, "Expected in the bin"));

        // None: a beep and a message; the article shown stays.
        var beeps = AudioManager.Current.PlayCount;
        // The play count is read before the search so that exactly one extra play can be asserted
        // after it.
        app.Phone.Type(2, "NO SUCH THING");
        Assert.Contains("Unknown article: NO SUCH THING", app.Screen);
        Assert.Contains("Yogurt", app.Screen);
        Assert.Equal(beeps + 1, AudioManager.Current.PlayCount);
    }

    [Fact]
    public void Applying_a_count_posts_it_for_the_bin_and_can_make_the_bin_the_default()
    {
        using var app = Counting();
        app.Phone.Scan("LOT-TSHIRT-RED-S");
        // Item gives the caption's number and the entry follows it, hence + 1; typing 3 then
        // tapping + makes the 4 checked below.
        app.Phone.Type(app.Item("Quantity") + 1, "3");
        app.Phone.Tap("+");
        // The switch is found by its "off" text; turning it on makes the bin the article's
        // default, as checked on the server below.
        app.Phone.Toggle(app.Item("off", "switch"));
        app.Phone.Tap("Apply");

        Assert.Equal("4.00", After(app, "Counted on"));
        Assert.Equal("STO • A01", After(app, "Default bin"));
        // One of the locker's 5 lots is now counted: 1 / 5 gives 20 %.
        Assert.Contains(app.Phone.Items, i => i.Text == "20 %");
        lock (app.Data)
        {
            var count = Assert.Single(app.Data.Counts);
            // Comparing tuples checks all six fields at once, so a failure shows every value.
            Assert.Equal((Tshirt, "RED", "S", "STO", "A01", 4m), (count.IdArticle, count.CodeVentil1, count.CodeVentil2, count.CodeStock, count.CodeCasier, count.Qu));
            Assert.Equal(("STO", "A01"), (app.Data.Article(Tshirt).CodeStockDef, app.Data.Article(Tshirt).CodeCasierDef));
        }

        // A second count of the lot replaces the first.
        app.Phone.Type(app.Item("Quantity") + 1, "2");
        // Applying again on the same lot.
        app.Phone.Tap("Apply");
        Assert.Equal("2.00", After(app, "Counted on"));
        // Assert.Single also proves the second count replaced the first instead of adding a
        // record.
        lock (app.Data) Assert.Equal(2m, Assert.Single(app.Data.Counts).Qu);
    }

    [Fact]
    public void Details_show_the_stock_figures_of_the_lot()
    {
        using var app = Counting();
        app.Phone.Type(2, "SCREW");
        // The details page lists captions with their values, which After reads one by one.
        app.Phone.Tap("Tap to see the details");
        Assert.Equal("SCREW-M4", After(app, "Reference"));
        Assert.Equal("12.00", After(app, "Stock"));
        Assert.Equal("12.00", After(app, "In the bin"));
        // Back returns to the counting page with the same article still loaded.
        app.Phone.Back();
        Assert.Contains("Screw M4x20", app.Screen);
    }

    [Fact]
    public void Changing_variant_or_lot_reloads_the_figures()
    {
        using var app = Counting();
        app.Phone.Scan("LOT-TSHIRT-RED-S");
        app.Phone.Menu("Change variant");
        Pick(app, "Blue (BLU)");
        // The size chosen for the red one is cleared with the colour.
        Assert.Contains("[button] OK (disabled)", app.Screen);
        // The size picker is filled again for the new colour before OK is enabled.
        Pick(app, "Medium (M)");
        app.Phone.Tap("OK");
        Assert.Contains("T-shirt • BLU • M", app.Screen);
        Assert.Equal("4.00", After(app, "Expected in the bin"));

        // Wood glue is lot-managed: the serial/lot menu edits the lot number in an entry found by
        // its current text, L2301.
        app.Phone.Scan("LOT-GLUE-2301");
        Assert.Equal("6.00", After(app, "Expected in the bin"));
        app.Phone.Menu("Change serial/lot");
        app.Phone.Type(app.Item("L2301", "entry"), "L2400");
        app.Phone.Tap("OK");
        Assert.Contains("Lot : L2400", app.Screen);
        // A lot with nothing in the bin shows 0.00 expected rather than an error.
        Assert.Equal("0.00", After(app, "Expected in the bin"));
    }

    [Fact]
    public void An_unknown_barcode_is_associated_with_an_article_found_there()
    {
        using var app = Counting();
        app.Phone.Scan("0000000000000"); // the lot look-up's not-found is retried: ~14 s
        // The order of the three buttons is part of the assert.
        Assert.Equal([CommonResources.AssociateCbToArt, CommonResources.CreateArticle, CommonResources.Cancel], app.Phone.Dialog.Buttons);
        // The page that opens searches for the article to associate; entry 1 is its search.
        app.Phone.Answer(CommonResources.AssociateCbToArt);
        app.Phone.Type(1, "SCREW");
        Assert.Contains("SCREW-M4 • F-M4-20", app.Screen);
        // The same resource text labels the confirm button on that page.
        app.Phone.Tap(CommonResources.AssociateCbToArt);

        Assert.Equal("STO • A01", app.Title);
        Assert.Contains("Screw M4x20", app.Screen);
        // The scanned code is now one of the Screw article's keys on the server.
        lock (app.Data) Assert.Contains(app.Data.Article(Screw).Cles, k => k.Cle == "0000000000000");
    }

    [Fact]
    public void Creating_an_article_checks_its_fields_then_loads_it()
    {
        using var app = Counting();
        app.Phone.Menu("Create an article");
        app.Phone.Tap("Create an article");
        // An empty form is refused with a message asking for at least one of the key fields.
        Assert.Contains("Fill in at least one of", app.Screen);
        // 101 characters, one past the 100 limit named in the message below.
        app.Phone.Type(app.Item("(Description)"), new string('x', 101));
        app.Phone.Tap("Create an article");
        Assert.Contains("Description must not exceed 100 characters.", app.Screen);

        // The description entry is now found by its text of x's and replaced.
        app.Phone.Type(app.Item("xxx", "entry"), "Claw hammer");
        // A group that the server no longer has: its look-up fails (after the client's retries) and says so.
        lock (app.Data) app.Data.GroupesVentil.RemoveAll(g => g.Libelle == "Colour / size / fabric");
        // Pick waits for this group's row, then the failing look-up shows its server message.
        Pick(app, "Colour / size / fabric");
        Assert.Contains("Unknown ventilation group", app.Screen);
        Pick(app, "Colour / size");
        app.Phone.Tap("Create an article");
        Assert.Contains("Colour is required.", app.Screen);
        app.Phone.Tap("X");

        // With a barcode filled in, creation passes and the counting page loads the new article.
        app.Phone.Type(app.Item("(Barcode)"), "2000000000015");
        app.Phone.Tap("Create an article");
        Assert.Equal("STO • A01", app.Title);
        Assert.Contains("Claw hammer", app.Screen);
        lock (app.Data)
        {
            Assert.Equal(9, app.Data.Articles.Count);
            Assert.Contains(app.Data.Articles.Single(a => a.Libelle == "Claw hammer").Cles, k => k.Cle == "2000000000015");
        }
    }

    [Fact]
    public void Label_bin_content_and_back()
    {
        using var app = Counting();
        app.Phone.Type(2, "SCREW");
        // The label menu queues one print job carrying the article id and the article label type.
        app.Phone.Menu(CommonResources.Label);
        lock (app.Data) Assert.Equal((Screw.ToString(), "ArticleLabel"), (Assert.Single(app.Data.PrintJobs).ResourceId, app.Data.PrintJobs[0].ResourceType));

        // The progress indicator opens the locker's content, from which the glue lot is chosen.
        app.Phone.Tap("0 %");
        app.Phone.Select(app.Item("Wood glue", "row"));
        Assert.Equal("STO • A01", app.Title);
        Assert.Contains("Lot : L2301", app.Screen);

        // Back from the counting page returns to the content list, not to the earlier counting
        // page.
        app.Phone.Back();
        Assert.Contains("Article lots in this bin", app.Screen);
    }

    [Fact]
    public void Cancelling_the_variant_choice_keeps_the_lot_shown_and_the_search_usable()
    {
        using var app = Counting();
        app.Phone.Scan("LOT-TSHIRT-RED-S");
        app.Phone.Type(2, "TSHIRT");
        // Cancelling the picker leaves the lot loaded before the search.
        app.Phone.Tap("Cancel");
        Assert.Contains("T-shirt • RED • S", app.Screen);
        // The search entry still works after the cancel.
        app.Phone.Type(2, "SCREW");
        Assert.Contains("Screw M4x20", app.Screen);
    }
}
