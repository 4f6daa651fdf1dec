/*
 * Outcome of TryAuthenticate: a success flag and a URL to redirect to.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse
{
    public class TryAuthenticateDiscourseResultModel
    {
        public bool IsSuccess { get; set; }
        public string RedirectUrl { get; set; }
    }
}
