/*
 * Plain record for one saved place: database Id, label, text coordinates and address.
 */
namespace IoSonoQui
{
    public class Posizione
    {
        public int Id { get; set; }
        public string Alias { get; set; }
        public string Latitudine { get; set; }
        public string Longitudine { get; set; }
        public string Indirizzo { get; set; }
    }
}
