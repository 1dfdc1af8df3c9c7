// Stands in for the phone (Android + MAUI's Android layer + screen): the console where the user sees the screen and
// touches it. Commands: tap TEXT, type N TEXT, select N, toggle N, menu TEXT, back, refresh, scan CODE, quit.
// An alert or action sheet is answered by the next line (a button's text or number).
using BelvaLio.Device;

var data = args.Length >= 2 && args[0] == "--data" ? args[1] : null;
using var phone = Phone.Start(data);
Console.Write(phone.Screen());
while (Console.ReadLine() is { } line)
{
    line = line.Trim();
    if (line.Length == 0) continue;
    var (command, rest) = line.IndexOf(' ') is var space and > 0 ? (line[..space], line[(space + 1)..].Trim()) : (line, "");
    var number = int.TryParse(rest.Split(' ')[0], out var n) ? n : 0;
    try
    {
        if (line.Equals("quit", StringComparison.OrdinalIgnoreCase)) return;
        if (phone.Dialog != null) { phone.Answer(line); }
        else switch (command.ToLowerInvariant())
        {
            case "tap": phone.Tap(rest); break;
            case "type": phone.Type(number, rest.IndexOf(' ') is var s and > 0 ? rest[(s + 1)..] : ""); break;
            case "select": phone.Select(number); break;
            case "toggle": phone.Toggle(number); break;
            case "menu": phone.Menu(rest); break;
            case "back": phone.Back(); break;
            case "refresh": phone.Refresh(); break;
            case "scan": phone.Scan(rest); break;
            default: Console.WriteLine("? commands: tap TEXT | type N TEXT | select N | toggle N | menu TEXT | back | refresh | scan CODE | quit"); continue;
        }
    }
    catch (Exception e) { Console.WriteLine($"? {e.Message}"); }
    if (!phone.WaitIdle()) Console.WriteLine("(the app is still busy)");
    Console.Write(phone.Screen());
}
