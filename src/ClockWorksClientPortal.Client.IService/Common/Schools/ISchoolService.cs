/*
 * Contract for a text search over schools with a result cap that defaults to 10 when a call
 * through this interface omits it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools
{
    public interface ISchoolService
    {
        Task<IList<SchoolModel>> SearchSchoolListAsync(string searchText, int maxResults = 10);
    }
}
