/*
 * Renders a fixed skeleton placeholder for a message card, followed by one style rule. It is an
 * outlined RenriraCard with a text skeleton and a chip skeleton in the header and one text
 * skeleton in the body. It has no parameters, injections or state.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class MessageCardLoading : ComponentBase
{
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<global::AlreMex.Components.RenriraCard>(0);
        // The style rule below selects #message-card-loading--card, so it depends on this
        // Identifier value.
        __builder.AddAttribute(1, "Identifier", "message-card-loading--card");
        __builder.AddAttribute(2, "Outlined", true);
        __builder.AddAttribute(3, "HeaderContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(4, "<div><renrira-skeleton text></renrira-skeleton></div>\n        ");
            __builder2.AddMarkupContent(5, "<div><renrira-skeleton chip></renrira-skeleton></div>");
        }
        ));
        __builder.AddAttribute(6, "BodyContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
            __builder2.AddMarkupContent(7, "<div><renrira-skeleton text></renrira-skeleton></div>");
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(8, "\n\n");
        // The 100px minimum height keeps the placeholder card from collapsing to the height of its
        // few skeleton lines.
        __builder.AddMarkupContent(9, "<style>\n    #message-card-loading--card{\n        margin-top: 10px;\n        min-height:100px;\n    }\n</style>");
    }
}
