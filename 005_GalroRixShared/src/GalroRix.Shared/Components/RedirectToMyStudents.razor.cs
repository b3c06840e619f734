/*
 * Passes "mystudents" as the login path to NavigateToLogin as soon as the component initializes,
 * and renders nothing.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;

namespace GalroRix.Shared.Components;

[Authorize]
public class RedirectToMyStudents : ComponentBase
{
    protected override async Task OnInitializedAsync()
    {
        Navigation.NavigateToLogin("mystudents");
    }

    [Inject] private NavigationManager Navigation { get; set; }
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
    }
}
