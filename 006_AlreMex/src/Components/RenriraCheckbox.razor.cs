/*
 * Renders a checkbox wrapper element that holds a native checkbox input, an optional label and
 * child content, and keeps the input in two-way binding with Checked. Id, class, style and extra
 * attributes come from the base class. A change in the browser goes through the onchange binder
 * into the Checked setter, which then raises CheckedChanged for the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    public class RenriraCheckbox : RenriraComponentBase
    {
        //Label for this checkbox. Use "for" attribute in html label to set dependency between input and label 
        [Parameter] public string Label { get; set; }
        [Parameter] public bool Dense { get; set; } = false;
        private bool _checked = false;
        [Parameter]
        public bool Checked
        {
            get => _checked;
            set
            {
                // Skipping equal values stops a loop. When the parent echoes the raised value back
                // as a parameter, for example true after the user ticked the box, the setter
                // returns here instead of raising CheckedChanged again.
                if (_checked == value)
                    return;

                _checked = value;
                CheckedChanged.InvokeAsync(value);
            }
        }
        [Parameter] public string Value { get; set; }
        [Parameter] public string Slot { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter]
        public EventCallback<bool> CheckedChanged { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so the renderer's diff can match
            // frames between renders, and any new frame needs a number not used elsewhere in this
            // method.
            builder.OpenElement(0, "renrira-checkbox");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "slot", Slot);
            builder.AddMarkupContent(5, "\n  ");

            builder.OpenElement(6, "input");
            builder.AddAttribute(7, "id", Identifier + "-input");
            builder.AddAttribute(8, "type", "checkbox");
            builder.AddAttribute(9, "value", Value);
            // The extra attributes are added before checked and onchange. Later attributes win, so
            // those two always come from this component.
            builder.AddMultipleAttributes(10, Attributes);
            builder.AddAttribute(11, "checked", BindConverter.FormatValue(Checked));
            // The binder converts the change event's value to bool and assigns it through Checked.
            // SetUpdatesAttributeName tells the renderer that this handler updates checked, so the
            // diff stays in step with the box the user toggled.
            builder.AddAttribute(12, "onchange", EventCallback.Factory.CreateBinder(this, value => Checked = value, Checked));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(13, "\n");

            if (!string.IsNullOrEmpty(Label))
            {
                builder.AddContent(14, "    ");
                builder.OpenElement(15, "label");
                // This matches the input id built above, so Identifier "agree" gives "agree-input"
                // on both and ties the label to the input.
                builder.AddAttribute(16, "for", Identifier + "-input");
                builder.AddContent(17, Label);
                builder.CloseElement();
                builder.AddMarkupContent(18, "\n");
            }

            builder.AddContent(19, "  ");
            builder.AddContent(20, ChildContent);
            builder.AddMarkupContent(21, "\n");
            builder.CloseElement();
        }
    }
}
