/*
 * Shows the device's phone contacts as a sorted multiple-choice list and returns the chosen names,
 * numbers and list positions to the calling activity. OnCreate builds the list first, then reloads
 * the previous selection from the incoming intent and re-checks those rows. Each tap adds or
 * removes one entry in three parallel lists, and the Seleziona button hands those lists back with
 * Result.Ok.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Widget;
using static Android.Widget.AdapterView;
using System.Linq;

namespace IoSonoQui
{
	[Activity(Label = "Rubrica")]
	public class Rubrica : Activity, IOnItemClickListener
	{
		ListView lista;

		Button btnSeleziona;
		Button btnAnnulla;

		/// <summary>
		/// Entries shown in the list, formatted as "name - number"; its sorted order defines the
		/// row positions.
		/// </summary>
		List<string> contactList = new List<string>();
		/// <summary>
		/// Parallel to itemNumber and itemPosition: index i of each describes the same selection.
		/// </summary>
		List<string> itemName = new List<string>();
		List<string> itemNumber = new List<string>();
		List<string> itemPosition = new List<string>();

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.Rubrica);

			// Runs before the lista field is assigned, so costruisciRubrica looks the ListView up
			// itself.
			costruisciRubrica();


			lista = FindViewById<ListView>(Resource.Id.ListaContatti);
			btnSeleziona = FindViewById<Button>(Resource.Id.btnSeleziona);
			btnAnnulla = FindViewById<Button>(Resource.Id.btnAnnulla);

			btnSeleziona.Click += btnSeleziona_OnClick;
			btnAnnulla.Click += btnAnnulla_OnClick;

			// Lista dei contatti già selezionati al precedente run
			itemNumber = Intent.GetStringArrayListExtra("ContactsNumber").ToList();
			itemName = Intent.GetStringArrayListExtra("ContactsName").ToList();
			itemPosition = Intent.GetStringArrayListExtra("PositionID").ToList();

			// Faccio partire la lista con gli elementi già selezionati!
			int countSelezionati = itemPosition.Count;
			if (countSelezionati > 0)
			{
				// Saved positions are indexes into the sorted contactList, so they mark the same
				// contacts only if the list builds identically.
				for (int i = 0; i < countSelezionati; i++)
					lista.SetItemChecked(int.Parse(itemPosition[i]), true);

				btnSeleziona.Text = "Selezionati: " + countSelezionati.ToString();
			}
		}

		private void costruisciRubrica()
		{
			string[] projection = { ContactsContract.Contacts.InterfaceConsts.Id,
			   ContactsContract.Contacts.InterfaceConsts.DisplayName,
			   "data4",
			   ContactsContract.Contacts.InterfaceConsts.HasPhoneNumber};

			// Queries phone rows, so a contact with several numbers yields several entries.
			ICursor cursor = ManagedQuery(ContactsContract.CommonDataKinds.Phone.ContentUri, projection, null, null, null);

			if (cursor.MoveToFirst())
			{
				do
				{
					string name = cursor.GetString(cursor.GetColumnIndex(projection[1]));
					string number = cursor.GetString(cursor.GetColumnIndex(projection[2]));

					// Skips rows without a number and exact duplicates; e.g. "Anna" with
					// "+393331234567" becomes "Anna - 3331234567".
					if (number != null && contactList.IndexOf(name + (" - " + number).Replace("+39", string.Empty)) < 0)
					{
						contactList.Add(name + (" - " + number).Replace("+39", string.Empty));
					}

				} while (cursor.MoveToNext());
			}

			contactList.Sort();

			ListView lista = FindViewById<ListView>(Resource.Id.ListaContatti);

			lista.ChoiceMode = ChoiceMode.Multiple;

			var Adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleListItemMultipleChoice, contactList);
			lista.Adapter = Adapter;
			lista.RequestFocusFromTouch();

			lista.ItemClick += Listview_ItemClick;
			lista.OnItemClickListener = this;
		}

		void IOnItemClickListener.OnItemClick(AdapterView parent, Android.Views.View view, int position, long id)
		{
			int selectedCount = lista.CheckedItemCount;

			// ListView toggles the row's check state before calling this listener, so Checked is
			// the new state.
			if (((CheckedTextView)view).Checked)
			{
				// Text after the last hyphen, keeping its leading space, e.g. " 3331234567"; the
				// name is the rest rejoined, so hyphenated names survive.
				itemNumber.Add(lista.GetItemAtPosition(position).ToString().Split('-').Last());
				itemName.Add(string.Join("-", lista.GetItemAtPosition(position).ToString().Split('-').SkipLast(1)));
				itemPosition.Add(position.ToString());

				btnSeleziona.Text = "Selezionati: " + selectedCount.ToString();
			}
			else
			{
				// Removes the first equal string from each list.
				itemNumber.Remove(lista.GetItemAtPosition(position).ToString().Split('-').Last());
				itemName.Remove(string.Join("-", lista.GetItemAtPosition(position).ToString().Split('-').SkipLast(1)));
				itemPosition.Remove(position.ToString());

				btnSeleziona.Text = "Selezionati: " + selectedCount.ToString();
			}
		}

		//Metodo che viene richiamato al click sulla Listview
		private void Listview_ItemClick(object sender, ItemClickEventArgs e)
		{
			int selectedCount = lista.CheckedItemCount;

			btnSeleziona.Text = "Selezionati: " + selectedCount.ToString();
		}

		//Metodo che viene richiamato al click sul pulsante Seleziona
		private void btnSeleziona_OnClick(object sender, EventArgs e)
		{

			// Returns only when at least one row is checked; otherwise a toast is shown.
			if (lista.CheckedItemCount > 0)
			{
				Intent returnIntent = new Intent(this, typeof(MainActivity));

				returnIntent.PutStringArrayListExtra("ContactsNumber", itemNumber);
				returnIntent.PutStringArrayListExtra("ContactsName", itemName);
				returnIntent.PutStringArrayListExtra("PositionID", itemPosition);

				SetResult(Result.Ok, returnIntent);
				Finish();
			}
			else
				Toast.MakeText(this, "Nessun contratto selezionato", ToastLength.Short).Show();
		}

		//Metodo che viene richiamato al click sul pulsante Annulla
		private void btnAnnulla_OnClick(object sender, EventArgs e)
		{
			// Closes without SetResult, so the caller gets a canceled result.
			Finish();
		}
	}
}
