/*
 * Renders a renrira-badge custom element whose attributes mirror the component's parameters, with
 * ChildContent placed inside it. All the work happens in BuildRenderTree, and there is no state
 * beyond the parameters. Open defaults to true, so the open attribute is written unless a parent
 * sets Open to false.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraBadge : RenriraComponentBase
    {
        [Parameter]
        public bool Open { get; set; } = true;
        
        [Parameter]
        public bool Dot { get; set; }
        
        [Parameter]
        public Theme Theme { get; set; }

        [Parameter]
        public bool Positioned { get; set; }

        [Parameter]
        public bool Strong { get; set; }
        
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-badge");
            builder.AddAttribute(1, "id", Identifier);
            // Blazor writes a bool attribute only when it is true, so a false Dot, Open,
            // Positioned or Strong leaves that attribute off the element.
            builder.AddAttribute(2, "dot", Dot);
            builder.AddAttribute(3, "open", Open);
            builder.AddAttribute(4, "theme", EnumHelper.ToDescString(Theme));
            builder.AddAttribute(5, "positioned", Positioned);
            builder.AddAttribute(6, "strong", Strong);
            builder.AddAttribute(7, "style", Style);
            builder.AddAttribute(8, "class", Class);
            // Splatted Attributes come after id, class, style and the flags, so an entry with the
            // same name, such as class, replaces the value written above.
            builder.AddMultipleAttributes(9, Attributes);
            builder.AddMarkupContent(10, "\n    ");
            builder.AddContent(11, ChildContent);
            builder.AddMarkupContent(12, "\n");
            builder.CloseElement();
        }
    }
}
