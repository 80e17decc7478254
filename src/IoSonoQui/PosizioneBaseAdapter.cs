/*
 * Turns the list of saved places into rows showing label, address and coordinates, with
 * alternating row backgrounds. Each row has a delete icon that, after a confirmation dialog,
 * removes the place from the shared list and from the database. A second icon shares the place
 * through the com.whatsapp package. The list is the caller's own instance, so removals are visible
 * to whoever passed it in, and row positions reach the click handlers through the icons' Tag
 * values.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System;

namespace IoSonoQui
{
    public class PosizioneBaseAdapter : BaseAdapter<Posizione>
    { 
        private LayoutInflater mInflater;
        private Context activity;

        /// <summary>
        /// Keeps the caller's list by reference rather than copying it; the inflater comes from the
        /// context's system service.
        /// </summary>
        public PosizioneBaseAdapter(Context context, IList<Posizione> results)
        {            
            activity = context;
            contactListArrayList = results;
            mInflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
        }

        public override int Count
        {
            get { return contactListArrayList.Count; }
        }

        /// <summary>
        /// Returns the row position, not the database Id; deletion reads the Id from the item
        /// itself.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override Posizione this[int position]
        {
            get { return contactListArrayList[position]; }
        }

        /// <summary>
        /// Inflates a row and attaches its icon handlers only when no recycled view is given;
        /// recycled rows only get their Tags refreshed, so each handler is attached once and reads
        /// the current position from its sender.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            ContactsViewHolder holder = null;
            ImageView btndeletecontact;

            if (convertView == null)
            {
                convertView = mInflater.Inflate(Resource.Layout.list_row_contact_list, null);
                holder = new ContactsViewHolder();
                // Get controll
                holder.txtSegnaPosto = convertView.FindViewById<TextView>(Resource.Id.lr_Alias);
                holder.txtIndirizzo = convertView.FindViewById<TextView>(Resource.Id.lr_Indirizzo);
                holder.txtLatitudine = convertView.FindViewById<TextView>(Resource.Id.lr_Latitudine);
                holder.txtLongitudine = convertView.FindViewById<TextView>(Resource.Id.lr_Longitudine);

                // Click evenit button
                btndeletecontact = convertView.FindViewById<ImageView>(Resource.Id.lr_deleteBtn);
                var btnWA = convertView.FindViewById<ImageView>(Resource.Id.lr_InviaWhatsAPP);

                btndeletecontact.Click += (sender, e) =>
                {
                    var Avertimento = new AlertDialog.Builder(activity).Create();
                    Avertimento.SetTitle(activity.GetString(Resource.String.ConfermaElimina));
                    Avertimento.SetTitle(activity.GetString(Resource.String.DomandaElimina));
                    Avertimento.SetButton(activity.GetString(Resource.String.OK), (s, ev) =>
                    {
                        // The position is read from the Tag at click time rather than captured,
                        // because the view may have been recycled for another row since the
                        // handler was attached.
                        var senderview = (sender as ImageView);
                        int pos = (int)senderview.Tag;

                        // The Id is read before RemoveAt, since afterwards the index points to
                        // another item; the database row is deleted next, then
                        // NotifyDataSetChanged redraws the list.
                        string ID = contactListArrayList[pos].Id.ToString();
                        contactListArrayList.RemoveAt(pos);
                        DeleteSelectedContact(ID);
                        this.NotifyDataSetChanged();
                        Toast.MakeText(activity, activity.GetString(Resource.String.PosizioneEliminata), ToastLength.Short).Show();

                    });
                    Avertimento.SetButton2(activity.GetString(Resource.String.Annulla), (s, ev) =>
                    {
                    });
                    Avertimento.Show();


                };

                btnWA.Click += (sender, e) =>
                {
                    var senderview = (sender as ImageView);
                    int pos = (int)senderview.Tag;

                    string Latitudine = contactListArrayList[pos].Latitudine;
                    string Longitudine = contactListArrayList[pos].Longitudine;
                    string Indirizzo = contactListArrayList[pos].Indirizzo;
                    string Alias = contactListArrayList[pos].Alias;
                    InviaWatsAPP(Latitudine, Longitudine,Indirizzo,Alias);
                };

                // The holder is stored in the row's Tag and the position in each icon's Tag; the
                // else branch updates the icon Tags whenever the view is reused.
                convertView.Tag = holder;
                btndeletecontact.Tag = position;
                btnWA.Tag = position;

            }
            else
            {
                btndeletecontact = convertView.FindViewById<ImageView>(Resource.Id.lr_deleteBtn);
                holder = convertView.Tag as ContactsViewHolder;


                btndeletecontact.Tag = position;
                convertView.FindViewById<ImageView>(Resource.Id.lr_InviaWhatsAPP).Tag = position;
            }

            // Child views are looked up again on every call, so the holder always refers to this
            // row's views.
            holder.txtSegnaPosto = convertView.FindViewById<TextView>(Resource.Id.lr_Alias);
            holder.txtIndirizzo = convertView.FindViewById<TextView>(Resource.Id.lr_Indirizzo);
            holder.txtLatitudine = convertView.FindViewById<TextView>(Resource.Id.lr_Latitudine);
            holder.txtLongitudine = convertView.FindViewById<TextView>(Resource.Id.lr_Longitudine);
           

            holder.txtSegnaPosto.Text = contactListArrayList[position].Alias.ToString();
            holder.txtIndirizzo.Text = contactListArrayList[position].Indirizzo;
            holder.txtLatitudine.Text = contactListArrayList[position].Latitudine;
            holder.txtLongitudine.Text = contactListArrayList[position].Longitudine;            


            // Even positions use list_selector and odd ones list_selector_alternate, so rows 0, 2,
            // 4 share one background.
            if (position % 2 == 0)
            {
                convertView.SetBackgroundResource(Resource.Drawable.list_selector);
            }
            else
            {
                convertView.SetBackgroundResource(Resource.Drawable.list_selector_alternate);
            }


            return convertView;



        }

        /// <summary>
        /// Returns the live list, including any removals made by the delete icon.
        /// </summary>
        public IList<Posizione> GetAllData()
        {
            return contactListArrayList;
        }

        private void DeleteSelectedContact(string contactId)
        {
            PosizioneDbHelper db = new PosizioneDbHelper(activity);
            db.DeleteContact(contactId);
        }


        /// <summary>
        /// Extends Java.Lang.Object so it can be stored in a View's Tag, which accepts only Java
        /// objects.
        /// </summary>
        public class ContactsViewHolder : Java.Lang.Object
        {
            public TextView txtSegnaPosto { get; set; }
            public TextView txtIndirizzo { get; set; }
            public TextView txtLatitudine { get; set; }
            public TextView txtLongitudine { get; set; }
        }


        /// <summary>
        /// The msgWA resource is a format string that receives the alias as argument 0 and the
        /// address without trailing commas as argument 1, after the coordinates are appended; the
        /// download text follows on a new line.
        /// </summary>
        private void InviaWatsAPP(string Latitudine, string Longitudine, string Indirizzo, string Alias)
        {
            string mgsWA = string.Empty;
            string mgsWAF = string.Empty;
            string lat = Latitudine.Trim();
            string lon = Longitudine.Trim();
            mgsWA = activity.GetString(Resource.String.msgWA) + lat + "," + lon;
            mgsWA = String.Format(mgsWA, Alias, Indirizzo.TrimEnd(','));

            mgsWAF = activity.GetString(Resource.String.msgDownload);
            mgsWAF = mgsWAF + activity.GetString(Resource.String.Download);


            Intent whatsappIntent = new Intent(Intent.ActionSend);
            whatsappIntent.SetType("text/plain");
            whatsappIntent.PutExtra(Intent.ExtraText, mgsWA + "\n" + mgsWAF);
            whatsappIntent.SetPackage("com.whatsapp");
            activity.StartActivity(whatsappIntent);

        }



        // Dichiarazione variabili
        IList<Posizione> contactListArrayList;
    }
}
