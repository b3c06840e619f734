/*
 * Renders a renrira-fab element wrapping a native button that shows an icon and an optional
 * extended label. Theme becomes a theme attribute through EnumHelper.ToDescString, mini and exited
 * pass straight through, and extended is derived from whether ExtendedText has text. Clicks on the
 * inner button go to OnClickCallback, and the extra Attributes are applied to that button instead
 * of the outer element, unlike id, class and style.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    public class RenriraFab : RenriraComponentBase
    {
        [Parameter]
        public bool Mini { get; set; }

        [Parameter]
        public bool Exited { get; set; }

        [Parameter]
        public string ExtendedText { get; set; } = "";

        /// <summary>
        /// Default icon name, rendered as the text of the i element.
        /// </summary>
        [Parameter]
        public string IxroliaIcon { get; set; } = "add";

        [Parameter]
        public FabTheme Theme { get; set; } = FabTheme.Secondary;

        [Parameter]
        public string Slot { get; set; }      

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> OnClickCallback { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-fab");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "slot", Slot);
            builder.AddAttribute(5, "theme", EnumHelper.ToDescString(Theme));
            builder.AddAttribute(6, "mini", Mini);
            // ExtendedText "" or null gives extended false and no span below; "Create" gives
            // extended true and a span holding "Create".
            builder.AddAttribute(7, "extended", !string.IsNullOrEmpty(ExtendedText));
            builder.AddAttribute(8, "exited", Exited);
            builder.AddMarkupContent(9, "\n    ");
            builder.OpenElement(10, "button");
            // Derived from Identifier, so "fab1" gives "fab1-btn".
            builder.AddAttribute(11, "id", Identifier + "-btn");
            builder.AddAttribute(12, "type", "button");
            // The click handler sits on the button, not on the host element.
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallback));
            // Extra attributes land on the button, so something like disabled affects the actual
            // button.
            builder.AddMultipleAttributes(14, Attributes);
            builder.AddMarkupContent(15, "\n        ");
            builder.OpenElement(16, "i");
            builder.AddAttribute(17, "class", "ixrolia-icons");
            builder.AddContent(18, IxroliaIcon);
            builder.CloseElement();
            builder.AddMarkupContent(19, "\n");
            // Same test as the extended attribute, so the attribute and the label span always
            // agree.
            if (!string.IsNullOrEmpty(ExtendedText))
            {
                builder.AddContent(20, "            ");
                builder.OpenElement(21, "span");
                builder.AddContent(22, ExtendedText);
                builder.CloseElement();
                builder.AddMarkupContent(23, "\n");
            }
            builder.AddContent(24, "        ");
            builder.AddContent(25, ChildContent);
            builder.AddMarkupContent(26, "\n    ");
            builder.CloseElement();
            builder.AddMarkupContent(27, "\n");
            builder.CloseElement();
        }
    }
}
