/*
 * Contact outcome holding only a success flag.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans
{
    public class VetContactUsResultModel
    {
        public bool IsSuccess { get; set; }
    }
}
