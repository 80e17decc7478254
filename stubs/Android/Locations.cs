// Stand-in for Android (Mono.Android): Android.Locations. The phone's GPS hands each fix (`gps LAT LON`) to every
// registered listener while it is on. Geocoder replaces the phone's geocoding service, a server that can't be had
// here: it answers from the small table of addresses Geocoder.tsv shipped beside it, nearest first.
using System.Globalization;
using Android.Content;
using Android.OS;

namespace Android.Locations
{
    public enum Accuracy
    {
        Coarse = 2,
    }

    public enum Power
    {
        Medium = 2,
    }

    public enum Availability
    {
    }

    public class Criteria : Java.Lang.Object
    {
        public Accuracy Accuracy { get; set; }
        public Power PowerRequirement { get; set; }
    }

    public class Location : Java.Lang.Object
    {
        public double Latitude { get; internal set; }
        public double Longitude { get; internal set; }
    }

    public interface ILocationListener
    {
        void OnLocationChanged(Location location);
        void OnProviderDisabled(string provider);
        void OnProviderEnabled(string provider);
        void OnStatusChanged(string provider, Availability status, Bundle extras);
    }

    public class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";
        const string PassiveProvider = "passive";

        internal static readonly LocationManager Instance = new LocationManager();
        internal bool GpsOn = true;
        readonly List<ILocationListener> listeners = new();

        // The passive provider is always on.
        public bool IsProviderEnabled(string provider) => provider != GpsProvider || GpsOn;

        public string GetBestProvider(Criteria criteria, bool enabledOnly) => GpsOn || !enabledOnly ? GpsProvider : PassiveProvider;

        /// <summary>
        /// Provider, minTime and minDistance are ignored here; on Android they pick the source and
        /// space out the fixes.
        /// </summary>
        public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
        {
            if (!listeners.Contains(listener))
                listeners.Add(listener);
        }

        public void RemoveUpdates(ILocationListener listener) => listeners.Remove(listener);

        internal void Fix(double latitude, double longitude)
        {
            if (GpsOn)
                foreach (var listener in listeners.ToList())
                    listener.OnLocationChanged(new Location { Latitude = latitude, Longitude = longitude });
        }
    }

    public class Address : Java.Lang.Object
    {
        public string Thoroughfare { get; internal set; }
        public string FeatureName { get; internal set; }
        public string PostalCode { get; internal set; }
        public string Locality { get; internal set; }
        internal double Latitude, Longitude;
    }

    public class Geocoder : Java.Lang.Object
    {
        static readonly List<Address> table = Read();

        public Geocoder(Context context)
        {
        }

        /// <summary>
        /// Unlike Android, which throws for a latitude outside -90 to 90, this stub checks no
        /// range.
        /// </summary>
        public IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) =>
            table.OrderBy(a => Math.Pow(a.Latitude - latitude, 2) + Math.Pow((a.Longitude - longitude) * Math.Cos(latitude * Math.PI / 180), 2))
                .Take(maxResults).ToList();

        // One address a line: latitude, longitude, street, number (or place name), postcode, city, separated by tabs;
        // a field left empty is unknown, and null as on a phone.
        static List<Address> Read()
        {
            using var reader = new StreamReader(typeof(Geocoder).Assembly.GetManifestResourceStream("Geocoder.tsv"));
            return reader.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.TrimEnd('\r').Split('\t').Select(f => f == "" ? null : f).ToArray()).Select(f => new Address
            {
                Latitude = double.Parse(f[0], CultureInfo.InvariantCulture),
                Longitude = double.Parse(f[1], CultureInfo.InvariantCulture),
                Thoroughfare = f[2],
                FeatureName = f[3],
                PostalCode = f[4],
                Locality = f[5],
            }).ToList();
        }
    }
}
