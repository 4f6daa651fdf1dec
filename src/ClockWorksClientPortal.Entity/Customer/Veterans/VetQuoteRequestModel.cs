/*
 * Quote request with the same shape as the contact form: email and message.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans
{
    public class VetQuoteRequestModel
    {
        public string Email { get; set; }
        public string Message { get; set; }
    }
}
