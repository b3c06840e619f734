/*
 * Signs the user out by clearing locally held district, student, form and form-response data, then
 * unregistering the default device when it has a handle, recording the sign-out state and leaving
 * the page. In a browser, it builds a logout address from the current page, passes the client id,
 * redirect and logout addresses and the response type to a JavaScript function, and then navigates
 * to the logout route. Elsewhere, it force-reloads the current address.
 */
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using System;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Threading.Tasks;
using System.Security.Claims;

namespace GalroRix.Shared.Services;

public class AuthenticationService : IAuthenticationService
{
    private IDistrictInformationService DistrictInformationService { get; set; }
    private IStudentService StudentService { get; set; }
    private IFormService FormService { get; set; }
    private IDeviceSettings DeviceSettings { get; set; }

    private INetworkService NetworkService { get; set; }

    private SignOutSessionStateManager SignOutManager { get; set; }
    private IConfiguration Configuration { get; set; }
    private NavigationManager NavigationManager { get; set; }
    private IJSRuntime JsRuntime { get; set; }

    public AuthenticationService(IDistrictInformationService districtInformationService,
        IStudentService studentService,
        IFormService formService,
        IDeviceSettings deviceSettings,
        INetworkService networkService,
        SignOutSessionStateManager signOutManager,
        IConfiguration configuration,
        NavigationManager navigationManager,
        IJSRuntime jsRuntime)
    {
        DistrictInformationService = districtInformationService;
        StudentService = studentService;
        FormService = formService;
        DeviceSettings = deviceSettings;
        NetworkService = networkService;
        SignOutManager = signOutManager;
        Configuration = configuration;
        NavigationManager = navigationManager;
        JsRuntime = jsRuntime;
    }

    public async ValueTask LogoutAsync()
    {
        // The proxy location is read before the district information is cleared, so the unregister
        // call below still has it.
        var proxyLocation = DistrictInformationService.ProxyLocation;
        // Clean up
        await DistrictInformationService.ClearDistrictInformationAsync();
        await StudentService.ClearStudents();
        await FormService.ClearFormsAsync();
        await FormService.ClearFormResponsesAsync();
        // unregister this device, if needed
        var device = await DeviceSettings.GetDefaultDeviceRegistrationAsync().WaitAsync(TimeSpan.FromSeconds(5));
        // A null registration or an empty handle skips unregistering.
        if (!string.IsNullOrEmpty(device?.Handle))
        {
            await NetworkService.UnregisterDeviceAsync(device.Handle, "handle", proxyLocation);
        }
        // Set the sign out state
        await SignOutManager.SetSignOutState();
        if (OperatingSystem.IsBrowser())
        {
            var authenticationConfig = Configuration.GetRequiredSection("Authentication").Get<AuthenticationSettings>();

            var currentUri = new Uri(NavigationManager.Uri);
            var logoutUri = currentUri.Scheme + "://" + currentUri.Host + "/authentication/logout";
            if (!currentUri.IsDefaultPort)
            {
                logoutUri = $"{currentUri.Scheme}://{currentUri.Host}:{currentUri.Port}/authentication/logout";
            }

            // These values are handed over before NavigateToLogout, so they are in place when the
            // logout request is made.
            await JsRuntime.InvokeVoidAsync("placeExtraQueryParams", "client_id", authenticationConfig.ClientId);
            await JsRuntime.InvokeVoidAsync("placeExtraQueryParams", "redirect_uri", logoutUri);
            await JsRuntime.InvokeVoidAsync("placeExtraQueryParams", "logout_uri", logoutUri);
            await JsRuntime.InvokeVoidAsync("placeExtraQueryParams", "response_type", authenticationConfig.ResponseType);

            NavigationManager.NavigateToLogout("/authentication/logout");
        }
        else
        {
            // The second argument, true, forces a full reload of the current address instead of
            // in-app routing.
            NavigationManager.NavigateTo(NavigationManager.Uri, true);
        }
    }

}
