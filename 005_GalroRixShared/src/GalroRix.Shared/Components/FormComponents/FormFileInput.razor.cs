/*
 * Renders no file input at all. It always shows an information panel with an error graphic, titled
 * and worded from the FormFileInputOops and FormFileInputDoesNotExist strings. It reads nothing
 * from the form control, so Value and Valid are never changed by it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Models.Forms;
using Microsoft.AspNetCore.Authorization;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public class FormFileInput : FormComponentBase<string?>
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
                    __builder.OpenComponent<GalroRix.Shared.Components.InformationState>(0);
                    __builder.AddComponentParameter(1, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg");
                    // Both texts are looked up through Loc, which this component inherits from its
                    // base.
                    __builder.AddComponentParameter(2, "Title", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((Loc["FormFileInputOops"])));
                    __builder.AddComponentParameter(3, "Message", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>((Loc["FormFileInputDoesNotExist"])));
                    __builder.CloseComponent();

    }
}
