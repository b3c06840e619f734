using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace GalroRix.Shared.Components;

[Authorize]
public class Footer : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "slot", "body-footer");
        builder.AddAttribute(2, "class", "text-center");
        builder.AddAttribute(3, "b-p2lbmlh54u");
        // OperatingSystem.IsBrowser is true when running under WebAssembly in a browser.
        if (OperatingSystem.IsBrowser())
        {
            builder.OpenComponent<CopyrightInformation>(4);
            builder.CloseComponent();
        }
        builder.CloseElement();
    }
}
