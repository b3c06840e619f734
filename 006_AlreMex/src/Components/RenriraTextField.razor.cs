/*
 * Renders a text-field custom element whose inner control is a textarea, a number input, an input
 * of a caller-chosen type or a plain text input, picked by the flags in that order of precedence.
 * Parameters become attributes on the outer element and on its inner parts: leading icon, control,
 * label, helper text and an optional trailing RenriraIconButton. Typing flows back through
 * OnInputChanged or OnNumberChanged, which update Text or Number and raise TextChanged or
 * NumberChanged.
 */
using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using AlreMex.Utility;

namespace AlreMex.Components
{
    public partial class RenriraTextField : RenriraComponentBase
    {
        /// <summary>
        /// Checked first: when true a textarea renders and IsNumeric and CustomInputType are
        /// ignored, so IsTextArea and IsNumeric both true still gives a textarea bound to Text.
        /// </summary>
        [Parameter]
        public bool IsTextArea { get; set; } = false;

        /// <summary>
        /// Only takes effect when IsTextArea is false; it switches the control to a number input
        /// bound to Number, with MinNumber and MaxNumber as its limits.
        /// </summary>
        [Parameter]
        public bool IsNumeric { get; set; } = false;

        /// <summary>
        /// Used only when IsTextArea and IsNumeric are both false and the string is non-empty; that
        /// input shows Text but gets no maxlength.
        /// </summary>
        [Parameter]
        public string CustomInputType { get; set; }

        /// <summary>
        /// Written as the number input's min attribute; Blazor leaves out an attribute whose value
        /// is null, so null sets no lower bound. MaxNumber works the same for max.
        /// </summary>
        [Parameter]
        public int? MinNumber { get; set; } = null;

        [Parameter]
        public int? MaxNumber { get; set; } = null;

        /// <summary>
        /// Applied as maxlength only on the textarea and the plain text input.
        /// </summary>
        [Parameter]
        public int? MaxLength { get; set; } = null;

        [Parameter]
        public string LeadingIcon { get; set; }

        [Parameter]
        public string TrailingIcon { get; set; }

        /// <summary>
        /// The trailing icon button renders only when this is true; setting TrailingIcon alone
        /// shows nothing.
        /// </summary>
        [Parameter]
        public bool HasTrailing { get; set; } = false;

        [Parameter]
        public EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs> TrailingIconOnClickCallback { get; set; }

        [Parameter]
        public string HelperText { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string Text { get; set; }

        /// <summary>
        /// Value of the number input only; OnNumberChanged changes it only when the typed text
        /// parses as an int.
        /// </summary>
        [Parameter]
        public int Number { get; set; }

        [Parameter]
        public TextFieldDensityType Density { get; set; } = TextFieldDensityType.Default;

        [Parameter]
        public TextFieldFloatLabelType FloatLabelType { get; set; } = TextFieldFloatLabelType.Auto;

        [Parameter]
        public TextFieldShapeType Shape { get; set; }

        /// <summary>
        /// Invalid and Required go on the outer element, while Disabled goes on the inner control.
        /// </summary>
        [Parameter]
        public bool Invalid { get; set; } = false;

        [Parameter]
        public bool Required { get; set; } = false;

        [Parameter]
        public bool Disabled { get; set; } = false;

        [Parameter]
        public string Placeholder { get; set; }

        /// <summary>
        /// Spread onto whichever inner control renders, after its fixed attributes; in Blazor the
        /// later attribute wins, so a key such as "type" replaces the fixed value.
        /// </summary>
        [Parameter]
        public Dictionary<string, object> InputAttributes { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// Passed as the Attributes parameter of the trailing RenriraIconButton, so it only matters
        /// when HasTrailing is true.
        /// </summary>
        [Parameter]
        public Dictionary<string, object> IconButtonAttributes { get; set; } = new Dictionary<string, object>();

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        [Parameter]
        public EventCallback<int> NumberChanged { get; set; }

        /// <summary>
        /// Sequence numbers are fixed per source position so Blazor's diff can match frames between
        /// renders; branches that don't render just skip theirs, and new frames need new unused
        /// numbers.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "renrira-text-field");
            __builder.AddAttribute(1, "id", Identifier);
            __builder.AddAttribute(2, "class", Class);
            __builder.AddAttribute(3, "style", Style);
            // Enum parameters become attribute strings through EnumHelper.ToDescString; the enums
            // carry lower-case Description strings such as "default".
            __builder.AddAttribute(4, "density", EnumHelper.ToDescString(Density));
            __builder.AddAttribute(5, "float-label-type", EnumHelper.ToDescString(FloatLabelType));
            __builder.AddAttribute(6, "shape", EnumHelper.ToDescString(Shape));
            // A bool attribute renders as a bare attribute when true and is left out when false.
            __builder.AddAttribute(7, "invalid", Invalid);
            __builder.AddAttribute(8, "required", Required);
            // Added after id, class and style, so an entry in Attributes with one of those names
            // takes precedence.
            __builder.AddMultipleAttributes(9, Attributes);
            __builder.AddMarkupContent(10, "\n");
            if (!string.IsNullOrEmpty(LeadingIcon))
            {
                __builder.AddContent(11, "        ");
                __builder.OpenElement(12, "i");
                __builder.AddAttribute(13, "class", "ixrolia-icons");
                __builder.AddAttribute(14, "slot", "leading");
                __builder.AddContent(15, LeadingIcon);
                __builder.CloseElement();
                __builder.AddMarkupContent(16, "\n");
            }
            if (IsTextArea)
            {
                __builder.AddContent(17, "        ");
                __builder.OpenElement(18, "textarea");
                __builder.AddAttribute(19, "id", Identifier + "-input");
                __builder.AddAttribute(20, "type", "text");
                __builder.AddAttribute(21, "maxlength", MaxLength);
                __builder.AddAttribute(22, "disabled", Disabled);
                __builder.AddAttribute(23, "value", Text);
                __builder.AddAttribute(24, "placeholder", Placeholder);
                // Created with this as receiver, so the component also re-renders after the
                // handler's task completes.
                __builder.AddAttribute(25, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnInputChanged));
                __builder.AddMultipleAttributes(26, InputAttributes);
                __builder.CloseElement();
                __builder.AddMarkupContent(27, "\n");
            }
            else if (IsNumeric)
            {
                __builder.AddContent(28, "            ");
                __builder.OpenElement(29, "input");
                __builder.AddAttribute(30, "id", Identifier + "-input");
                __builder.AddAttribute(31, "type", "number");
                __builder.AddAttribute(32, "disabled", Disabled);
                __builder.AddAttribute(33, "min", MinNumber);
                __builder.AddAttribute(34, "max", MaxNumber);
                __builder.AddAttribute(35, "value", Number);
                __builder.AddAttribute(36, "placeholder", Placeholder);
                __builder.AddAttribute(37, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnNumberChanged));
                __builder.AddMultipleAttributes(38, InputAttributes);
                __builder.CloseElement();
                __builder.AddMarkupContent(39, "\n");
            }
            else if (!string.IsNullOrEmpty(CustomInputType))
            {
                __builder.AddContent(40, "            ");
                __builder.OpenElement(41, "input");
                __builder.AddAttribute(42, "id", Identifier + "-input");
                __builder.AddAttribute(43, "type", CustomInputType);
                __builder.AddAttribute(44, "disabled", Disabled);
                __builder.AddAttribute(45, "value", Text);
                __builder.AddAttribute(46, "placeholder", Placeholder);
                __builder.AddAttribute(47, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnInputChanged));
                __builder.AddMultipleAttributes(48, InputAttributes);
                __builder.CloseElement();
                __builder.AddMarkupContent(49, "\n");
            }
            else
            {
                __builder.AddContent(50, "            ");
                __builder.OpenElement(51, "input");
                __builder.AddAttribute(52, "id", Identifier + "-input");
                __builder.AddAttribute(53, "type", "text");
                __builder.AddAttribute(54, "maxlength", MaxLength);
                __builder.AddAttribute(55, "disabled", Disabled);
                __builder.AddAttribute(56, "value", Text);
                __builder.AddAttribute(57, "placeholder", Placeholder);
                __builder.AddAttribute(58, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.ChangeEventArgs>(this, OnInputChanged));
                __builder.AddMultipleAttributes(59, InputAttributes);
                __builder.CloseElement();
                __builder.AddMarkupContent(60, "\n");
            }
            if (!string.IsNullOrEmpty(Label))
            {
                __builder.AddContent(61, "        ");
                __builder.OpenElement(62, "label");
                // Must match the inner control's id, Identifier plus "-input", or the label no
                // longer points at the control.
                __builder.AddAttribute(63, "for", Identifier + "-input");
                __builder.AddAttribute(64, "slot", "label");
                __builder.AddContent(65, Label);
                __builder.CloseElement();
                __builder.AddMarkupContent(66, "\n");
            }
            if (!string.IsNullOrEmpty(HelperText))
            {
                __builder.AddContent(67, "        ");
                __builder.OpenElement(68, "span");
                __builder.AddAttribute(69, "id", Identifier + "--helper-text");
                __builder.AddAttribute(70, "slot", "helper-text");
                __builder.AddContent(71, HelperText);
                __builder.CloseElement();
                __builder.AddMarkupContent(72, "\n");
            }
            if (HasTrailing)
            {
                __builder.AddContent(73, "        ");
                __builder.OpenComponent<AlreMex.Components.RenriraIconButton>(74);
                __builder.AddAttribute(75, "Identifier", Identifier + "--input-trailing-icon-button");
                __builder.AddAttribute(76, "Icon", TrailingIcon);
                // Wrapping the parent's callback with this as receiver makes a click re-render
                // this text field after the callback runs.
                __builder.AddAttribute(77, "OnClickCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, TrailingIconOnClickCallback));
                __builder.AddAttribute(78, "Attributes", IconButtonAttributes);
                __builder.CloseComponent();
                __builder.AddMarkupContent(79, "\n");
            }
            __builder.AddContent(80, "    ");
            __builder.AddContent(81, ChildContent);
            __builder.AddMarkupContent(82, "\n");
            __builder.CloseElement();
        }
    }
}
