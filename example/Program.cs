// The library's caller, as the portal's Blazor Program.cs joins it: logs in and searches schools against the portal API.
// Usage: dotnet run --project example -- <portal API address> <e-mail> <password> <school search text>
using System;
using System.Linq;
using System.Net.Http;
using Blazored.LocalStorage;
using ClockWorksClientPortal.Stubs;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using MitaLix.ClockWorksClientPortal.Client.IService.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.IService.Common.User;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.IService.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.IService.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Client.Service.Admin.Notifications;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Authentication.SSO.Discourse;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.LocalStorage;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.Schools;
using MitaLix.ClockWorksClientPortal.Client.Service.Common.User;
using MitaLix.ClockWorksClientPortal.Client.Service.Customer;
using MitaLix.ClockWorksClientPortal.Client.Service.Customer.Veterans;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.CustomerLicensing;
using MitaLix.ClockWorksClientPortal.Client.Service.Staff.UserAccount;
using MitaLix.ClockWorksClientPortal.Entity.Authentication;
using Newtonsoft.Json;

// Registers the client services in a dependency-injection container over one shared HttpClient,
// with BrowserLocalStorage serving as IJSRuntime. It then resolves them from a single scope and
// runs three steps in order: log in with the given credentials, read the authentication state, and
// print the schools that match the search text. The four command-line arguments are read by
// position, so a missing one ends the run with an IndexOutOfRangeException.
var services = new ServiceCollection();
// new Uri needs an absolute address, so a relative or malformed first argument throws
// UriFormatException before any service is built; requests that use relative paths resolve against
// this base.
services.AddSingleton(new HttpClient { BaseAddress = new Uri(args[0]) });
services.AddBlazoredLocalStorage();
// Blazored.LocalStorage gets IJSRuntime from the container, so this registration decides where
// stored items live.
services.AddSingleton<IJSRuntime, BrowserLocalStorage>();
// Default Newtonsoft settings, registered so that any service taking JsonSerializerSettings in its
// constructor can be built.
services.AddSingleton(new JsonSerializerSettings());
services.AddScoped<ILocalStorageTimeSensitiveService, LocalStorageTimeSensitiveService>();
// Registered under the abstract AuthenticationStateProvider type because that is the type resolved
// below; asking for JwtAuthenticationStateProvider directly would fail, since it is not registered
// under its own type.
services.AddScoped<AuthenticationStateProvider, JwtAuthenticationStateProvider>();
services.AddScoped<IAuthenticationService, AuthenticationService>();
services.AddScoped<IMfaAuthenticationService, MfaAuthenticationService>();
services.AddScoped<IDiscourseSSOService, DiscourseSSOService>();
services.AddScoped<INotificationTemplateService, NotificationTemplateService>();
services.AddScoped<ISchoolService, SchoolService>();
services.AddScoped<IUserAccountService, UserAccountService>();
services.AddScoped<ICreateAccountService, CreateAccountService>();
services.AddScoped<IUserAccountRequestService, UserAccountRequestService>();
services.AddScoped<IVetContactRequestFromUserService, VetContactRequestFromUserService>();
services.AddScoped<IClockWorkLicensingStatusService, ClockWorkLicensingStatusService>();
services.AddScoped<ICustomerAccountService, CustomerAccountService>();

// Scoped services come from this one scope, so every step below shares the same instances, and
// they are disposed when the program exits.
using var scope = services.BuildServiceProvider().CreateScope();
var app = scope.ServiceProvider;

var login = await app.GetRequiredService<IAuthenticationService>().LoginAsync(new LoginModel { Email = args[1], Password = args[2] });
Console.WriteLine($"Login result: {login.Result}");

var user = (await app.GetRequiredService<AuthenticationStateProvider>().GetAuthenticationStateAsync()).User;
// Lists every claim of type "role": for claims Admin and Staff the line ends roles=Admin,Staff,
// and with no such claims it ends roles=.
Console.WriteLine($"Authentication state: name={user.Identity.Name}, type={user.Identity.AuthenticationType}, roles={string.Join(",", user.FindAll("role").Select(c => c.Value))}");

// The call goes through ISchoolService, so the default maxResults declared on that interface, 10,
// is passed.
foreach (var school in await app.GetRequiredService<ISchoolService>().SearchSchoolListAsync(args[3]))
    Console.WriteLine($"School: {school.Name}");
