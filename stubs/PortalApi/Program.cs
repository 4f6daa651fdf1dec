// Stand-in for the ClockWorks portal's web API, which is not part of this project and cannot be had. It answers the routes that
// the client service library calls, doing the real work on an in-memory state seeded from data.json, with the secrets and the
// token lifetime from its settings (appsettings.json or the command line). "Sending" a notification prints one line.
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading;
using ClockWorksClientPortal.Stubs.PortalApi;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using MitaLix.ClockWorksClientPortal.Entity.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Authentication.Mfa;
using MitaLix.ClockWorksClientPortal.Entity.Common.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Authentication;
using MitaLix.ClockWorksClientPortal.Entity.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Entity.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Entity.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.UserAccount;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
var settings = builder.Configuration;
var tokenKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(settings["TokenKey"]));
var tokenLifetime = TimeSpan.FromMinutes(settings.GetValue("TokenLifetimeMinutes", 60));
var tokenHandler = new JwtSecurityTokenHandler { MapInboundClaims = false };
var data = JsonSerializer.Deserialize<PortalData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var gate = new SemaphoreSlim(1);
var app = builder.Build();

PortalUser FindUser(string email) => data.Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

string IssueToken(PortalUser user, string authType)
    => tokenHandler.WriteToken(new JwtSecurityToken(
        claims: user.Roles.Select(role => new Claim("role", role)).Append(new Claim("unique_name", user.Email)).Append(new Claim("auth_type", authType)),
        expires: DateTime.UtcNow.Add(tokenLifetime),
        signingCredentials: new SigningCredentials(tokenKey, SecurityAlgorithms.HmacSha256)));

PortalUser Caller(HttpRequest request, string authType)
{
    var header = request.Headers.Authorization.ToString();

    if (!header.StartsWith("Bearer "))
        return null;

    try
    {
        var principal = tokenHandler.ValidateToken(header.Substring(7), new TokenValidationParameters { IssuerSigningKey = tokenKey, ValidateIssuer = false, ValidateAudience = false }, out _);
        return principal.HasClaim("auth_type", authType) ? FindUser(principal.FindFirst("unique_name")?.Value) : null;
    }
    catch (Exception)
    {
        return null;
    }
}

// Routes of a group answer 401 unless the bearer token is valid and of the group's type; the handlers find its user in Items.
RouteGroupBuilder Group(string authType) => app.MapGroup("").AddEndpointFilter(async (context, next) =>
{
    var user = Caller(context.HttpContext.Request, authType);

    if (user == null)
        return Results.Unauthorized();

    context.HttpContext.Items["user"] = user;
    return await next(context);
});

PortalUser CurrentUser(HttpContext context) => (PortalUser)context.Items["user"];

string NewCode() => RandomNumberGenerator.GetInt32(1000000).ToString("D6");

string Hmac(string secretName, string text) => Convert.ToHexStringLower(HMACSHA256.HashData(Encoding.UTF8.GetBytes(settings[secretName]), Encoding.UTF8.GetBytes(text)));

void Send(string to, object by, string what) => Console.WriteLine($"[sent] to {to} by {by}: {what}");

void SendEmailVerification(PortalUser user)
{
    var issued = DateTime.UtcNow.ToString("o");
    user.HashId = Guid.NewGuid().ToString("N");
    Send(user.Email, "Email", $"e-mail verification userId={user.UserId} hashId={user.HashId} hash={Hmac("HashSecret", user.HashId + issued)} hashIssuedDateTime={issued} redirectUri={user.RedirectUri}");
}

CreateUserAccountRequestResultModel RequestAccount(string email, string password, string redirectUri)
{
    if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password) || FindUser(email) != null)
        return new CreateUserAccountRequestResultModel();

    var user = new PortalUser { UserId = Guid.NewGuid(), UserAccountRequestId = Guid.NewGuid(), Email = email, Password = password, RedirectUri = redirectUri };
    data.Users.Add(user);
    SendEmailVerification(user);
    return new CreateUserAccountRequestResultModel { IsSuccess = true, UserAccountRequestId = user.UserAccountRequestId };
}

void MapVeteranRequest<TRequest>(string route, Func<TRequest, string> email) => app.MapPost("user/va/VetContactRequestFromUser/" + route, (TRequest req) =>
{
    if (string.IsNullOrWhiteSpace(email(req)))
        return new VetContactUsResultModel();

    data.VeteranRequests.Add(req);
    Console.WriteLine($"[veterans] {route}: {JsonSerializer.Serialize(req)}");
    return new VetContactUsResultModel { IsSuccess = true };
});

LicensingOrganizationWithSupportExpiryDateModel WithExpiry(PortalOrganization org)
    => new LicensingOrganizationWithSupportExpiryDateModel { OrganizationId = org.OrganizationId, OrganizationName = org.OrganizationName, SupportExpiryDate = org.SupportExpiryDate };

app.Use(async (context, next) =>
{
    await gate.WaitAsync();

    try
    {
        await next();
    }
    finally
    {
        gate.Release();
    }
});

var mfa = Group("Mfa");
var web = Group("Bearer");

app.MapPost("common/authentication/bearertoken/tryauthenticate", (LoginModel login) =>
{
    var user = FindUser(login.Email);

    if (user == null || user.Password != login.Password)
        return new LoginResult { Result = eUserAuthenticationResultTypeModel.Failed_InvalidCredentials };

    return user.UserAccountRequestId == null
        ? new LoginResult { Result = eUserAuthenticationResultTypeModel.Success, AccessToken = IssueToken(user, "Mfa") }
        : new LoginResult { Result = eUserAuthenticationResultTypeModel.UserAccountIsPending, AccessToken = IssueToken(user, "Pending") };
});

mfa.MapPost("common/authentication/mfanotification/trysendmfacode", (HttpContext context, SendMfaNotificationCodeReqModel req) =>
{
    var user = CurrentUser(context);
    user.MfaCode = NewCode();
    Send(user.Email, req.NotificationMethod, "MFA code " + user.MfaCode);
    return true;
});

mfa.MapPost("common/authentication/mfanotification/verifymfacode", (HttpContext context, VerifyMfaCodeReqModel req) =>
{
    var user = CurrentUser(context);

    if (user.MfaCode == null || user.MfaCode != req.VerificationCode)
        return new MfaCodeVerificationResultModel { Result = eUserAuthenticationResultTypeModel.Failed_InvalidCredentials };

    user.MfaCode = null;
    return user.Blocked
        ? new MfaCodeVerificationResultModel { Result = eUserAuthenticationResultTypeModel.Failed_UserBlocked, AccessToken = IssueToken(user, "Blocked") }
        : new MfaCodeVerificationResultModel { Result = eUserAuthenticationResultTypeModel.Success, AccessToken = IssueToken(user, "Bearer") };
});

web.MapGet("authentication/renewaccesstoken", (HttpContext context)
    => new RenewWebAppAccessTokenResult { IsSuccess = true, WebAppAccessToken = IssueToken(CurrentUser(context), "Bearer") });

foreach (var route in new[] { "changeuseraccountpassword", "forcechangeuseraccountpassword" })
{
    web.MapPost("common/user/useraccount/" + route, (HttpContext context, ChangeUserAccountPasswordRequestModel req) =>
    {
        var user = CurrentUser(context);

        if (user.Password != req.OldPassword)
            return new ChangePasswordResultModel();

        user.Password = req.NewPassword;
        return new ChangePasswordResultModel { IsSuccess = true, AccessToken = IssueToken(user, "Bearer") };
    });
}

app.MapPost("common/user/useraccount/forgotuserpasswordinitiate", (ForgotUserPasswordInitiateRequestModel req) =>
{
    var user = FindUser(req.Email);

    if (user == null)
        return new ForgotUserPasswordInitiateResultModel();

    user.ResetCode = NewCode();
    Send(user.Email, req.NotificationType, "one-time password reset code " + user.ResetCode);
    return new ForgotUserPasswordInitiateResultModel { IsSuccess = true };
});

app.MapPost("common/user/useraccount/forgotuserpasswordreset", (ForgotUserPasswordResetRequestModel req) =>
{
    var user = FindUser(req.Email);

    if (user?.ResetCode == null || user.ResetCode != req.OTP)
        return new ForgotUserPasswordResetResultModel();

    user.Password = req.NewPassword;
    user.ResetCode = null;
    return new ForgotUserPasswordResetResultModel { IsSuccess = true };
});

web.MapPost("common/auth/sso/discourse/tryauthenticate", (HttpContext context, TryAuthenticateDiscourseRequestModel req) =>
{
    if (!string.Equals(Hmac("DiscourseSecret", req.Payload ?? ""), req.Sig, StringComparison.OrdinalIgnoreCase))
        return new TryAuthenticateDiscourseResultModel();

    var query = QueryHelpers.ParseQuery(Encoding.UTF8.GetString(Convert.FromBase64String(req.Payload)));
    var user = CurrentUser(context);
    var sso = Convert.ToBase64String(Encoding.UTF8.GetBytes(QueryString.Create(new Dictionary<string, string>
    {
        ["nonce"] = query["nonce"],
        ["email"] = user.Email,
        ["external_id"] = user.UserId.ToString(),
        ["username"] = user.Email.Split('@')[0]
    }).Value.Substring(1)));

    return new TryAuthenticateDiscourseResultModel
    {
        IsSuccess = true,
        RedirectUrl = QueryHelpers.AddQueryString(query["return_sso_url"], new Dictionary<string, string> { ["sso"] = sso, ["sig"] = Hmac("DiscourseSecret", sso) })
    };
});

web.MapGet("admin/notifications/NotificationTemplate/template", (eStudentNotificationsModel id) => data.NotificationTemplates.GetValueOrDefault(id));

web.MapPost("admin/notifications/notificationtemplate/updatenotificationtemplate", (NotificationTemplateUpdateReqModel req) =>
{
    data.NotificationTemplates[req.Notification] = req.Template;
});

app.MapGet("common/schools/school/search", (string searchText, int maxResults)
    => data.Schools.Where(s => s.Name.Contains(searchText ?? "", StringComparison.OrdinalIgnoreCase)).Take(maxResults));

MapVeteranRequest<VetContactUsRequestModel>("contactus", req => req.Email);
MapVeteranRequest<VetQuoteRequestModel>("quote", req => req.Email);
MapVeteranRequest<VetSignupForAlertsRequestModel>("signup", req => req.Email);

web.MapGet("staff/licensing/clockworklicensingstatus/orgsall", () => data.Organizations.Select(WithExpiry));

web.MapGet("staff/licensing/clockworklicensingstatus/orgs", (string searchText, int maxResults)
    => data.Organizations.Where(o => o.OrganizationName.Contains(searchText ?? "", StringComparison.OrdinalIgnoreCase)).Take(maxResults).Select(WithExpiry));

web.MapGet("staff/licensing/clockworklicensingstatus/licenses/orgid/{organizationId:guid}", (Guid organizationId)
    => data.Organizations.FirstOrDefault(o => o.OrganizationId == organizationId) is PortalOrganization org
        ? Results.Ok(new ClockWorkLicenseOrgBaseWithLicensesModel { OrganizationId = org.OrganizationId, OrganizationName = org.OrganizationName, Licenses = org.Licenses })
        : Results.NotFound());

app.MapPost("user/useraccount/useraccountrequest/createuseraccountrequest", (CreateAccountRequestModel req) => RequestAccount(req.Email, req.Password, null));

app.MapPost("user/useraccount/useraccountrequest/createuseraccountrequestfromurl", (CreateAccountRequestFromUrlModel req) => RequestAccount(req.Email, req.Password, req.RedirectUri));

app.MapPost("user/useraccount/useraccountrequest/resendemailverification", (ResendEmailVerificationRequestModel req) =>
{
    var user = data.Users.FirstOrDefault(u => u.UserAccountRequestId == req.UserAccountRequestId);

    if (user == null)
        return Results.NotFound();

    user.RedirectUri = req.RedirectUri ?? user.RedirectUri;
    SendEmailVerification(user);
    return Results.Ok();
});

app.MapPost("user/useraccount/createaccount/createstudentuseraccount", (HttpRequest request, CreateAccountModel req) =>
{
    var headers = request.Headers;
    var user = data.Users.FirstOrDefault(u => u.UserAccountRequestId != null && u.UserId == req.UserId && u.HashId == headers["hashId"].ToString());

    if (user == null || headers.Authorization != "ServerSecretHash" || headers["hashUsage"] != "EmailVerification"
        || headers["serverHash"] != Hmac("HashSecret", user.HashId + headers["hashIssuedDateTime"]))
        return Results.BadRequest();

    user.UserAccountRequestId = null;
    user.HashId = null;
    user.Roles.Add("Customer");
    return Results.Ok(user.UserId);
});

web.MapGet("staff/useraccount/customeraccount/accounts", ()
    => data.Users.Where(u => u.Roles.Contains("Customer")).Select(u => new UserAccountInfoModel { UserAccountId = u.UserId, Email = u.Email }));

web.MapGet("staff/useraccount/customeraccount/registrations", ()
    => data.Users.Where(u => u.UserAccountRequestId != null).Select(u => new PendingUserAccountRequestModel { UserAccountRequestId = u.UserAccountRequestId.Value, Email = u.Email }));

web.MapPut("staff/useraccount/customeraccount/remove", (PendingUserAccountRequestIdModel req) =>
{
    data.Users.RemoveAll(u => u.UserAccountRequestId == req.UserAccountRequestId);
});

app.Run();
