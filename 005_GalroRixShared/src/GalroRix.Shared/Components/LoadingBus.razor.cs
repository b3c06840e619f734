/*
 * Renders a centred loading animation with an optional heading, using a localized default title
 * when an empty string is passed; the component carries the authorization attribute.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;

namespace GalroRix.Shared.Components;

[Authorize]
public class LoadingBus : ComponentBase
{
    [Parameter] public string? LoadingTitle { get; set; } = null;

    protected override void OnInitialized()
    {
        // Only an empty string is replaced with the localized "Loading" text; a null title stays
        // null, so no heading is rendered. This runs once at initialization, so an empty value set
        // later is not replaced.
        if (LoadingTitle?.Length == 0)
            LoadingTitle = Loc["Loading"];
    }

    /// <summary>
    /// Injection happens before OnInitialized runs, so the lookup above can use it.
    /// </summary>
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }
    [Parameter] public int Height { get; set; } = 150;
    [Parameter] public int Width { get; set; } = 150;

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // The outer flex div centres the inner block in both directions and fills its parent's
        // height.
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "style", "display: flex;justify-content: center;align-items: center;text-align: center;height: 100%;");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "style", "display:block;");
        __builder.OpenElement(4, "img");
        __builder.AddAttribute(5, "src", "images/bus_loading.gif");
        __builder.AddAttribute(6, "slot", "graphic");
        __builder.AddAttribute(7, "alt", "loading_bus");
        __builder.AddAttribute(8, "height", $"height:{Height}px");
        __builder.AddAttribute(9, "width", $"width:{Width}px");
        __builder.CloseElement();
        // The heading keeps fixed sequence numbers 10 to 12 whether or not it renders, so the
        // render diff stays stable.
        if (LoadingTitle != null)
        {
            __builder.OpenElement(10, "h3");
            __builder.AddAttribute(11, "class", "tyl-typography tyl-typography--title");
            __builder.AddContent(12, LoadingTitle);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
