/*
 * Renders a renrira-card custom element with up to three optional regions: a header div in the
 * header slot, an unslotted body div and a footer div in the footer slot. Each region is written
 * only when its RenderFragment is non-null, so an unused region leaves no empty div behind. The
 * card's look comes from two bool attributes, with padding on and outline off by default. There is
 * no state beyond the parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraCard : RenriraComponentBase
    {
        /// <summary>
        /// Sets whether the card is outlined, or elevated.
        /// </summary>
        [Parameter] 
        public bool Outlined { get; set; } = false;

        /// <summary>
        /// Sets whether the card has padding.
        /// </summary>
        [Parameter] 
        public bool HasPadding { get; set; } = true;
        
        /// <summary>
        /// Content to render into the card body.
        /// </summary>
        [Parameter]
        public RenderFragment? BodyContent { get; set; }

        /// <summary>
        /// Content to render into the designated card header area.
        /// </summary>
        [Parameter]
        public RenderFragment? HeaderContent { get; set; }
        
        /// <summary>
        /// Content to render to the designated card footer area.
        /// </summary>
        [Parameter]
        public RenderFragment? FooterContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-card");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "has-padding", HasPadding);
            builder.AddAttribute(5, "outlined", Outlined);
            // Splatted Attributes follow has-padding and outlined, so an entry with the same name
            // as any attribute above replaces it.
            builder.AddMultipleAttributes(6, Attributes);
            builder.AddMarkupContent(7, "\n");
            // The header div is written only when HeaderContent is given. Its fixed sequence
            // numbers let the diff match frames when the header is added or removed later.
            if (HeaderContent != null)
            {
                builder.AddContent(8, "        ");
                builder.OpenElement(9, "div");
                builder.AddAttribute(10, "slot", "header");
                builder.AddMarkupContent(11, "\n            ");
                builder.AddContent(12, HeaderContent);
                builder.AddMarkupContent(13, "\n        ");
                builder.CloseElement();
                builder.AddMarkupContent(14, "\n");
            }
            // The body div has no slot attribute, so it fills the element's default slot.
            if (BodyContent != null)
            {
                builder.AddContent(15, "        ");
                builder.OpenElement(16, "div");
                builder.AddMarkupContent(17, "\n            ");
                builder.AddContent(18, BodyContent);
                builder.AddMarkupContent(19, "\n        ");
                builder.CloseElement();
                builder.AddMarkupContent(20, "\n");
            }
            // The footer div uses the footer slot and, like the header, is written only when
            // FooterContent is non-null.
            if (FooterContent != null)
            {
                builder.AddContent(21, "        ");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "slot", "footer");
                builder.AddMarkupContent(24, "\n            ");
                builder.AddContent(25, FooterContent);
                builder.AddMarkupContent(26, "\n        ");
                builder.CloseElement();
                builder.AddMarkupContent(27, "\n");
            }
            builder.CloseElement();
        }
    }
}
