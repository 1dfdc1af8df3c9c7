using BelvaLio.Models;
using BelvaLio.Views;
using Stubs.Server;

namespace BelvaLio.Tests;

/// <summary>Locations: choose, browse, see content, close, reopen, label, new group, next.</summary>
public class LocationJobTests
{
    /// <summary>
    /// Seeded article ids, compared with the ids on counts.
    /// </summary>
    private static readonly Guid Glue = Guid.Parse("50000000-0000-0000-0000-000000000005");
    private static readonly Guid Tshirt = Guid.Parse("50000000-0000-0000-0000-000000000002");

    /// <summary>Home, Start, then the locker chosen by its barcode typed in the entry (none if null).</summary>
    private static AppSession Open(string? barcode, Action<ServerData>? seed = null)
    {
        // The seed edits the server data before the server starts, so the app's first requests
        // already see it.
        var app = AppSession.Start(seed: seed);
        app.Phone.Tap("Start");
        // Entry 1 is the locker barcode entry; with null no locker is chosen.
        if (barcode != null) app.Phone.Type(1, barcode);
        return app;
    }

    /// <summary>The text shown right after the label <paramref name="label"/>.</summary>
    private static string Value(AppSession app, string label)
    {
        // The caption must match exactly, and the value is the item right after it.
        var items = app.Phone.Items;
        return items[items.ToList().FindIndex(i => i.Text == label) + 1].Text;
    }

    /// <summary>
    /// Row texts, with the list's columns joined by " | ".
    /// </summary>
    private static List<string> Rows(AppSession app) => app.Phone.Items.Where(i => i.Kind == "row").Select(i => i.Text).ToList();

    /// <summary>
    /// The id of the group that closed the locker, or null when it is open or not found.
    /// </summary>
    private static int? ClosedIn(AppSession app, string stock, string casier)
    {
        lock (app.Data) return app.Data.CasierAt(stock, casier)?.InvGroupIdClo;
    }

    private static List<InvCount> Counts(AppSession app, string stock, string casier)
    {
        // ToList copies the matching counts before the lock is released.
        lock (app.Data) return app.Data.Counts.Where(c => c.At(stock, casier)).ToList();
    }

    [Fact]
    public void Choose_a_locker_by_typed_or_scanned_barcode_shows_its_progress_refreshes_and_rejects_an_unknown_one()
    {
        using var app = Open("LOC-A01");
        Assert.Equal("STO • A01", app.Title);
        Assert.Contains("Group 1 from", app.Screen);
        // A01 holds 5 lots, none counted yet, so all 5 are left.
        Assert.Equal(("5", "0", "5"), (Value(app, "Article lots in this bin"), Value(app, "Article lots counted"), Value(app, "Article lots left to count")));

        // A scan on the page switches lockers like a typed barcode.
        app.Phone.Scan("LOC-R01");
        Assert.Equal("RES • R01", app.Title);
        Assert.Equal("2", Value(app, "Article lots left to count"));

        // A count added on the server as if by another device; Refresh must reload it: 1 of R01's
        // 2 lots counted, hence 50 %.
        lock (app.Data) app.Data.Counts.Add(new InvCount { GroupId = 1, IdArticle = Glue, NumLot = "L2302", CodeStock = "RES", CodeCasier = "R01", Qu = 18 });
        app.Phone.Refresh();
        Assert.Equal(("1", "1"), (Value(app, "Article lots counted"), Value(app, "Article lots left to count")));
        Assert.Contains(app.Phone.Items, i => i.Text == "50 %");

        // An unknown barcode leaves the current locker shown.
        app.Phone.Type(1, "0000000000000");
        Assert.Contains("Unknown barcode 0000000000000", app.Screen);
        Assert.Equal("RES • R01", app.Title);
    }

    [Fact]
    public void Browse_filters_by_code_prefixes_empty_and_closed_switches_pages_and_picks_a_locker()
    {
        using var app = Open(null, d =>
        {
            // R01 closed in group 1 and 120 empty lockers Z000 to Z119 added, to test the filters
            // and paging.
            d.CasierAt("RES", "R01")!.InvGroupIdClo = 1;
            for (var i = 0; i < 120; i++) d.Casiers.Add(new Casier { CodeStock = "STO", CodeCasier = $"Z{i:000}" });
        });
        // The browse page hides closed and empty lockers by default, leaving A01 and A02.
        app.Phone.Tap("...");
        Assert.Equal(["STO • A01 | 0 / 5 | 0 %", "STO • A02 | 0 / 4 | 0 %"], Rows(app));

        // Each switch follows its caption, hence + 1.
        app.Phone.Toggle(app.Item("Closed") + 1);
        Assert.Contains(Rows(app), r => r.StartsWith("RES • R01 | Closed"));
        app.Phone.Toggle(app.Item("Empty") + 1); // 124 lockers, a page of 100
        Assert.Equal(100, Rows(app).Count);
        // Raising the list's remaining-items threshold, as a scroll to the end does, loads the
        // rest: 100 + 24 = 124.
        var list = (ItemsView)app.Phone.Items.First(i => i.Kind == "row").List!;
        app.Phone.Run(() => list.SendRemainingItemsThresholdReached());
        Assert.Equal(124, Rows(app).Count);

        // Words match code prefixes regardless of case and order: "a0" keeps A01 and A02, "sTo"
        // keeps STO lockers.
        app.Phone.Type(1, "a0 sTo");
        Assert.Equal(["STO • A01 | 0 / 5 | 0 %", "STO • A02 | 0 / 4 | 0 %"], Rows(app));
        // Picking a row opens that locker's page with its stats.
        app.Phone.Select(app.Item("STO • A02", "row"));
        Assert.IsType<CasierPage>(app.Phone.CurrentPage);
        Assert.Equal("STO • A02", app.Title);
        Assert.Equal("4", Value(app, "Article lots in this bin"));
    }

    [Fact]
    public void Content_marks_counted_lots_filters_and_a_chosen_lot_opens_the_counting_page()
    {
        // One glue lot of A01 is counted before the app starts.
        using var app = Open("LOC-A01", d => d.Counts.Add(new InvCount { GroupId = 1, IdArticle = Glue, NumLot = "L2301", CodeStock = "STO", CodeCasier = "A01", Qu = 6 }));
        app.Phone.Tap("Tap the indicator");
        // Each row carries the list's item object, so its fields can be checked.
        var rows = app.Phone.Items.Where(i => i.Kind == "row").Select(i => (ArtLotStockListItem)i.Row!).ToList();
        Assert.Equal(5, rows.Count);
        // Among the 5 lots only the counted glue lot is marked IsOnInv.
        Assert.Equal(["GLUE"], rows.Where(r => r.IsOnInv).Select(r => r.RefArticle));

        app.Phone.Menu("Find an article");
        // The search matches article text regardless of case.
        app.Phone.Type(1, "tshirt");
        Assert.Equal(["T-shirt • BLU • M | TSHIRT | 4.00", "T-shirt • RED • S | TSHIRT | 5.00"], Rows(app));
        // A chosen lot opens the counting page for that lot in this locker.
        app.Phone.Select(app.Item("T-shirt • RED", "row"));
        Assert.IsType<ArticlePage>(app.Phone.CurrentPage);
        Assert.Equal("STO • A01", app.Title);
        Assert.Contains("T-shirt • RED • S", app.Screen);
    }

    [Fact]
    public void Close_an_empty_locker_closes_it_at_once()
    {
        // B01 has no lots, so closing it needs only the confirmation.
        using var app = Open("LOC-B01");
        // Yes answers the close confirmation; the result message stays open for Answer.
        app.Phone.Answers.Enqueue("Yes");
        app.Phone.Tap("Close");
        Assert.Equal("The bin is closed.", app.Phone.Dialog?.Message);
        app.Phone.Answer("OK");
        Assert.Equal(1, ClosedIn(app, "STO", "B01"));
        Assert.Contains("Bin closed", app.Screen);
        Assert.DoesNotContain("[button] Close", app.Screen);
    }

    [Fact]
    public void Close_a_locker_counts_its_remaining_lots_one_by_one_until_it_is_closed()
    {
        // R01 holds 2 lots, which closing walks through one at a time on a closing page.
        using var app = Open("LOC-R01");
        app.Phone.Answers.Enqueue("Yes");
        app.Phone.Tap("Close");
        Assert.Equal("RES • R01 - Closing", app.Title);
        Assert.Contains("Wood glue 250 ml", app.Screen);
        // The quantity entry is the one with empty text.
        app.Phone.Type(app.Item("", "entry"), "18");
        app.Phone.Tap("Apply");
        Assert.Contains("T-shirt • RED • M", app.Screen);
        // After one of two lots the locker is still open on the server.
        Assert.Null(ClosedIn(app, "RES", "R01"));

        app.Phone.Type(app.Item("", "entry"), "10");
        app.Phone.Tap("Apply");
        // After the last lot the closed message is answered.
        app.Phone.Answer("OK");
        Assert.Equal("RES • R01", app.Title);
        Assert.Contains("Bin closed", app.Screen);
        Assert.Equal(1, ClosedIn(app, "RES", "R01"));
        // Counts sorted by quantity: 10 for the T-shirt, 18 for the glue.
        Assert.Equal([(Tshirt, 10m), (Glue, 18m)], Counts(app, "RES", "R01").Select(c => (c.IdArticle, c.Qu)).OrderBy(c => c.Qu));
    }

    [Fact]
    public void Close_all_needs_two_confirmations_and_closes_the_lots_left_at_zero()
    {
        // A02 holds 4 lots; one is counted 1 during the close, and Close all handles the other 3.
        using var app = Open("LOC-A02");
        app.Phone.Answers.Enqueue("Yes");
        app.Phone.Tap("Close");
        app.Phone.Type(app.Item("", "entry"), "1");
        app.Phone.Tap("Apply");

        // Yes to the first confirmation and No to the second leaves the locker closing and still
        // open.
        foreach (var answer in new[] { "Yes", "No" }) app.Phone.Answers.Enqueue(answer);
        app.Phone.Menu("Close all");
        Assert.Equal("STO • A02 - Closing", app.Title);
        Assert.Null(ClosedIn(app, "STO", "A02"));

        // Both confirmed, then OK on the result: the lots left get 0 and the locker closes.
        foreach (var answer in new[] { "Yes", "Yes", "OK" }) app.Phone.Answers.Enqueue(answer);
        app.Phone.Menu("Close all");
        Assert.Equal("STO • A02", app.Title);
        Assert.Contains("Bin closed", app.Screen);
        Assert.Equal(1, ClosedIn(app, "STO", "A02"));
        // Three zero counts plus the 1 entered by hand.
        Assert.Equal([0m, 0m, 0m, 1m], Counts(app, "STO", "A02").Select(c => c.Qu).Order());
    }

    [Fact]
    public void Close_from_the_content_goes_on_closing_on_the_locker_page()
    {
        using var app = Open("LOC-A01");
        app.Phone.Menu("See content");
        app.Phone.Scan("LOC-R01"); // not a locker choice here
        // Close from the content menu goes on to the locker's closing page.
        app.Phone.Answers.Enqueue("Yes");
        app.Phone.Menu("Close");
        Assert.Equal("STO • A01 - Closing", app.Title);
        Assert.Contains("Wood glue 250 ml", app.Screen);
        // Back leaves the closing page for the locker page, then Home.
        app.Phone.Back();
        Assert.Equal("STO • A01", app.Title);
        app.Phone.Back();
        Assert.Equal("Inventory", app.Title);
    }

    [Fact]
    public void An_abandoned_close_shows_being_closed_Next_resumes_it_and_another_locker_is_not_closing()
    {
        using var app = Open("LOC-A02");
        app.Phone.Answers.Enqueue("Yes");
        // The close is started, then left with Back before any lot is counted.
        app.Phone.Tap("Close");
        app.Phone.Back();
        Assert.Contains("Bin being closed", app.Screen);
        Assert.DoesNotContain("[button] Close", app.Screen);
        // While a close is pending a new group can't be started.
        Assert.Contains("New inventory group (disabled)", app.Screen);

        // Next resumes the pending close.
        app.Phone.Tap("Next");
        Assert.Equal("STO • A02 - Closing", app.Title);
        app.Phone.Back();

        // Another locker shows open and not closing, and A02 stays unclosed on the server.
        app.Phone.Type(1, "LOC-A01");
        Assert.DoesNotContain("Bin being closed", app.Screen);
        Assert.Contains("[button] Close", app.Screen);
        Assert.Null(ClosedIn(app, "STO", "A02"));
    }

    [Fact]
    public void The_content_of_a_closed_locker_shows_it_closed_without_the_Close_button()
    {
        using var app = Open("LOC-A01", d => d.CasierAt("STO", "A01")!.InvGroupIdClo = 1);
        app.Phone.Menu("See content");
        Assert.Contains("Bin closed", app.Screen);
        Assert.DoesNotContain("[button] Close", app.Screen);
    }

    [Fact]
    public void Reopen_a_closed_locker_clears_the_server_flag_and_reloads_its_stats()
    {
        using var app = Open("LOC-A01", d => d.CasierAt("STO", "A01")!.InvGroupIdClo = 1);
        Assert.Contains("Bin closed", app.Screen);
        // A closed locker disables Next.
        Assert.Contains("[button] Next (disabled)", app.Screen);

        app.Phone.Menu("Reopen");
        // Reopen clears InvGroupIdClo on the server.
        Assert.Null(ClosedIn(app, "STO", "A01"));
        Assert.DoesNotContain("Bin closed", app.Screen);
        Assert.Contains("[button] Close", app.Screen);
        Assert.DoesNotContain("[button] Next (disabled)", app.Screen);
    }

    [Fact]
    public void Label_prints_the_locker_and_a_new_group_replaces_an_old_one()
    {
        // The current group started 45 days ago and ended 15 days ago, so the page shows its age.
        using var app = Open("LOC-A01", d => (d.Groups[0].StartDate, d.Groups[0].EndDate) = (ServerData.Now().Date.AddDays(-45), ServerData.Now().Date.AddDays(-15)));
        Assert.Contains("started 45 days ago", app.Screen);

        app.Phone.Menu("Print label");
        lock (app.Data)
            Assert.Equal(("20000000-0000-0000-0000-000000000001", "CasierLabel"), (app.Data.PrintJobs.Single().ResourceId.ToLowerInvariant(), app.Data.PrintJobs.Single().ResourceType));

        app.Phone.Answers.Enqueue("Yes");
        // Yes confirms; the new group gets id 2 and becomes the server's current group.
        app.Phone.Menu("New inventory group");
        Assert.Equal("Inventory group 2 created.", app.Phone.Dialog?.Message);
        app.Phone.Answer("OK");
        lock (app.Data) Assert.Equal(2, app.Data.CurrentGroup.Id);
        Assert.Contains("Group 2 from", app.Screen);
        Assert.DoesNotContain("days ago", app.Screen);
    }

    [Fact]
    public void Without_stock_codes_the_page_shows_the_unclassified_location_and_ignores_scans()
    {
        // Without stock codes the page has no barcode entry and shows the unclassified location.
        using var app = Open(null, d => d.Dossier.UseCodeStock = false);
        Assert.DoesNotContain(app.Phone.Items, i => i.Kind == "entry");
        // A scan changes nothing.
        app.Phone.Scan("LOC-A01");
        Assert.Equal("Unclassified", app.Title);
        Assert.Contains("[button] Next", app.Screen);
    }
}
