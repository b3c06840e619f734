/*
 * Renders an icon button with a RenriraBadge beside it and forwards clicks to the parent's
 * OnIconButtonClick callback. The Icon string is rendered as the text of an i element carrying the
 * icon font class. The badge shows BadgeText, and BadgeTheme and Positioned pass straight through
 * to the badge.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class IconButtonWithBadge : ComponentBase
{
    [Parameter] public string? Identifier { get; set; }
    [Parameter] public Theme BadgeTheme { get; set; } = Theme.Error;
    [Parameter] public bool Positioned { get; set; } = true;
    [Parameter] public string BadgeText { get; set; } = string.Empty;
    [Parameter] public EventCallback OnIconButtonClick { get; set; }
    [Parameter] public string Icon { get; set; } = "acount_launcher";

    protected override void OnInitialized()
    {
        // A missing Identifier is replaced with a random GUID string, so each such instance gets a
        // distinct value.
        Identifier ??= Guid.NewGuid().ToString();
        base.OnInitialized();
    }
    
    /// <summary>
    /// Awaits the parent callback first and then requests a re-render of this component. An unset
    /// OnIconButtonClick completes immediately, so in that case the click only re-renders the
    /// component.
    /// </summary>
    private async Task IconButtonClick()
    {
        await OnIconButtonClick.InvokeAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "renrira-icon-button");
        // The handler sits on the outer element, which also contains the badge, so clicks on the
        // badge trigger it as well.
        __builder.AddAttribute<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(1, "onclick", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, IconButtonClick));
        __builder.OpenElement(2, "renrira-button");
        __builder.AddAttribute(3, "class", "tyl-icon-button mdc-ripple-upgraded-unbounded mdc-ripple-upgraded");
        __builder.OpenElement(4, "i");
        __builder.AddAttribute(5, "class", "ixrolia-icons");
        __builder.AddContent(6, Icon);
        __builder.CloseElement();
        __builder.CloseElement();
        __builder.AddMarkupContent(7, "\n    ");
        // An empty BadgeText, the default, still renders the badge component, just with no
        // content.
        __builder.OpenComponent<global::AlreMex.Components.RenriraBadge>(8);
        __builder.AddAttribute(9, "Theme", BadgeTheme);
        __builder.AddAttribute(10, "Positioned", Positioned);
        __builder.AddAttribute(11, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddContent(12, BadgeText);
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
    }
}
