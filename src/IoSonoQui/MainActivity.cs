/*
 * Main screen that reads the device position and shows it as coordinates and a geocoded address.
 * From there the user can send the position by SMS or as a share to the com.whatsapp package, or
 * save it as a named place. OnCreate checks that GPS is on and registers the activity as location
 * listener, then binds views, builds two tabs and loads saved places. OnLocationChanged keeps the
 * coordinate and address fields current and enables the action buttons. Recipients chosen in the
 * Rubrica activity come back through OnActivityResult into parallel lists that InviaPosizione
 * iterates, while saved places go through PosizioneDbHelper and are shown by PosizioneBaseAdapter.
 */
using Android.App;
using System;
using Android.Widget;
using Android.Locations;
using Android.OS;
using System.Linq;
using System.Collections.Generic;
using Android.Telephony;
using Android.Content;

namespace IoSonoQui
{
    [Activity(Label = "Io Sono Qui", MainLauncher = true, Icon = "@drawable/IoSonoQui")]
    public class MainActivity : Activity, ILocationListener
    {
        #region Variabili

        /// <summary>
        /// Parallel lists filled from the Rubrica result, where index i of each refers to the same
        /// chosen contact; all three are handed back to Rubrica when it is opened again.
        /// </summary>
        private List<string> itemName = new List<string>();
        private List<string> itemNumber = new List<string>();
        private List<string> itemPosition = new List<string>();

        EditText txtLatitudine;
        EditText txtLongitudine;
        TextView txtIndirizzo;
        EditText txtNumero;
        EditText txtName;

        Button btnInviaPosizione;
        Button btnRegistraPosizione;
        Button btnEsci;
        Button btnRubrica;
        Button btnInviaWA;

        /// <summary>
        /// Obtained first thing in OnCreate; Inizialization, OnResume and OnPause all use it to add
        /// or remove this activity as a location listener.
        /// </summary>
        LocationManager _locMgr;

        TabHost th;
        TabHost.TabSpec spec;

        ListView lv;
        /// <summary>
        /// Same list instance handed to PosizioneBaseAdapter, so rows the adapter deletes also
        /// leave this list and lv_ItemClick positions keep matching the displayed rows.
        /// </summary>
        IList<Posizione> listItems;

        /// <summary>
        /// Input field of the save-place dialog, kept as a field because RegistraPosizione reads
        /// its text after the dialog's button is pressed.
        /// </summary>
        EditText et;
        #endregion

        #region 01 - Inizializza
        /// <summary>
        /// Builds the UI only when GPS is enabled; otherwise a dialog offers OK, which opens
        /// location settings, or Cancel, which ends the process.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Fetched before base.OnCreate and before Inizialization, which dereferences it.
            _locMgr = GetSystemService(LocationService) as LocationManager;

            base.OnCreate(bundle);

            if (Inizialization())
            {
                SetContentView(Resource.Layout.Main);
                Costruisci();
                CostruisciTab();
                LoadContactsInList();
            }
            else
            {
                using (var alert = new Android.App.AlertDialog.Builder(this))
                {
                    string tit = GetString(Resource.String.titlemsgGPS);
                    string msg = GetString(Resource.String.msgGPS);


                    alert.SetTitle(tit);
                    alert.SetMessage(msg);
                    alert.SetPositiveButton(GetString(Resource.String.OK), OkAction);
                    alert.SetNegativeButton(GetString(Resource.String.Annulla), CancelAction);
                    var dialog = alert.Create();

                    dialog.Show();
                }
            }
        }

        /// <summary>
        /// Opens the system location settings and builds the screen at once without waiting for
        /// settings to return; that result later reaches OnActivityResult under request code 0, the
        /// same code Rubrica uses.
        /// </summary>
        private void OkAction(object sender, DialogClickEventArgs e)
        {
            StartActivityForResult(new Intent(Android.Provider.Settings.ActionLocationSourceSettings), 0);

            SetContentView(Resource.Layout.Main);
            Costruisci();
            CostruisciTab();
            LoadContactsInList();
        }

        private void CancelAction(object sender, DialogClickEventArgs e)
        {
            Chiudi(sender, e);
        }

        #endregion

        #region 02 - Eventi Pulsanti
        /// <summary>
        /// Sends two SMS to each selected number, the position text and then the download text, and
        /// afterwards shows a single toast naming the recipients; with no numbers only the toast
        /// appears.
        /// </summary>
        public void InviaPosizione(object sender, EventArgs eventArgs)
        {
            String mgs;


            try
            {
                for (int i = 0; i < itemNumber.Count; i++)
                {
                    string mgsSMS = string.Empty;
                    string mgsWA = string.Empty;
                    string lat = txtLatitudine.Text.Trim();
                    string lon = txtLongitudine.Text.Trim();

                    // The msgSMS resource acts as a format string: the dot-form coordinates are
                    // appended, then String.Format inserts the address as argument 0, with
                    // TrimEnd(',') dropping commas left by empty trailing address parts.
                    mgsSMS = GetString(Resource.String.msgSMS) + lat + "," + lon;
                    mgsSMS = String.Format(mgsSMS, txtIndirizzo.Text.TrimEnd(','));

                    mgsWA = GetString(Resource.String.msgDownload);
                    mgsWA = mgsWA + GetString(Resource.String.Download);


                    var manager = SmsManager.Default;
                    manager.SendTextMessage(itemNumber[i], null, mgsSMS, null, null);
                    manager.SendTextMessage(itemNumber[i], null, mgsWA, null, null);
                }

                mgs = GetString(Resource.String.smsInviato) + txtName.Text.Trim();
                Toast.MakeText(this, mgs, ToastLength.Short).Show();

            }
            catch (Java.Lang.Exception e1)
            {
                // Only Java.Lang.Exception is caught here; other exception types propagate to the
                // caller.
                Toast.MakeText(this, "Questo è un toast catch :" + e1.Message.ToString(), ToastLength.Short).Show();
            }



        }

        /// <summary>
        /// Builds the same position and download texts as the SMS path, joins them with a newline
        /// and sends them as one plain-text share restricted to the com.whatsapp package.
        /// </summary>
        public void InviaWatsAPP(object sender, EventArgs eventArgs)
        {
            string mgsWA = string.Empty;
            string mgsWAF = string.Empty;
            string lat = txtLatitudine.Text.Trim();
            string lon = txtLongitudine.Text.Trim();
            mgsWA = GetString(Resource.String.msgSMS) + lat + "," + lon;
            mgsWA = String.Format(mgsWA, txtIndirizzo.Text.TrimEnd(','));

            mgsWAF = GetString(Resource.String.msgDownload);
            mgsWAF = mgsWAF + GetString(Resource.String.Download);


            Intent whatsappIntent = new Intent(Intent.ActionSend);
            whatsappIntent.SetType("text/plain");
            whatsappIntent.PutExtra(Intent.ExtraText, mgsWA + "\n" + mgsWAF);
            whatsappIntent.SetPackage("com.whatsapp");
            this.StartActivity(whatsappIntent);

        }

        /// <summary>
        /// Shows a dialog holding a fresh EditText for the place label; OK leads to
        /// RegistraPosizione and Cancel to CancelPosizione.
        /// </summary>
        public void PopupRegistra(object sender, EventArgs eventArgs)
        {

            et = new EditText(this);
            using (var alert = new Android.App.AlertDialog.Builder(this))
            {
                String msg = GetString(Resource.String.SegnaPosto);
                alert.SetTitle(msg);
                alert.SetView(et);
                alert.SetPositiveButton(GetString(Resource.String.OK), RegistraPosizione);
                alert.SetNegativeButton(GetString(Resource.String.Annulla), CancelPosizione);
                var dialog = alert.Create();
                dialog.Show();

            }
        }

        /// <summary>
        /// Saves the current coordinates and address as a new row, using the typed label or, when
        /// it is empty, the address text as label, then reloads the list so the new row appears.
        /// </summary>
        private void RegistraPosizione(object sender, DialogClickEventArgs e)
        {
            Posizione objContact = new Posizione();
            PosizioneDbHelper db = new PosizioneDbHelper(this);

            objContact.Latitudine = txtLatitudine.Text;
            objContact.Longitudine = txtLongitudine.Text;
            objContact.Indirizzo = txtIndirizzo.Text;
            objContact.Alias = et.Text;
            if (string.IsNullOrEmpty(et.Text))
            {
                objContact.Alias = txtIndirizzo.Text;
            }

            db.AddNewContact(objContact);
            Toast.MakeText(this, GetString(Resource.String.PosizioneAggiunta), ToastLength.Short).Show();
            LoadContactsInList();


        }
        /// <summary>
        /// Cancelling the save dialog needs no action, as the dialog closes by itself.
        /// </summary>
        private void CancelPosizione(object sender, DialogClickEventArgs e)
        {
        }


        /// <summary>
        /// Handles every result the same way whatever the requestCode, so the return from location
        /// settings also clears the recipient fields; only on Result.Ok are the lists replaced with
        /// the Rubrica extras.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {

            txtName.Text = "";
            txtNumero.Text = "";

            base.OnActivityResult(requestCode, resultCode, data);
            if (resultCode == Result.Ok)
            {
                // ContactsNumber, ContactsName and PositionID must have the same length, because
                // the loop below indexes itemNumber with itemName's count.
                itemNumber = data.GetStringArrayListExtra("ContactsNumber").ToList();
                itemName = data.GetStringArrayListExtra("ContactsName").ToList();
                itemPosition = data.GetStringArrayListExtra("PositionID").ToList();

                for (int i = 0; i < itemName.Count; i++)
                {
                    // Example: names A and B give "A- B- ", Trim gives "A- B-", and TrimEnd('-')
                    // leaves "A- B".
                    txtName.Text = txtName.Text + itemName[i] + "- ";
                    txtNumero.Text = txtNumero.Text + itemNumber[i] + "- ";
                }
                txtName.Text = txtName.Text.Trim().TrimEnd('-');
                txtNumero.Text = txtNumero.Text.Trim().TrimEnd('-');

                // The SMS button is enabled only when at least one number came back.
                if (itemNumber.Count > 0)
                {
                    btnInviaPosizione.Enabled = true;
                }
                else
                {
                    btnInviaPosizione.Enabled = false;
                }

            }
        }


        #endregion

        #region 03 - Metodi

        /// <summary>
        /// Returns true only when the GPS provider is enabled, and in that case also registers this
        /// activity for updates every 2000 ms or 1 m of movement.
        /// </summary>
        private bool Inizialization()
        {
            bool check = true;
            string provider = LocationManager.GpsProvider;

            if (_locMgr.IsProviderEnabled(provider))
            {
                _locMgr.RequestLocationUpdates(provider, 2000, 1, this);
                check = true;
            }
            else
            {
                check = false;
            }

            return check;
        }

        /// <summary>
        /// Binds views from the Main layout and attaches button handlers; it must run after
        /// SetContentView, otherwise FindViewById returns null and the handler hookups throw.
        /// </summary>
        private void Costruisci()
        {
            // Recupero le variabili
            txtLatitudine = FindViewById<EditText>(Resource.Id.txtLatitudine);
            txtLongitudine = FindViewById<EditText>(Resource.Id.txtLongitudine);
            txtIndirizzo = FindViewById<EditText>(Resource.Id.txtIndirizzo);
            txtNumero = FindViewById<EditText>(Resource.Id.txtNumero);
            txtName = FindViewById<EditText>(Resource.Id.txtName);

            // Pulsanti
            btnInviaPosizione = FindViewById<Button>(Resource.Id.btnInviaPosizione);
            btnInviaPosizione.Click += InviaPosizione;
            btnInviaPosizione.Enabled = false;

            btnInviaWA = FindViewById<Button>(Resource.Id.btnInviaWA);
            btnInviaWA.Click += InviaWatsAPP;
            btnInviaPosizione.Enabled = false;

            btnEsci = FindViewById<Button>(Resource.Id.btnEsci);
            btnEsci.Click += Chiudi;

            btnRubrica = FindViewById<Button>(Resource.Id.btnRubrica);
            // Passes the current selection to Rubrica and waits for its result under request code
            // 0, which OnActivityResult processes.
            btnRubrica.Click += (sender, e) =>
            {
                Intent i = new Intent(this, typeof(Rubrica));
                i.PutStringArrayListExtra("ContactsNumber", itemNumber);
                i.PutStringArrayListExtra("ContactsName", itemName);
                i.PutStringArrayListExtra("PositionID", itemPosition);
                StartActivityForResult(i, 0);
            };

            btnRegistraPosizione = FindViewById<Button>(Resource.Id.btnRegistraPosizione);
            btnRegistraPosizione.Click += PopupRegistra;
        }

        /// <summary>
        /// Setup must be called before AddTab when the TabHost is found by id; each tab displays an
        /// existing child view of the layout, tab1 or tab2.
        /// </summary>
        private void CostruisciTab()
        {

            th = FindViewById<TabHost>(Resource.Id.tabhost);
            th.Setup();

            spec = th.NewTabSpec("tab1");
            spec.SetContent(Resource.Id.tab1);
            spec.SetIndicator(GetString(Resource.String.Titolo1Tab));
            th.AddTab(spec);

            spec = th.NewTabSpec("tab2");
            spec.SetContent(Resource.Id.tab2);
            spec.SetIndicator(GetString(Resource.String.Titolo2Tab));
            th.AddTab(spec);
        }

        /// <summary>
        /// Finishes the activity and then kills the app's own process, ending everything running in
        /// it.
        /// </summary>
        private void Chiudi(object sender, EventArgs eventArgs)
        {
            Finish();
            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
        }

        /// <summary>
        /// True when the package manager returns a launch intent for com.whatsapp, meaning that
        /// package is installed and launchable.
        /// </summary>
        private bool PresenzaWAPP()
        {
            bool Risultato = false;
            if (PackageManager.GetLaunchIntentForPackage("com.whatsapp") != null)
            {
                Risultato = true;
            }
            return Risultato;
        }
        #endregion

        #region 04 - Eventi di Locazione e LV

        /// <summary>
        /// Each resume registers again for updates from the best enabled provider for coarse
        /// accuracy and medium power, with the same 2000 ms and 1 m thresholds.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            var locationCriteria = new Criteria();
            locationCriteria.Accuracy = Accuracy.Coarse;
            locationCriteria.PowerRequirement = Power.Medium;

            var bestprovider = _locMgr.GetBestProvider(locationCriteria, true);

            _locMgr.RequestLocationUpdates(bestprovider, 2000, 1, this);

        }

        /// <summary>
        /// RemoveUpdates drops every registration of this listener, including the GPS one made in
        /// Inizialization, so no updates arrive while paused.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();
            _locMgr.RemoveUpdates(this);
        }

        // Metodi
        public void OnLocationChanged(Location location)
        {
            // Any failure, geocoder errors included, ends in a generic toast; coordinates already
            // written before the failure stay shown.
            try
            {
                // Dots are forced because ToString follows the current culture, e.g. 45,4642 under
                // a comma-decimal locale becomes 45.4642, keeping SMS text and maps link in one
                // format.
                txtLatitudine.Text = location.Latitude.ToString().Replace(",", ".");
                txtLongitudine.Text = location.Longitude.ToString().Replace(",", ".");
                // A latitude printed as exactly "0" counts as no fix yet, so the action buttons
                // keep their current state.
                if (txtLatitudine.Text != "0")
                {
                    btnRubrica.Enabled = true;
                    btnRegistraPosizione.Enabled = true;
                    if (PresenzaWAPP())
                    {
                        btnInviaWA.Enabled = true;
                    }
                }
                // Up to 50 candidates are requested but only the first is used; with no result the
                // previous address text stays.
                var address = new Geocoder(this).GetFromLocation(location.Latitude, location.Longitude, 50).FirstOrDefault();

                if (address != null)
                {
                    // Null parts become empty through ?. and string concatenation, giving the
                    // shape "street number,postcode,locality"; an empty last part leaves a
                    // trailing comma that the senders strip with TrimEnd(',').
                    txtIndirizzo.Text = address.Thoroughfare?.Trim() + " " + address.FeatureName?.Trim() + "," + address.PostalCode?.Trim() + "," + address.Locality;
                }
            }
            catch (Exception)
            {
                Android.Widget.Toast.MakeText(this, "Errore nell'applicazione.", Android.Widget.ToastLength.Short).Show();
            }

        }

        /// <summary>
        /// Provider changes get no reaction here; OnResume chooses a provider again on the next
        /// resume.
        /// </summary>
        public void OnProviderDisabled(string provider)
        {
        }

        public void OnProviderEnabled(string provider)
        {
        }

        public void OnStatusChanged(string provider, Availability status, Bundle extras)
        {
        }

        /// <summary>
        /// Reloads all saved places from the database and binds a new adapter; removing the handler
        /// before adding it keeps one ItemClick subscription however often this runs.
        /// </summary>
        private void LoadContactsInList()
        {
            lv = FindViewById<ListView>(Resource.Id.contactList_listView);
            PosizioneDbHelper myContactBaseHelper = new PosizioneDbHelper(this);

            // Get all the contacts
            listItems = myContactBaseHelper.GetAllContacts();

            // Bind data with the listview adapter
            lv.Adapter = new PosizioneBaseAdapter(this, listItems);
            lv.ItemClick -= lv_ItemClick;
            lv.ItemClick += lv_ItemClick;
        }

        private void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // listItems is the adapter's own list, so e.Position indexes the row that was tapped.
            Posizione objcontact = listItems[e.Position];
            string Latitudine = string.Empty;
            string Longitudine = string.Empty;

            Latitudine = objcontact.Latitudine.Trim();
            Longitudine = objcontact.Longitudine.Trim();

            // The LinkMaps resource is prefixed to "lat,lon" and opened with ActionView by
            // whichever app handles that URI; NewTask starts it in its own task.
            Android.Net.Uri geo = Android.Net.Uri.Parse(GetString(Resource.String.LinkMaps) + Latitudine + "," + Longitudine);
            Intent i = new Intent(Intent.ActionView, geo);
            i.AddFlags(ActivityFlags.NewTask);
            this.StartActivity(i);
        }

        #endregion



    }

}
