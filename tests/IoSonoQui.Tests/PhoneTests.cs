/*
 * Each test starts the phone program as its own dotnet process and writes its commands to standard
 * input. It then checks the text the phone prints: screens, dialogs, toasts, intents and SMS
 * lines. The phone echoes every command as "> command", so splitting the output on "> screen"
 * gives the text from each screen command onward. xUnit makes a new PhoneTests instance per test,
 * so each test gets a fresh temporary storage folder. Tests about saved positions call SaveTwo
 * first and then start the phone again on the same folder, which checks that positions survive a
 * restart. The last test calls the database helper directly, without the phone.
 */
using System.Diagnostics;
using Activity = Android.App.Activity;
using Xunit;

namespace IoSonoQui.Tests
{
    // Each test drives the app through the phone program, as a user does, on storage of its own.
    public class PhoneTests
    {
        /// <summary>
        /// The address field after a fix at 45.4645 9.1901: street and number, then postcode and
        /// city, joined by commas.
        /// </summary>
        const string Milano = "txtIndirizzo: Piazza del Duomo 1,20122,Milano";
        const string Download = "Scarica anche tu Io Sono Qui: https://play.google.com/store/apps/details?id=com.iosonoqui";
        /// <summary>
        /// The contact with number 3470001111 is added twice, yet the Rubrica list is expected to
        /// show three rows. It is also expected to show 3331112222 without its +39 prefix. The
        /// closing fix gives the main screen a position, so its send buttons can enable.
        /// </summary>
        static readonly string[] Contacts = { "contact +393331112222 Mario Rossi", "contact 3470001111 Anna-Maria Bianchi", "contact 3470001111 Anna-Maria Bianchi", "contact 0612345 Zeno Verdi", "gps 45.4645 9.1901" };

        /// <summary>
        /// Built once per test instance, so no test sees another test's saved positions.
        /// </summary>
        readonly string storage = "--data " + Directory.CreateTempSubdirectory().FullName;

        /// <summary>
        /// Closing standard input makes the phone's ReadLine return null, which ends its command
        /// loop. Reading all output before WaitForExit keeps the child from blocking on a full
        /// output pipe.
        /// </summary>
        static string Run(string options, params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Phone.dll")}\" {options}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            };
            using var phone = Process.Start(start);
            phone.StandardInput.Write(string.Join("\n", commands));
            phone.StandardInput.Close();
            string output = phone.StandardOutput.ReadToEnd();
            phone.WaitForExit();
            return output;
        }

        // What the last `screen` printed.
        static string LastScreen(string output) => output[output.LastIndexOf("> screen")..];

        [Fact]
        public void StartsOnTheMainScreenWithBothTabs()
        {
            string screen = Run(storage, "screen");
            foreach (var line in new[] { "tab tab1: Dove sono", "tab tab2: Posizioni", "txtLatitudine", "txtLongitudine", "txtIndirizzo", "txtName", "txtNumero",
                "btnRegistraPosizione: Registra (disabled)", "btnRubrica: Rubrica (disabled)", "btnInviaPosizione: Invia SMS (disabled)",
                "btnInviaWA: Invia WhatsApp (disabled)", "btnEsci: Esci\n", "contactList_listView" })
                Assert.Contains(line, LastScreen(screen));
        }

        [Fact]
        public void FixShowsCoordinatesAndAddressAndStopsWhileAnotherActivityRuns()
        {
            // screens[1] is taken after the Milano fix. The Rome fix arrives while Rubrica is on
            // top, so screens[2], taken after back, still shows Milano. Only the repeated Rome fix
            // gives screens[3] Roma. The Monte Bianco entry has no street and no postcode, so its
            // address reads " Monte Bianco,,Courmayeur": an empty street before the space and
            // nothing between the commas.
            var screens = Run(storage, "gps 45.4645 9.1901", "screen", "tap btnRubrica", "gps 41.89 12.49", "back", "screen", "gps 41.89 12.49", "screen", "gps 45.83 6.86", "screen").Split("> screen");
            // WhatsApp stays disabled in this run, where no install command ran.
            foreach (var line in new[] { "txtLatitudine: 45.4645\n", "txtLongitudine: 9.1901\n", Milano, "btnRubrica: Rubrica\n", "btnRegistraPosizione: Registra\n",
                "btnInviaWA: Invia WhatsApp (disabled)" })
                Assert.Contains(line, screens[1]);
            Assert.Contains(Milano, screens[2]);
            Assert.Contains("txtIndirizzo: Piazza del Colosseo 1,00184,Roma", screens[3]);
            Assert.Contains("txtIndirizzo:  Monte Bianco,,Courmayeur", screens[4]);
        }

        [Fact]
        public void WithTheGpsOffOkOpensTheSettingsAndAFixWorksOnceItIsOn()
        {
            // While the GPS is off, the phone drops the first fix, and pressing OK on the dialog
            // does not switch the GPS on. That only happens with "gps on", after which the Firenze
            // fix is shown.
            string output = Run(storage + " --gps-off", "gps 45.4645 9.1901", "tap OK", "screen", "gps on", "gps 43.77 11.25", "screen");
            Assert.Contains("dialog: GPS spento\n  Il GPS è spento: vuoi attivarlo?\n  buttons: [OK] [Annulla]", output);
            Assert.Contains("intent: android.settings.LOCATION_SOURCE_SETTINGS", output);
            // A bare "txtLatitudine" line means the field is empty, because the phone prints only
            // the view's name when its text is empty.
            Assert.Contains("txtLatitudine\n", output.Split("> screen")[1]);
            Assert.Contains("txtIndirizzo: Piazza della Signoria 5,50122,Firenze", LastScreen(output));
        }

        [Fact]
        public void AnnullaOnTheGpsDialogAndEsciCloseTheApp()
        {
            // The phone exits on Annulla or Esci, so the "screen" sent after them is never echoed
            // and "process killed" is the last line.
            Assert.EndsWith("> tap Annulla\nprocess killed\n", Run(storage + " --gps-off", "tap Annulla", "screen"));
            Assert.EndsWith("> tap btnEsci\nprocess killed\n", Run(storage, "tap btnEsci", "screen"));
        }

        [Fact]
        public void TwoContactsChosenGetThePositionBySms()
        {
            // Row 2 is touched twice, which leaves it unchecked, so only rows 0 and 1 are chosen.
            // The rows are expected in name order, not in the order the contacts were added.
            string output = Run(storage, Contacts.Concat(new[] { "tap btnRubrica", "screen", "item ListaContatti 0", "item ListaContatti 2", "item ListaContatti 1",
                "item ListaContatti 2", "screen", "tap btnSeleziona", "screen", "tap btnInviaPosizione" }).ToArray());
            var screens = output.Split("> screen");
            Assert.Contains("ListaContatti\n    0: [ ] Anna-Maria Bianchi - 3470001111\n    1: [ ] Mario Rossi - 3331112222\n    2: [ ] Zeno Verdi - 0612345\n  btnSeleziona: OK", screens[1]);
            Assert.Contains("0: [x] Anna-Maria Bianchi - 3470001111\n    1: [x] Mario Rossi - 3331112222\n    2: [ ] Zeno Verdi - 0612345\n  btnSeleziona: Selezionati: 2", screens[2]);
            Assert.Contains("txtName: Anna-Maria Bianchi - Mario Rossi", screens[3]);
            Assert.Contains("btnInviaPosizione: Invia SMS\n", screens[3]);
            string position = "Io sono qui: Piazza del Duomo 1,20122,Milano. Coordinate: 45.4645,9.1901";
            // Each chosen contact gets two messages, first the position and then the download
            // text, in list order.
            Assert.Equal(new[] { $"sms to 3470001111: {position}", $"sms to 3470001111: {Download}", $"sms to 3331112222: {position}", $"sms to 3331112222: {Download}" },
                output.Split('\n').Where(line => line.StartsWith("sms")));
            Assert.Contains("toast: SMS inviato a: Anna-Maria Bianchi - Mario Rossi", output);
        }

        [Fact]
        public void SelezionaWithNothingChosenStaysAndAnnullaReturnsNoChoice()
        {
            // The toast comes before the first screen, so it is in screens[0]. Rubrica is still on
            // top afterwards, and Annulla returns with an empty name and SMS still disabled.
            var screens = Run(storage, Contacts.Concat(new[] { "tap btnRubrica", "tap btnSeleziona", "screen", "tap btnAnnulla", "screen" }).ToArray()).Split("> screen");
            Assert.Contains("toast: Nessun contratto selezionato", screens[0]);
            Assert.StartsWith("\nscreen: Rubrica", screens[1]);
            Assert.Contains("txtName\n", screens[2]);
            Assert.Contains("btnInviaPosizione: Invia SMS (disabled)", screens[2]);
        }

        [Fact]
        public void RubricaOpenedAgainShowsTheEarlierChoice()
        {
            string output = Run(storage, Contacts.Concat(new[] { "tap btnRubrica", "item ListaContatti 2", "tap btnSeleziona", "tap btnRubrica", "screen" }).ToArray());
            // Reopening Rubrica should restore the single earlier choice, row 2, along with its
            // count on the button.
            Assert.Contains("0: [ ] Anna-Maria Bianchi - 3470001111\n    1: [ ] Mario Rossi - 3331112222\n    2: [x] Zeno Verdi - 0612345\n  btnSeleziona: Selezionati: 1", LastScreen(output));
        }

        [Fact]
        public void WhatsAppGetsThePosition()
        {
            string output = Run(storage, "install com.whatsapp", "gps 45.4645 9.1901", "tap btnInviaWA");
            // The shared text is the position line, a newline, then the download text.
            Assert.Contains("intent: android.intent.action.SEND package=com.whatsapp text=Io sono qui: Piazza del Duomo 1,20122,Milano. Coordinate: 45.4645,9.1901\n" + Download, output);
        }

        // Casa at Milano, then Firenze with no alias, saved on this test's storage after one Registra cancelled.
        string SaveTwo()
        {
            // The first Registra is cancelled. The second is saved with the alias Casa typed into
            // the dialog. The Firenze fix is saved without an alias, so its row shows the address
            // as its alias.
            string output = Run(storage, "gps 45.4645 9.1901", "tap btnRegistraPosizione", "tap Annulla", "tap btnRegistraPosizione", "type dialog Casa", "tap OK", "gps 43.77 11.25", "tap btnRegistraPosizione", "tap OK", "screen");
            Assert.DoesNotContain("no view", output);
            // Splitting on the toast gives one more piece than there are toasts, so exactly two
            // saves happened and the cancelled one saved nothing.
            Assert.Equal(2, output.Split("toast: Posizione aggiunta").Length - 1);
            return LastScreen(output);
        }

        /// <summary>
        /// Row 0 uses list_selector.png and row 1 uses list_selector_alternate.png, so backgrounds
        /// alternate by row.
        /// </summary>
        const string CasaRow = "0: lr_Alias: Casa | lr_Indirizzo: Piazza del Duomo 1,20122,Milano | lr_Latitudine: 45.4645 | lr_Longitudine: 9.1901 | lr_deleteBtn | lr_InviaWhatsAPP [list_selector.png]";
        const string Firenze = "lr_Alias: Piazza della Signoria 5,50122,Firenze | lr_Indirizzo: Piazza della Signoria 5,50122,Firenze | lr_Latitudine: 43.77 | lr_Longitudine: 11.25";

        [Fact]
        public void SavedPositionsAreListedAfterARestart()
        {
            // The first check uses the screen from the run that saved the positions. The second
            // run starts on the same storage, so its rows can only come from the database.
            Assert.Contains("1: " + Firenze, SaveTwo());
            string screen = LastScreen(Run(storage, "screen"));
            Assert.Contains(CasaRow, screen);
            Assert.Contains($"1: {Firenze} | lr_deleteBtn | lr_InviaWhatsAPP [list_selector_alternate.png]", screen);
        }

        [Fact]
        public void TouchingASavedPositionOpensMaps()
        {
            SaveTwo();
            // Touching row 1 opens a map intent with Firenze's coordinates.
            Assert.Contains("intent: android.intent.action.VIEW data=geo:0,0?q=43.77,11.25\n", Run(storage, "item contactList_listView 1"));
        }

        [Fact]
        public void DeletingAPositionKeepsTheOtherInListAndDatabase()
        {
            SaveTwo();
            // The first delete is cancelled, so only the second removes anything, and exactly one
            // "Posizione eliminata" toast appears.
            string output = Run(storage, "tap lr_deleteBtn 0", "tap Annulla", "tap lr_deleteBtn 0", "tap OK", "screen");
            Assert.Contains("dialog: Eliminare la posizione?\n  buttons: [OK] [Annulla]", output);
            Assert.Single(output.Split("toast: Posizione eliminata").Skip(1));
            foreach (var screen in new[] { LastScreen(output), LastScreen(Run(storage, "screen")) })
            {
                Assert.Contains("0: " + Firenze, screen);
                // No row numbered 1 means a single row is left, both in this run and after a
                // restart.
                Assert.DoesNotContain("    1: ", screen);
            }
        }

        [Fact]
        public void ASavedPositionGoesThroughWhatsApp()
        {
            SaveTwo();
            Assert.Contains("intent: android.intent.action.SEND package=com.whatsapp text=Casa: Piazza del Duomo 1,20122,Milano. Coordinate: 45.4645,9.1901\n" + Download,
                Run(storage, "tap lr_InviaWhatsAPP 0"));
        }

        [Fact]
        public void HelperSearchesAndUpdatesTheDatabaseFile()
        {
            // Deleting the file first means the two contacts added below are the only rows, which
            // the final equality over all rows relies on.
            var file = Path.Combine("phone-data", "databases", "Posizioni.db3");
            if (File.Exists(file))
                File.Delete(file);
            var helper = new PosizioneDbHelper(new Activity());
            helper.AddNewContact(new Posizione { Alias = "Casa al mare", Indirizzo = "Via Toledo 256", Latitudine = "40.85", Longitudine = "14.26" });
            helper.AddNewContact(new Posizione { Alias = "Ufficio", Indirizzo = "Via Roma 101", Latitudine = "45.07", Longitudine = "7.68" });
            // A second helper searches for "MARE" and finds "Casa al mare". So the search ignores
            // case and reads what the first helper wrote.
            var found = Assert.Single(new PosizioneDbHelper(new Activity()).GetContactsBySearchName("MARE"));
            found.Alias = "Casa";
            found.Latitudine = "40.86";
            helper.UpdateContact(found);
            helper.DeleteContact(null);
            var cursor = helper.getContactById(found.Id);
            Assert.True(cursor.MoveToFirst());
            Assert.Equal("Casa", cursor.GetString(cursor.GetColumnIndex("Alias")));
            var all = new PosizioneDbHelper(new Activity()).GetAllContacts();
            // Only alias and latitude were changed; longitude and address keep their saved values.
            Assert.Equal(new[] { "Casa 40.86 14.26 Via Toledo 256", "Ufficio 45.07 7.68 Via Roma 101" }, all.Select(p => $"{p.Alias} {p.Latitudine} {p.Longitudine} {p.Indirizzo}"));
            // After the rename no alias contains "mare", so the search is empty.
            Assert.Empty(helper.GetContactsBySearchName("mare"));
        }
    }
}
