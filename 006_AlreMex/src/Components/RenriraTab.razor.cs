/*
 * Renders a `renrira-tab` element whose attributes mirror the parameters, with the child content
 * placed inside. It has no script interop and keeps no state of its own.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraTab : RenriraComponentBase
    {
        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool Active { get; set; }

        [Parameter]
        public bool Stretch { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        /// <summary>
        /// Defaults to true, so `focus-on-activate` is emitted as true unless the parent passes
        /// false.
        /// </summary>
        [Parameter]
        public bool FocusOnActivate { get; set; } = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-tab");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "disabled", Disabled);
            builder.AddAttribute(5, "active", Active);
            builder.AddAttribute(6, "stretch", Stretch);
            builder.AddAttribute(7, "focus-on-activate", FocusOnActivate);
            // Extra attributes are added after the named ones, so under Blazor's last-wins rule an
            // entry with the same name, such as `class`, replaces the value set above.
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddMarkupContent(9, "\n    ");
            builder.AddContent(10, ChildContent);
            builder.AddMarkupContent(11, "\n");
            builder.CloseElement();
        }
    }
}
