/*
 * Renders a renrira-list element carrying static, dense, indented and propagate-click flags, with
 * ChildContent inside. PropagateClick defaults to true, so propagate-click is present unless a
 * parent sets it false, while the other flags default to false and are left out.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraList : RenriraComponentBase
    {
        [Parameter]
        public bool Static { get; set; }

        [Parameter]
        public bool Dense { get; set; }

        [Parameter]
        public bool PropagateClick { get; set; } = true;

        [Parameter]
        public bool Indented { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-list");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "static", Static);
            builder.AddAttribute(5, "dense", Dense);
            builder.AddAttribute(6, "indented", Indented);
            // A bool false drops the attribute, so propagate-click disappears entirely rather than
            // being written as "false".
            builder.AddAttribute(7, "propagate-click", PropagateClick);
            // Added last, so an entry with the same name as one above replaces it.
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddMarkupContent(9, "\n    ");
            builder.AddContent(10, ChildContent);
            builder.AddMarkupContent(11, "\n");
            builder.CloseElement();
        }
    }
}
