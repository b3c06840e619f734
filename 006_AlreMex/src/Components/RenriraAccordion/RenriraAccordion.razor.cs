/*
 * Renders a renrira-accordion custom element whose attributes and child content come straight from
 * the parameters, with no other logic on the .NET side.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraAccordion : RenriraComponentBase
    {
        [Parameter]
        public string PanelSelector { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-accordion");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "panel-selector", PanelSelector);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "class", Class);
            // Added after id, panel-selector, style and class, so a key in Attributes with the
            // same name replaces that value.
            builder.AddMultipleAttributes(5, Attributes);
            builder.AddMarkupContent(6, "\n    ");
            builder.AddContent(7, ChildContent);
            builder.AddMarkupContent(8, "\n");
            builder.CloseElement();
        }
    }
}
