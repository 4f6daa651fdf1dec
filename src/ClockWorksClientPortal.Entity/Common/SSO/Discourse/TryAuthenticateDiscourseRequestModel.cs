/*
 * Request body carrying the payload and signature strings that TryAuthenticate takes.
 */
namespace MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse
{
    public class TryAuthenticateDiscourseRequestModel
    {
        public string Payload { get; set; }
        public string Sig { get; set; }
    }
}
