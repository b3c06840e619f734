/*
 * Renders a fixed skeleton placeholder card while real data loads. It builds one outlined
 * RenriraCard whose header, body and footer fragments hold only renrira-skeleton elements, then
 * emits a style block that sizes and places them. It takes no parameters, injects nothing and
 * keeps no state, so every render produces the same markup.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace GalroRix.Shared.Components;

[Authorize]
public class BusLocationStudentCardLoading : ComponentBase
{
    /// <summary>
    /// The integer passed to each builder call is a sequence number the renderer uses to match
    /// elements between renders. The numbers must stay unique and in source order within this
    /// method, so a new element needs a new number rather than a reused one.
    /// </summary>
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        // OpenComponent starts a component, so the AddAttribute calls that follow set this card's
        // parameters until the matching CloseComponent.
        __builder.OpenComponent<global::AlreMex.Components.RenriraCard>(0);
        __builder.AddAttribute(1, "Outlined", true);
        // The style rules below float the two name skeletons left in an 80% wide container, and
        // the avatar with its caption right at 18% width. The negative margins pull the avatar
        // toward the card's top right corner.
        __builder.AddAttribute(2, "HeaderContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(3, "<div id=\"buslocation-loading--skeleton-header-container\"><div id=\"buslocation-loading--skeleton-name-container\"><renrira-skeleton text class=\"buslocation-loading--skeleton-fname\"></renrira-skeleton>\n                <renrira-skeleton text class=\"buslocation-loading--skeleton-lname\"></renrira-skeleton></div>\n            <div id=\"buslocation-loading--skeleton-avatar-container\"><renrira-skeleton avatar class=\"buslocation-loading--skeleton-avatar\"></renrira-skeleton>\n                <renrira-skeleton text class=\"buslocation-loading--skeleton-avatar-description\"></renrira-skeleton></div></div>");
        }
        ));
        // The body holds one button-shaped skeleton 300px wide, centered by the flex rule on its
        // container.
        __builder.AddAttribute(4, "BodyContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(5, "<div id=\"buslocation-loading--skeleton-fields-container\"><div><renrira-skeleton class=\"buslocation-loading--skeleton-fields\" button></renrira-skeleton></div></div>");
        }
        ));
        // This container id starts with "buslocation--loading" rather than
        // "buslocation-loading--", and its style rule uses exactly that spelling, so renaming one
        // requires renaming the other.
        __builder.AddAttribute(6, "FooterContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(7, "<div id=\"buslocation--loading-skeleton-buttons-container\"><renrira-skeleton class=\"buslocation-loading--skeleton-buttons\" button></renrira-skeleton></div>");
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\n\n\n");
        // The style element is emitted as ordinary markup after the card, so its rules apply to
        // the whole document rather than only to this component.
        __builder.AddMarkupContent(9, "<style>\n    #buslocation-loading--skeleton-header-container{\n        display: inline;\n    }\n    \n    #buslocation-loading--skeleton-avatar-container{\n        float: right;\n        width: 18%;\n        margin-right: -28px;\n        margin-top: -8px;\n    }\n    \n    #buslocation-loading--skeleton-name-container{\n        float: left; \n        width: 80%;\n    }\n\n    .buslocation-loading--skeleton-avatar{\n        height:50px;\n        width:50px;\n        margin-right: -8px;\n    }\n    \n    .buslocation-loading--skeleton-avatar-description{\n        height:10px;\n        width:60%;\n    }\n    \n    .buslocation-loading--skeleton-fname{\n        height:30px;\n        width:38%;\n    }\n    \n    .buslocation-loading--skeleton-lname{\n        height:30px;\n        width:38%;\n    }\n    \n    #buslocation-loading--skeleton-field-grid{\n        display: grid; \n        grid-template-columns: auto auto; \n        gap:16px;\n    }\n    \n    #buslocation-loading--skeleton-fields-container{\n        display: flex;\n        justify-content: center;\n        gap: 5%;\n    }\n    \n    .buslocation-loading--skeleton-fields{\n        height: 15px;\n        width: 300px;\n    }\n    \n    #buslocation--loading-skeleton-buttons-container{\n        display:flex;\n        justify-content: space-around;\n        gap: 5%;\n    }\n    \n    .buslocation-loading--skeleton-buttons{\n        width:144px;\n        margin:8px 0;\n    }\n</style>");
    }
}
