/*
 * One school search result, holding only its name, which Program prints.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Common
{
    public class SchoolModel
    {
        public string Name { get; set; }
    }
}
