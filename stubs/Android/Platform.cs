// Stand-in for Android (Mono.Android): Java.Lang, Android.Runtime, Android.OS, Android.Net, Android.Provider and
// Android.Telephony, with just the members that the app calls.
namespace Java.Lang
{
    public class Object : IDisposable
    {
        internal object Value;

        public static implicit operator Object(int value) => new Object { Value = value };

        public static explicit operator int(Object value) => (int)value.Value;

        public override string ToString() => Value?.ToString() ?? base.ToString();

        /// <summary>
        /// Dispose does nothing in this stub, unlike Mono.Android, where it releases the object's
        /// Java peer.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Exception : System.Exception
    {
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    public static class Resource
    {
        public static class Layout
        {
            public const int SimpleListItemMultipleChoice = 17367059;
        }
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
    }

    public static class Process
    {
        public static int MyPid() => Environment.ProcessId;

        // The app's process is the phone program: it ends with it.
        public static void KillProcess(int pid)
        {
            // The pid argument is ignored: this stub always ends the running program, whereas
            // Android kills the process with the given id.
            Device.Print("process killed");
            Environment.Exit(0);
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        public static Uri Parse(string uriString) => new Uri { Value = uriString };
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }

    public static class ContactsContract
    {
        public static class Contacts
        {
            public static class InterfaceConsts
            {
                public const string Id = "_id";
                public const string DisplayName = "display_name";
                public const string HasPhoneNumber = "has_phone_number";
            }
        }

        public static class CommonDataKinds
        {
            public static class Phone
            {
                public static readonly Net.Uri ContentUri = Net.Uri.Parse("content://com.android.contacts/data/phones");
            }
        }
    }
}

namespace Android.Telephony
{
    public class SmsManager : Java.Lang.Object
    {
        public static SmsManager Default { get; } = new SmsManager();

        // The network takes the number without the spaces around it.
        public void SendTextMessage(string destinationAddress, string scAddress, string text,
            App.PendingIntent sentIntent, App.PendingIntent deliveryIntent) => Device.Print($"sms to {destinationAddress.Trim()}: {text}");
    }
}
