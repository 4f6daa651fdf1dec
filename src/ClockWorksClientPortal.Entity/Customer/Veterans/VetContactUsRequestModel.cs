/*
 * Contact submission: the sender's email and the message text.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans
{
    public class VetContactUsRequestModel
    {
        public string Email { get; set; }
        public string Message { get; set; }
    }
}
