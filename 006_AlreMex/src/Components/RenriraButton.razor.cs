/*
 * Renders a renrira-button custom element that wraps a native button, with optional icons on both
 * sides of the content and a style block after it. The outer element carries id, class, style,
 * type, disabled and slot. The inner button gets the click handler, the splatted Attributes and an
 * id built from Identifier. Disabled is written to both elements. There is no state beyond the
 * parameters, and BuildRenderTree produces the whole tree on each render.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    public class RenriraButton : RenriraComponentBase
    {
        /// <summary>
        /// The type Button to render
        /// </summary>
        [Parameter]
        public ButtonType? ButtonType { get; set; }
        
        /// <summary>
        /// A slot name.
        /// </summary>
        [Parameter]
        public string? Slot { get; set; }
        
        /// <summary>
        /// Content to render in this component
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }
        
        /// <summary>
        /// Callback to invoke when the Button is clicked
        /// </summary>
        [Parameter]
        public EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs> OnClickCallback { get; set; }
        
        /// <summary>
        /// Will display an icon before the button content
        /// </summary>
        /// <remarks>
        /// Can be the name of an icon from the icon library
        /// </remarks>
        [Parameter]
        public string? StartIcon { get; set; }
        
        /// <summary>
        /// Will display an icon after the button content
        /// </summary>
        /// <remarks>
        /// Can be the name of an icon from the icon library
        /// </remarks>
        [Parameter]
        public string? EndIcon { get; set; }
        
        /// <summary>
        /// Disable this component
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-button");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // When ButtonType is unset the value is null, and Blazor leaves a null-valued
            // attribute off the element, so the outer element gets no type at all.
            builder.AddAttribute(4, "type", ButtonType.HasValue ? EnumHelper.ToDescString(ButtonType.Value) : null);
            builder.AddAttribute(5, "disabled", Disabled);
            builder.AddAttribute(33, "slot", Slot);
            builder.AddMarkupContent(6, "\n    ");
            builder.OpenElement(7, "button");
            // The inner id is derived from the outer one. For example, an Identifier of "save"
            // gives "save-btn", which keeps the two ids distinct.
            builder.AddAttribute(8, "id", Identifier + "-btn");
            // The inner type is always "button", whatever ButtonType says, so in HTML the button
            // does not submit an enclosing form when it is clicked.
            builder.AddAttribute(9, "type", "button");
            // Clicks on the native button reach the parent through OnClickCallback, with the
            // MouseEventArgs Blazor supplies.
            builder.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallback));
            // Disabled is set on the native button as well as on the outer element, so the native
            // control itself does not take clicks while disabled.
            builder.AddAttribute(11, "disabled", Disabled);
            // Extra attributes go onto the inner button, not the outer element. They come last, so
            // an entry named id, type, onclick or disabled replaces the value written above.
            builder.AddMultipleAttributes(12, Attributes);
            builder.AddMarkupContent(13, "\n");
            // StartIcon is rendered before the content span and EndIcon after it. Each is added
            // only when non-empty, and its text goes inside an i element with the icon classes.
            if (!string.IsNullOrEmpty(StartIcon))
            {
                builder.AddContent(14, "                ");
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", "ixrolia-icons renrira-icon");
                builder.AddContent(17, StartIcon);
                builder.CloseElement();
                builder.AddMarkupContent(18, "\n");
            }
            builder.AddContent(19, "            ");
            builder.OpenElement(20, "span");
            builder.AddAttribute(21, "class", "renrira-icon-button-content");
            builder.AddContent(22, ChildContent);
            builder.CloseElement();
            builder.AddMarkupContent(23, "\n");
            if (!string.IsNullOrEmpty(EndIcon))
            {
                builder.AddContent(24, "                ");
                builder.OpenElement(25, "i");
                builder.AddAttribute(26, "class", "ixrolia-icons renrira-icon");
                builder.AddContent(27, EndIcon);
                builder.CloseElement();
                builder.AddMarkupContent(28, "\n");
            }
            builder.AddContent(29, "    ");
            builder.CloseElement();
            builder.AddMarkupContent(30, "\n");
            builder.CloseElement();
            builder.AddMarkupContent(31, "\n\n");
            // The style block is emitted on every render as a sibling after the custom element. It
            // holds the margins for the renrira-icon class and the padding for the
            // renrira-icon-button-content span used above.
            builder.AddMarkupContent(32, "<style>\n    .tyl-button--outlined .tyl-button__icon, \n    .tyl-button--raised .tyl-button__icon, \n    .tyl-button--unelevated .tyl-button__icon {\n        margin-left: -4px;\n        margin-right: 8px;\n        margin-bottom: 6px;\n    }\n    \n    .tyl-button--outlined .tyl-button__label+.tyl-button__icon, \n    .tyl-button--raised .tyl-button__label+.tyl-button__icon, \n    .tyl-button--unelevated .tyl-button__label+.tyl-button__icon {\n            margin-left: 4px;\n            margin-right: 4px;\n            margin-bottom: 6px;\n    }\n    \n    .renrira-icon{\n        margin: 0 0 4px 0;\n    }\n    \n    .renrira-icon-button-content{\n        padding: 0 8px;\n    }\n\n</style>");
        }
    }
}
