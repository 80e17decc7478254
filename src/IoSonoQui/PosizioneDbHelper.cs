/*
 * Stores saved places in a local SQLite database with one Posizione table, created on first open
 * and dropped and rebuilt on version upgrade. The query methods read columns in the fixed order
 * Id, Alias, Indirizzo, Latitudine, Longitudine and map them to Posizione objects. Insert, update
 * and delete identify rows by Id. Each method opens the database itself through the helper, so
 * callers just create a helper and call it.
 */
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using System.Collections.Generic;

namespace IoSonoQui
{
    // Database create class GLOBALDBHELPER
    public class PosizioneDbHelper : SQLiteOpenHelper
    {
        /// <summary>
        /// Raising this number makes the framework call OnUpgrade, which drops the table and loses
        /// all saved places.
        /// </summary>
        const string APP_DATABASENAME = "Posizioni.db3";
        const int APP_DATABASE_VERSION = 1;

        public PosizioneDbHelper(Context ctx)
            : base(ctx, APP_DATABASENAME, null, APP_DATABASE_VERSION)
        {

        }

        // on create method is used to create all the table in coming project. 
        // CreateScript table creation statement should be written in oncreatemethod    
        public override void OnCreate(SQLiteDatabase db)
        {
            // Coordinates are stored as text exactly as shown on screen; Id comes from
            // AUTOINCREMENT, so inserts leave it to SQLite.
            db.ExecSQL(@"CREATE TABLE IF NOT EXISTS Posizione(
                            Id INTEGER PRIMARY KEY AUTOINCREMENT,
                            Alias TEXT  NULL,
                            Indirizzo  TEXT  NULL,
                            Latitudine   TEXT NOT NULL,
                            Longitudine TEXT NOT NULL)");
        }
        // If there is any update required on database we need to increase APP_DATABASE_VERSION it, 
        // then Android will call OnUpdate method to upgrde the DB 
        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            // drop message table if it is already exist 
            db.ExecSQL("DROP TABLE IF EXISTS Posizione");
            // Create tables again 
            OnCreate(db);
        }

        /*       
                 * CRUD Operations
                 * */

        // Get All Contacts
        public IList<Posizione> GetAllContacts()
        {
            // Reads every row with no filter or sort; cursor and database are closed before
            // returning, so the caller gets a detached list.
            SQLiteDatabase db = this.ReadableDatabase;
            ICursor cursor = db.Query("Posizione", new string[] { "Id", "Alias", "Indirizzo", "Latitudine", "Longitudine" }, null, null, null, null, null);
            List<Posizione> contactList = new List<Posizione>();
            while (cursor.MoveToNext())
            {
                // Cursor indexes 0 to 4 follow the column array passed to Query, so changing that
                // array means changing these indexes.
                var contact = new Posizione
                {
                    Id = cursor.GetInt(0),
                    Alias = cursor.GetString(1),
                    Indirizzo = cursor.GetString(2),
                    Latitudine = cursor.GetString(3),
                    Longitudine = cursor.GetString(4)
                };
                contactList.Add(contact);
            }
            cursor.Close();
            db.Close();
            return contactList;
        }
        
        // Get Contatti by Name used for search option
        public IList<Posizione> GetContactsBySearchName(string nameToSearch)
        {
            SQLiteDatabase db = this.ReadableDatabase;
            // Case-insensitive substring match on Alias: the term is upper-cased and wrapped in %,
            // e.g. "casa" becomes "%CASA%", and passed as a bound parameter; a null term throws at
            // ToUpper.
            ICursor cursor = db.Query("Posizione", new string[] { "Id", "Alias", "Indirizzo", "Latitudine", "Longitudine" },
                "upper(Alias) LIKE ?", new string[] { "%" + nameToSearch.ToUpper() + "%" }, null, null, null, null);

            List<Posizione> contactList = new List<Posizione>();

            while (cursor.MoveToNext())
            {
                var contact = new Posizione
                {
                    Id = cursor.GetInt(0),
                    Alias = cursor.GetString(1),
                    Indirizzo = cursor.GetString(2),
                    Latitudine = cursor.GetString(3),
                    Longitudine = cursor.GetString(4)
                };
                contactList.Add(contact);
            }
            cursor.Close();
            db.Close();

            return contactList;
        }

        // Add  Posissione 
        public void AddNewContact(Posizione contactinfo)
        {
            // Id is not written because SQLite assigns it; Latitudine and Longitudine must be
            // non-null to satisfy the NOT NULL columns.
            SQLiteDatabase db = this.WritableDatabase;
            ContentValues values = new ContentValues();
            values.Put("Alias", contactinfo.Alias);
            values.Put("Indirizzo", contactinfo.Indirizzo);
            values.Put("Latitudine", contactinfo.Latitudine);
            values.Put("Longitudine", contactinfo.Longitudine);
            db.Insert("Posizione", null, values);
        }

        // get Contact By Id
        public ICursor getContactById(int id)
        {
            // Returns an open cursor over all columns of the matching row, which the caller must
            // close; the int id is concatenated straight into the SQL.
            SQLiteDatabase db = ReadableDatabase;
            string sql = "select * from Posizione where Id=" + id;
            return db.RawQuery(sql, null);
        }

        public void UpdateContact(Posizione contitem)
        {
            SQLiteDatabase db = this.WritableDatabase;
            ContentValues values = new ContentValues();
            values.Put("Alias", contitem.Alias);
            values.Put("Indirizzo", contitem.Indirizzo);
            values.Put("Latitudine", contitem.Latitudine);
            values.Put("Longitudine", contitem.Longitudine);
            // Updates the row whose Id equals contitem.Id; when no row matches, nothing changes.
            db.Update("Posizione", values, "Id=?", new string[] { contitem.Id.ToString() });
        }

        // delete Posissione
        public void DeleteContact(string contactId)
        {
            // A null Id is ignored; otherwise the row is looked up first and deleted, by the Id
            // read back from the cursor, only when it exists.
            if (contactId == null) return;
            SQLiteDatabase db = this.WritableDatabase;
            ICursor cursor = db.Query("Posizione", new string[] { "Id", "Alias", "Indirizzo", "Latitudine", "Longitudine" }, "Id=?", new string[] { contactId }, null, null, null, null);
            if (cursor != null)
            {
                if (cursor.MoveToFirst())
                {
                    db.Delete("Posizione", "Id=?", new string[] { cursor.GetString(0) });
                }
                cursor.Close();
            }
        }

    }
}
