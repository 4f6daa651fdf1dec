/*
 * Contract that passes a Discourse SSO payload and its signature on and returns a success flag and
 * redirect URL.
 */
using System.Threading.Tasks;
using MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse;

namespace MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse
{
    public interface IDiscourseSSOService
    {
        Task<TryAuthenticateDiscourseResultModel> TryAuthenticate(string payload, string sig);
    }
}
