/*
 * Wraps ChildContent in a view custom element, writing Identifier, Class, Style and Role as
 * attributes before Attributes, so an entry there with the same name takes precedence.
 */
using Microsoft.AspNetCore.Components;

namespace AlreMex.Components
{
    public partial class RenriraView : RenriraComponentBase
    {
        [Parameter]
        public string Role { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "renrira-view");
            __builder.AddAttribute(1, "id", Identifier);
            __builder.AddAttribute(2, "class", Class);
            __builder.AddAttribute(3, "style", Style);
            // A null Role leaves the role attribute out.
            __builder.AddAttribute(4, "role", Role);
            __builder.AddMultipleAttributes(5, Attributes);
            __builder.AddMarkupContent(6, "\n    ");
            __builder.AddContent(7, ChildContent);
            __builder.AddMarkupContent(8, "\n");
            __builder.CloseElement();
        }
    }
}
