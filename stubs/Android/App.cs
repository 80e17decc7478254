// Stand-in for Android (Mono.Android): Android.App and Android.Content, with just the members that the app calls.
// Activities run in Android's order on the phone's stack; an intent for no activity of the app leaves it and is printed.
using Android.Database;
using Android.Locations;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    public class PendingIntent : Java.Lang.Object
    {
    }

    public class Activity : Context
    {
        Activity caller;
        int requestCode = -1;
        Result result = Result.Canceled;
        Intent resultData;
        internal View Content;

        public Intent Intent { get; set; }

        public PackageManager PackageManager { get; } = new PackageManager();

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public void SetContentView(int layoutResID) => Content = Res.Inflate(this, layoutResID);

        public T FindViewById<T>(int id) where T : View => Content?.FindViewById<T>(id);

        public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            if (intent.Component == null)
            {
                base.StartActivity(intent);
                return;
            }
            // The started activity is created and runs OnCreate and OnResume before this call
            // returns in this stub, unlike Android, which starts it later, after the call has
            // returned.
            var started = (Activity)Activator.CreateInstance(intent.Component);
            started.Intent = intent;
            started.caller = this;
            started.requestCode = requestCode;
            OnPause();
            started.Launch();
        }

        internal void Launch()
        {
            Device.Activities.Add(this);
            // The bundle is always null in this stub, unlike Android, which passes the saved state
            // when an activity is recreated.
            OnCreate(null);
            OnResume();
        }

        public void SetResult(Result resultCode, Intent data)
        {
            result = resultCode;
            resultData = data;
        }

        public void Finish()
        {
            if (!Device.Activities.Remove(this))
                return;
            OnPause();
            if (caller == null)
                return;
            if (requestCode >= 0)
                caller.OnActivityResult(requestCode, result, resultData);
            caller.OnResume();
        }

        // The phone's contacts provider: a row for each contact's number, with the columns asked.
        public ICursor ManagedQuery(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) =>
            new Cursor(projection, Device.Contacts.Select((contact, i) => projection.Select(column => column switch
            {
                "_id" => (object)(i + 1),
                "display_name" => contact.Name,
                "data4" => contact.Number,
                "has_phone_number" => 1,
                _ => null,
            }).ToArray()).ToList());
    }

    public class AlertDialog : Java.Lang.Object
    {
        string title, message;
        View view;
        readonly List<(string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new();

        public void SetTitle(string title) => this.title = title;

        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Insert(0, (text, handler));

        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => buttons.Add((text, handler));

        public void Show()
        {
            Device.Dialog = this;
            Device.Print(Describe());
        }

        internal string Describe() =>
            $"dialog: {title}" + (message == null ? "" : "\n  " + message) + (view is TextView text ? $"\n  view: {text.Text}" : "")
            + "\n  buttons: " + string.Join(" ", buttons.Select(b => $"[{b.Text}]"));

        internal EditText Field => view as EditText;

        // A button press dismisses the dialog and runs its handler.
        internal bool Press(string text)
        {
            var button = buttons.FirstOrDefault(b => b.Text == text);
            if (button.Text == null)
                return false;
            Device.Dialog = null;
            button.Handler?.Invoke(this, new DialogClickEventArgs());
            return true;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog = new AlertDialog();

            public Builder(Context context)
            {
            }

            public Builder SetTitle(string title)
            {
                dialog.title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                dialog.message = message;
                return this;
            }

            public Builder SetView(View view)
            {
                dialog.view = view;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton(text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.SetButton2(text, handler);
                return this;
            }

            public AlertDialog Create() => dialog;
        }
    }
}

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string LocationService = "location";
        public const string LayoutInflaterService = "layout_inflater";

        public string GetString(int resId) => Res.String(resId);

        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            LocationService => LocationManager.Instance,
            LayoutInflaterService => new LayoutInflater(this),
            _ => null,
        };

        // An intent that leaves the app: the phone prints it.
        public virtual void StartActivity(Intent intent) =>
            Device.Print($"intent: {intent.Action}" + (intent.Data == null ? "" : $" data={intent.Data}")
                + (intent.Package == null ? "" : $" package={intent.Package}")
                + (intent.Extras.TryGetValue(Intent.ExtraText, out var text) ? $" text={text}" : ""));
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }

    public class DialogClickEventArgs : EventArgs
    {
        internal DialogClickEventArgs()
        {
        }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ExtraText = "android.intent.extra.TEXT";

        internal string Action, Package;
        internal Net.Uri Data;
        internal Type Component;
        internal readonly Dictionary<string, object> Extras = new();

        public Intent(string action) => Action = action;

        public Intent(string action, Net.Uri uri) : this(action) => Data = uri;

        public Intent(Context packageContext, Type type) => Component = type;

        /// <summary>
        /// The MIME type is ignored in this stub, unlike Android, which stores it on the intent.
        /// </summary>
        public Intent SetType(string type) => this;

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        /// <summary>
        /// Flags are ignored in this stub, unlike Android, which adds them to the intent.
        /// </summary>
        public Intent AddFlags(ActivityFlags flags) => this;

        public Intent PutExtra(string name, string value)
        {
            Extras[name] = value;
            return this;
        }

        // Extras are copied, as when they cross into a Bundle.
        public Intent PutStringArrayListExtra(string name, IList<string> value)
        {
            Extras[name] = value.ToList();
            return this;
        }

        public IList<string> GetStringArrayListExtra(string name) => Extras.GetValueOrDefault(name) is List<string> list ? list.ToList() : null;
    }

    public class ContentValues : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Map = new();

        public void Put(string key, string value) => Map[key] = value;
    }

    public class PackageManager : Java.Lang.Object
    {
        public Intent GetLaunchIntentForPackage(string packageName) =>
            Device.Packages.Contains(packageName) ? new Intent("android.intent.action.MAIN").SetPackage(packageName) : null;
    }
}
