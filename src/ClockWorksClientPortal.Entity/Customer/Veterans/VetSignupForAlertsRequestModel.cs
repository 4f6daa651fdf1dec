/*
 * Alert sign-up request holding only an email address.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans
{
    public class VetSignupForAlertsRequestModel
    {
        public string Email { get; set; }
    }
}
