/*
 * On initialization, saves the current URI under REDIRECT_URL for five minutes and then starts
 * login through NavigateToLogin; it renders nothing. The save is awaited first, so if it throws,
 * the login navigation does not happen.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Shared.Components;

/// <summary>
/// AllowAnonymous takes precedence over Authorize, so unauthenticated users can reach this
/// component.
/// </summary>
[Authorize, AllowAnonymous]
public class RedirectToLogin : ComponentBase
{
    protected override async Task OnInitializedAsync()
    {
        await SimpleSettings.SaveItem("REDIRECT_URL", Navigation.Uri, TimeSpan.FromMinutes(5));
        Navigation.NavigateToLogin("login");
    }
    
    [Inject] private ISimpleSettings SimpleSettings { get; set; }
    [Inject] private NavigationManager Navigation { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }
}
