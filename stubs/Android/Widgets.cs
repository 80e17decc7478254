// Stand-in for Android (Mono.Android): Android.Views and Android.Widget, with just the members that the app calls.
// Views come from the app's layouts (Res.Inflate); a list's rows come from its adapter.
using Android.Content;
using Android.Views;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        internal int Id;
        internal string IdName, Background;
        internal readonly List<View> Children = new();

        internal View(Context context)
        {
        }

        public event EventHandler Click;

        public bool Enabled { get; set; } = true;

        public Java.Lang.Object Tag { get; set; }

        public void SetBackgroundResource(int resid) => Background = Res.Drawable(resid);

        public T FindViewById<T>(int id) where T : View => (T)All().FirstOrDefault(v => v.Id == id);

        internal IEnumerable<View> All() => Children.SelectMany(child => child.All()).Prepend(this);

        // A disabled view ignores a click.
        internal void PerformClick()
        {
            if (Enabled)
                Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ViewGroup : View
    {
        internal ViewGroup(Context context) : base(context)
        {
        }
    }

    public class LayoutInflater : Java.Lang.Object
    {
        readonly Context context;

        internal LayoutInflater(Context context) => this.context = context;

        /// <summary>
        /// The root is ignored in this stub, unlike Android, which attaches the view to a non-null
        /// root and returns the root.
        /// </summary>
        public View Inflate(int resource, ViewGroup root) => Res.Inflate(context, resource);
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        string text;

        internal TextView(Context context) : base(context)
        {
        }

        public string Text
        {
            get => text ?? "";
            set => text = value;
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class Button : TextView
    {
        internal Button(Context context) : base(context)
        {
        }
    }

    public class CheckedTextView : TextView
    {
        internal CheckedTextView(Context context) : base(context)
        {
        }

        public bool Checked { get; set; }
    }

    public class ImageView : View
    {
        internal ImageView(Context context) : base(context)
        {
        }
    }

    public class TabHost : ViewGroup
    {
        internal readonly List<TabSpec> Tabs = new();

        internal TabHost(Context context) : base(context)
        {
        }

        // As on Android, the host needs a TabWidget with the id tabs and a FrameLayout with the id tabcontent.
        public void Setup()
        {
            if (All().Count(v => v.IdName is "tabs" or "tabcontent") < 2)
                throw new InvalidOperationException("TabHost needs a TabWidget 'android:id/tabs' and a FrameLayout 'android:id/tabcontent'");
        }

        public TabSpec NewTabSpec(string tag) => new TabSpec { Tag = tag };

        public void AddTab(TabSpec tabSpec) => Tabs.Add(tabSpec);

        public class TabSpec : Java.Lang.Object
        {
            internal string Tag, Indicator;

            /// <summary>
            /// The view id is ignored in this stub, unlike Android, which shows that view when the
            /// tab is selected.
            /// </summary>
            public TabSpec SetContent(int viewId) => this;

            public TabSpec SetIndicator(string label)
            {
                Indicator = label;
                return this;
            }
        }
    }

    public enum ChoiceMode
    {
        Multiple = 2,
    }

    public class AdapterView : ViewGroup
    {
        internal BaseAdapter adapter;
        internal List<View> Rows = new();

        internal AdapterView(Context context) : base(context)
        {
        }

        public interface IOnItemClickListener
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }

        public class ItemClickEventArgs : EventArgs
        {
            internal ItemClickEventArgs(int position) => Position = position;

            public int Position { get; }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IOnItemClickListener OnItemClickListener { get; set; }

        public Java.Lang.Object GetItemAtPosition(int position) => adapter.ItemAt(position);

        internal virtual void Touch(int position)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
            OnItemClickListener?.OnItemClick(this, Rows[position], position, adapter.GetItemId(position));
        }

        // Rows are drawn anew from the adapter, each handed its old view to reuse.
        internal virtual void Refresh()
        {
            var old = Rows;
            Rows = Enumerable.Range(0, adapter.Count).Select(i => adapter.GetView(i, i < old.Count ? old[i] : null, this)).ToList();
        }
    }

    public class ListView : AdapterView
    {
        readonly HashSet<int> checkedItems = new();

        internal ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter != null)
                    adapter.Changed -= Refresh;
                adapter = value;
                adapter.Changed += Refresh;
                Rows = new List<View>();
                Refresh();
            }
        }

        public ChoiceMode ChoiceMode { get; set; }

        public int CheckedItemCount => checkedItems.Count;

        /// <summary>
        /// Checks are kept whatever the choice mode in this stub, unlike Android, where
        /// SetItemChecked does nothing in a list with no choice mode.
        /// </summary>
        public void SetItemChecked(int position, bool value)
        {
            if (value)
                checkedItems.Add(position);
            else
                checkedItems.Remove(position);
            Refresh();
        }

        /// <summary>
        /// This always returns true in this stub, unlike Android, which returns whether the view
        /// took focus.
        /// </summary>
        public bool RequestFocusFromTouch() => true;

        // A touch on a row of a multiple-choice list flips its check before the listener runs.
        internal override void Touch(int position)
        {
            if (ChoiceMode == ChoiceMode.Multiple)
                SetItemChecked(position, !checkedItems.Contains(position));
            base.Touch(position);
        }

        internal override void Refresh()
        {
            base.Refresh();
            for (int i = 0; i < Rows.Count; i++)
                if (Rows[i] is CheckedTextView row)
                    row.Checked = checkedItems.Contains(i);
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal event Action Changed;

        public void NotifyDataSetChanged() => Changed?.Invoke();

        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        internal abstract Java.Lang.Object ItemAt(int position);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        internal override Java.Lang.Object ItemAt(int position) => new Java.Lang.Object { Value = this[position] };
    }

    public class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly int layout;
        readonly IList<T> objects;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects)
        {
            this.context = context;
            layout = textViewResourceId;
            this.objects = objects;
        }

        public override int Count => objects.Count;

        public override T this[int position] => objects[position];

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The layout id is not inflated in this stub, unlike Android's ArrayAdapter: the row
            // is a CheckedTextView for the multiple-choice layout and a plain TextView otherwise.
            var row = (TextView)convertView ?? (layout == Resource.Layout.SimpleListItemMultipleChoice ? new CheckedTextView(context) : new TextView(context));
            row.Text = objects[position].ToString();
            return row;
        }
    }

    public enum ToastLength
    {
        Short,
    }

    public class Toast : Java.Lang.Object
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { text = text };

        public void Show() => Device.Print("toast: " + text);
    }
}
