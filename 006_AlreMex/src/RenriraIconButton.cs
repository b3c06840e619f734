/*
 * Renders a renrira-icon-button element containing a native button whose text is the icon name,
 * styled with the ixrolia-icons class. OnParametersSet clamps DensityLevel into 1 to 5 each time
 * parameters arrive, so the density-level attribute written next to dense only ever carries a
 * value in that range. Clicks on the inner button go to OnClickCallback, and the extra Attributes
 * are applied to that button.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace AlreMex.Components
{
    public class RenriraIconButton : RenriraComponentBase
    {
        [Parameter]
        public ButtonType? ButtonType { get; set; }

        [Parameter]
        public string Slot { get; set; }

        [Parameter]
        public string Icon { get; set; }

        [Parameter]
        public string AriaLabel { get; set; }

        [Parameter]
        public EventCallback<MouseEventArgs> OnClickCallback { get; set; }

        [Parameter]
        public bool Dense { get; set; }

        /// <summary>
        /// Default sits at the top of the range that OnParametersSet enforces.
        /// </summary>
        [Parameter]
        public byte DensityLevel { get; set; } = 5;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-icon-button");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "slot", Slot);
            builder.AddAttribute(5, "dense", Dense);
            builder.AddAttribute(6, "density-level", DensityLevel);
            builder.AddMarkupContent(7, "\n    ");
            builder.OpenElement(8, "button");
            // Derived from Identifier, so "ib" gives "ib--icon-button".
            builder.AddAttribute(9, "id", Identifier + "--icon-button");
            builder.AddAttribute(10, "type", "button");
            // Gives the button an accessible name; a null AriaLabel leaves the attribute out.
            builder.AddAttribute(11, "aria-label", AriaLabel);
            builder.AddAttribute(12, "class", "ixrolia-icons");
            builder.AddAttribute(13, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnClickCallback));
            builder.AddMultipleAttributes(14, Attributes);
            builder.AddContent(15, Icon);
            builder.CloseElement();
            builder.AddMarkupContent(16, "\n");
            builder.CloseElement();
        }

        protected override void OnParametersSet()
        {
            // byte is never negative, so only 0 reaches this branch and becomes 1.
            if(DensityLevel < 1)
            {
                DensityLevel = 1;
                return;
            }

            // For example 9 becomes 5; values 1 to 5 fall through both checks unchanged.
            if(DensityLevel > 5)
            {
                DensityLevel = 5;
                return;
            }
        }
    }
}
