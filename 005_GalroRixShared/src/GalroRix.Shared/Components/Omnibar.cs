/*
 * Renders the omnibar shell. The header slot holds the menu and help buttons for authenticated
 * users. The body is either a not-found page or a header area with the district message banner.
 * Both body variants can put a NavMenu in the left slot and capture its reference into _navMenu,
 * which the header's menu button then toggles. The menu button depends on _showMenuIcon, which is
 * computed once during initialization, rather than on AllowMenuIcon directly.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using GalroRix.Resources;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

public partial class Omnibar : ComponentBase
{
    /// <summary>
    /// Added as a bare attribute on each plain element so that scoped CSS rules matching this
    /// attribute apply to them.
    /// </summary>
    private const string CssScope = "b-ilkbgew01f";

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<RenriraOmnibar>(0);
        builder.AddComponentParameter(1, "Identifier", "main-omnibar");
        builder.AddComponentParameter(2, "Title", (string)Loc[nameof(AppStrings.mainTitle)]);
        builder.AddComponentParameter(3, "Slot", "header");
        // This render fragment runs when RenriraOmnibar renders its content; for unauthenticated
        // users it emits nothing.
        builder.AddAttribute(4, "ChildContent", (RenderFragment)(header =>
        {
            if (UserAuthenticated)
            {
                if (_showMenuIcon)
                {
                    header.OpenComponent<RenriraOmnibarMenuButton>(5);
                    header.AddComponentParameter(6, "Identifier", "hamburger-btn");
                    // _navMenu is set only when a NavMenu is rendered, so the null-conditional
                    // makes the click a no-op when AllowNavMenu is false or before the reference
                    // is captured.
                    header.AddComponentParameter(7, "OnMenuClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => _navMenu?.ToggleNavMenu()));
                    header.CloseComponent();
                }
                if (AllowInfoIcon)
                {
                    header.OpenElement(8, "renrira-omnibar-help-button");
                    header.AddAttribute(9, "slot", "action");
                    header.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, HelpButonClick));
                    header.AddAttribute(11, CssScope);
                    header.CloseElement();
                }
            }
        }));
        builder.CloseComponent();

        // The two body variants use distinct sequence numbers, so toggling ShowNotFound makes the
        // diff build a new NavMenu instance and capture its reference again.
        if (ShowNotFound)
        {
            // In not-found mode the nav and the NotFound component share one main element, and no
            // district banner is shown.
            builder.OpenElement(12, "main");
            builder.AddAttribute(13, "id", "omnibar--body");
            builder.AddAttribute(14, "slot", "body");
            builder.AddAttribute(15, CssScope);
            if (AllowNavMenu && UserAuthenticated)
            {
                builder.OpenElement(16, "nav");
                builder.AddAttribute(17, "slot", "body-left");
                builder.AddAttribute(18, CssScope);
                builder.OpenComponent<NavMenu>(19);
                builder.AddComponentReferenceCapture(20, value => _navMenu = (NavMenu)value);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.OpenElement(21, "div");
            builder.AddAttribute(22, "id", "omnibar--body-right");
            builder.AddAttribute(23, "slot", "body-right");
            builder.AddAttribute(24, CssScope);
            builder.OpenComponent<NotFound>(25);
            builder.CloseComponent();
            builder.CloseElement();
            builder.CloseElement();
        }
        else
        {
            if (AllowNavMenu && UserAuthenticated)
            {
                builder.OpenElement(26, "nav");
                builder.AddAttribute(27, "slot", "body-left");
                builder.AddAttribute(28, CssScope);
                builder.OpenComponent<NavMenu>(29);
                builder.AddComponentReferenceCapture(30, value => _navMenu = (NavMenu)value);
                builder.CloseComponent();
                builder.CloseElement();
            }
            builder.OpenElement(31, "div");
            builder.AddAttribute(32, "slot", "body-header");
            builder.AddAttribute(33, CssScope);
            // The body-header div is always emitted and stays empty for unauthenticated users.
            if (UserAuthenticated)
            {
                builder.OpenComponent<DistrictMessageBanner>(34);
                builder.AddComponentParameter(35, "DistrictMessageToPrompt", DistrictMessage);
                builder.CloseComponent();
            }
            builder.CloseElement();
        }
    }
}
