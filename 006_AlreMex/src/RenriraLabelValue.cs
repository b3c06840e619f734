/*
 * Renders a renrira-label-value element that puts Label and Value into its label and value slots,
 * an optional Icon into the icon slot, and ChildContent after them. Density and Align become
 * attribute strings through EnumHelper.ToDescString, while empty and ellipsis are passed as
 * booleans.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraLabelValue : RenriraComponentBase
    {
        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Value { get; set; }

        [Parameter]
        public string Icon { get; set; }

        [Parameter]
        public bool Empty { get; set; }

        [Parameter]
        public LabelValueDensity Density { get; set; }

        [Parameter]
        public LabelValueAlignment Align { get; set; }

        [Parameter]
        public bool Ellipsis { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-label-value");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // With a bool value the renderer writes the attribute as present for true and leaves
            // it out for false, so the element sees empty only when Empty is set; ellipsis works
            // the same way.
            builder.AddAttribute(4, "empty", Empty);
            builder.AddAttribute(5, "density", EnumHelper.ToDescString(Density));
            builder.AddAttribute(6, "align", EnumHelper.ToDescString(Align));
            builder.AddAttribute(7, "ellipsis", Ellipsis);
            // Added after the named attributes, so an entry with the same name, such as class,
            // replaces the earlier value.
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddMarkupContent(9, "\n");
            // A null or empty Icon emits no i element.
            if (!string.IsNullOrEmpty(Icon))
            {
                builder.AddContent(10, "        ");
                builder.OpenElement(11, "i");
                builder.AddAttribute(12, "class", "ixrolia-icons");
                builder.AddAttribute(13, "slot", "icon");
                builder.AddContent(14, Icon);
                builder.CloseElement();
                builder.AddMarkupContent(15, "\n");
            }
            builder.AddContent(16, "    ");
            builder.OpenElement(17, "span");
            builder.AddAttribute(18, "slot", "label");
            // Label and Value spans render even when null, leaving empty slots.
            builder.AddContent(19, Label);
            builder.CloseElement();
            builder.AddMarkupContent(20, "\n    ");
            builder.OpenElement(21, "span");
            builder.AddAttribute(22, "slot", "value");
            builder.AddContent(23, Value);
            builder.CloseElement();
            builder.AddMarkupContent(24, "\n    ");
            builder.AddContent(25, ChildContent);
            builder.AddMarkupContent(26, "\n");
            builder.CloseElement();
        }
    }
}
