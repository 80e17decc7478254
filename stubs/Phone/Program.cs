// The phone: stands in for an Android device. It starts the app's MainLauncher activity and takes a user's taps
// and typing as commands on standard input, one a line (see README), printing what each one caused.
using System.Globalization;
using System.Reflection;
using Android;
using Android.App;
using Android.Locations;
using Android.Views;
using Android.Widget;

// The word after the flag; null when the flag is absent or comes last.
string Option(string name) => args.SkipWhile(a => a != name).Skip(1).FirstOrDefault();
Device.DataDir = Option("--data") ?? Device.DataDir;
var gps = LocationManager.Instance;
// The GPS starts on unless --gps-off is given; "gps on" and "gps off" change it later.
gps.GpsOn = !args.Contains("--gps-off");
Device.App = Assembly.Load("IoSonoQui");
// The app must have a MainLauncher activity, or First throws.
var main = Device.App.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
((Activity)Activator.CreateInstance(main)).Launch();
Screen();

string line;
// The loop stops once every activity is finished or input runs out, so any commands left are never
// echoed.
while (Device.Top != null && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    // Each command is echoed after a "> ", and the tests split the output on "> screen".
    Console.WriteLine("> " + line);
    string Rest(int from) => string.Join(" ", words.Skip(from));
    // Views are gathered once, before the command runs, so a tap acts on what was on screen before
    // it.
    var views = Device.Top.Content?.All() ?? [];
    View Find(string name)
    {
        // A view with id 0 can never be found by name.
        var found = views.FirstOrDefault(v => v.Id != 0 && v.IdName == name);
        if (found == null)
            Console.WriteLine("no view " + name);
        return found;
    }
    switch (words[0])
    {
        case "screen":
            Screen();
            break;
        // An open dialog gets the tap first; Rest(1) keeps a button label that has spaces in it.
        case "tap" when Device.Dialog?.Press(Rest(1)) == true:
            break;
        // "tap NAME ROW" taps the named view in that row of the first list that has it. If none
        // has it, nothing happens and nothing is printed.
        case "tap" when words.Length == 3:
            int row = int.Parse(words[2]);
            views.OfType<AdapterView>().Select(list => list.Rows.ElementAtOrDefault(row)?.All().FirstOrDefault(v => v.IdName == words[1]))
                .FirstOrDefault(v => v != null)?.PerformClick();
            break;
        case "tap":
            Find(words[1])?.PerformClick();
            break;
        // A view called "dialog" can't be typed into, because this case takes the name.
        case "type" when words[1] == "dialog":
            Device.Dialog.Field.Text = Rest(2);
            break;
        case "type":
            if (Find(words[1]) is TextView field)
                field.Text = Rest(2);
            break;
        case "item":
            (Find(words[1]) as AdapterView)?.Touch(int.Parse(words[2]));
            break;
        // Checked before the coordinate case, which would fail to parse "on" or "off".
        case "gps" when words[1] is "on" or "off":
            gps.GpsOn = words[1] == "on";
            break;
        case "gps":
            gps.Fix(double.Parse(words[1], CultureInfo.InvariantCulture), double.Parse(words[2], CultureInfo.InvariantCulture));
            break;
        case "contact":
            Device.Contacts.Add((words[1], Rest(2)));
            break;
        case "install":
            Device.Packages.Add(words[1]);
            break;
        case "back":
            Device.Top.Finish();
            break;
        default:
            Console.WriteLine("unknown command: " + words[0]);
            break;
    }
}

// The top activity's label, its views with an id, each tab, each list's rows and the open dialog.
static void Screen()
{
    Console.WriteLine("screen: " + Device.Top.GetType().GetCustomAttribute<ActivityAttribute>().Label);
    foreach (var view in Device.Top.Content?.All() ?? [])
    {
        foreach (var tab in (view as TabHost)?.Tabs ?? [])
            Console.WriteLine($"  tab {tab.Tag}: {tab.Indicator}");
        if (view.Id != 0)
            Console.WriteLine("  " + Describe(view));
        var rows = (view as AdapterView)?.Rows ?? [];
        for (int i = 0; i < rows.Count; i++)
            Console.WriteLine($"    {i}: " + string.Join(" | ", rows[i].All().Where(v => v.Id != 0 || v is TextView).Select(Describe))
                + (rows[i].Background == null ? "" : $" [{rows[i].Background}]"));
    }
    if (Device.Dialog != null)
        Console.WriteLine(Device.Dialog.Describe());
}

static string Describe(View view)
{
    string name = view.Id != 0 ? view.IdName : null;
    string text = (view is CheckedTextView c ? (c.Checked ? "[x] " : "[ ] ") : "") + (view as TextView)?.Text;
    // Gives "name: text" only when there are both. Otherwise it gives whichever one exists, so an
    // empty field shows just its name, e.g. "txtName".
    return (name != null && text != "" ? name + ": " + text : name ?? text) + (view.Enabled ? "" : " (disabled)");
}
