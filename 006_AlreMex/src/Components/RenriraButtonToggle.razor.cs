using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    /// <summary>
    /// Unlike RenriraButton there is no inner native button. The click handler and the splatted
    /// attributes sit on the renrira-button-toggle element itself.
    /// </summary>
    public class RenriraButtonToggle : RenriraComponentBase
    {
        /// <summary>
        /// Add content to the beginning of a button
        /// </summary>
        /// <remarks>
        /// You can specify the name of an icon from the icon library
        /// </remarks> 
        [Parameter]
        public string? LeadingIcon { get; set; }
        
        /// <summary>
        /// Add content to the end of a button
        /// </summary>
        /// <remarks>
        /// You can specify the name of an icon from the icon library
        /// </remarks> 
        [Parameter]
        public string? TrailingIcon { get; set; }
        
        /// <summary>
        /// The value of this component
        /// </summary>
        [Parameter]
        public string? Value { get; set; }
        
        /// <summary>
        /// Indicates whether the component is selected
        /// </summary>
        [Parameter]
        public bool Selected { get; set; }

        /// <summary>
        /// Disable the component
        /// </summary>
        [Parameter]
        public bool Disabled { get; set; }
        
        /// <summary>
        /// Creates a less-tall, more dense button and icon style
        /// </summary>
        [Parameter]
        public bool Dense { get; set; }
        
        /// <summary>
        /// The button text
        /// </summary>
        [Parameter]
        public string? Text { get; set; }
        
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

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-button-toggle");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // Splatted before value, selected, disabled, dense and onclick, so those explicit
            // values win over matching keys. Matching keys for id, class and style override the
            // earlier values.
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "value", Value);
            builder.AddAttribute(6, "selected", Selected);
            builder.AddAttribute(7, "disabled", Disabled);
            builder.AddAttribute(8, "dense", Dense);
            // Using this component as the receiver makes it re-render after the click handler
            // runs.
            builder.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallback));
            builder.AddMarkupContent(10, "\n");
            // Icons go to the leading and trailing slots and are hidden from assistive technology.
            // Each is rendered only for a non-empty name, which becomes the element text.
            if (!string.IsNullOrEmpty(LeadingIcon))
            {
                builder.AddContent(11, "        ");
                builder.OpenElement(12, "i");
                builder.AddAttribute(13, "class", "ixrolia-icons");
                builder.AddAttribute(14, "slot", "leading");
                builder.AddAttribute(15, "aria-hidden", "true");
                builder.AddContent(16, LeadingIcon);
                builder.CloseElement();
                builder.AddMarkupContent(17, "\n");
            }
            builder.AddContent(18, "    ");
            // Text and ChildContent both go to the default slot, with Text first; either may be
            // null.
            builder.AddContent(19, Text);
            builder.AddMarkupContent(20, "\n    ");
            builder.AddContent(21, ChildContent);
            builder.AddMarkupContent(22, "\n");
            if (!string.IsNullOrEmpty(TrailingIcon))
            {
                builder.AddContent(23, "        ");
                builder.OpenElement(24, "i");
                builder.AddAttribute(25, "class", "ixrolia-icons");
                builder.AddAttribute(26, "slot", "trailing");
                builder.AddAttribute(27, "aria-hidden", "true");
                builder.AddContent(28, TrailingIcon);
                builder.CloseElement();
                builder.AddMarkupContent(29, "\n");
            }
            builder.CloseElement();
        }
    }
}
