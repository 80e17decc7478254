// Stand-in for Android: the phone's own state (its storage, address book, installed apps, activities and open
// dialog) and the app's resources, found through the app's Resource class and the files of Resources/.
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android
{
    internal static class Device
    {
        internal static string DataDir = "phone-data";
        internal static Assembly App;
        internal static readonly List<(string Number, string Name)> Contacts = new();
        internal static readonly HashSet<string> Packages = new();
        internal static readonly List<Activity> Activities = new();
        internal static AlertDialog Dialog;

        internal static Activity Top => Activities.LastOrDefault();

        internal static void Print(string line) => Console.WriteLine(line);
    }

    internal static class Res
    {
        static readonly XNamespace A = "http://schemas.android.com/apk/res/android";

        static Type resource;
        static XElement strings;

        static Type Class(string kind) =>
            (resource ??= Device.App.GetTypes().First(t => t.Name == "Resource" && t.DeclaringType == null)).GetNestedType(kind);

        static string Folder(string name) => Path.Combine(Path.GetDirectoryName(Device.App.Location), "Resources", name);

        internal static string Name(string kind, int id) =>
            Class(kind).GetFields().FirstOrDefault(f => id.Equals(f.GetRawConstantValue()))?.Name
            ?? throw new InvalidOperationException($"no {kind} resource 0x{id:x}");

        internal static int Id(string name) => (int?)Class("Id").GetField(name)?.GetRawConstantValue() ?? 0;

        internal static string String(int id) => Named(Name("String", id));

        static string Named(string name) =>
            (strings ??= XDocument.Load(Path.Combine(Folder("values"), "Strings.xml")).Root).Elements("string")
                .First(e => (string)e.Attribute("name") == name).Value.Trim().Trim('"').Replace("\\'", "'").Replace("\\n", "\n");

        internal static string Drawable(int id) => Path.GetFileName(Directory.GetFiles(Folder("drawable"), Name("Drawable", id) + ".*").Single());

        internal static View Inflate(Context context, int layoutId) =>
            Build(context, XDocument.Load(Path.Combine(Folder("layout"), Name("Layout", layoutId) + ".axml")).Root);

        static View Build(Context context, XElement e)
        {
            // Tags not listed here become a plain ViewGroup, and only id, enabled and text are
            // read, unlike Android's inflater, which creates the named class and applies every
            // attribute.
            View view = e.Name.LocalName switch
            {
                "TabHost" => new TabHost(context),
                "ListView" => new ListView(context),
                "EditText" => new EditText(context),
                "Button" => new Button(context),
                "TextView" => new TextView(context),
                "ImageView" => new ImageView(context),
                _ => new ViewGroup(context),
            };
            view.IdName = ((string)e.Attribute(A + "id"))?.Split('/')[1];
            view.Id = view.IdName == null ? 0 : Id(view.IdName);
            view.Enabled = (string)e.Attribute(A + "enabled") != "false";
            if (view is TextView text && e.Attribute(A + "text") is XAttribute value)
                text.Text = value.Value.StartsWith("@string/") ? Named(value.Value[8..]) : value.Value;
            view.Children.AddRange(e.Elements().Select(child => Build(context, child)));
            return view;
        }
    }
}
