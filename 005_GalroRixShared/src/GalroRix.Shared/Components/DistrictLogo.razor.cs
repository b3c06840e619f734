/*
 * Renders the district logo image from the injected IDistrictInformationService. It renders
 * nothing when the service, its DistrictInformation or the Logo string is null or empty. The check
 * runs on every render, so the image can appear on a later render once a logo is available.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using GalroRix;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Shared.Components;

[Authorize]
public class DistrictLogo : ComponentBase
{
    [Inject] private IDistrictInformationService DistrictInformationService { get; set; }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (!string.IsNullOrEmpty(DistrictInformationService?.DistrictInformation?.Logo))
        {
            __builder.OpenElement(0, "img");
            __builder.AddAttribute(1, "id", "hamburger-header-logo");
            __builder.AddAttribute(2, "src", DistrictInformationService.DistrictInformation?.Logo);
            // A width of 80% with auto height scales the logo to its container while keeping its
            // aspect ratio.
            __builder.AddAttribute(3, "width", "80%");
            __builder.AddAttribute(4, "height", "auto");
            __builder.AddAttribute(5, "alt", "district-logo");
            __builder.CloseElement();
        }
    }
}
