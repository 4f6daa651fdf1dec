/*
 * Three strings: a hash, its id, and its date as text.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Authentication
{
    public class HashContextModel
    {
        public string HashId { get; set; }
        public string Hash { get; set; }
        public string HashDateStr { get; set; }
    }
}
