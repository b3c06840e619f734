/*
 * Renders a renrira-inline-message element whose theme attribute comes from Theme, InfoPrimary by
 * default. Icon and Title are each rendered only when non-empty, into the element's icon and title
 * slots. Message always renders in a plain div, followed by ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraInlineMessage : RenriraComponentBase
    {
        [Parameter]
        public string Message { get; set; }

        [Parameter]
        public string Title { get; set; }

        [Parameter]
        public InlineMessageTheme Theme { get; set; } 
            = InlineMessageTheme.InfoPrimary;

        [Parameter]
        public string Icon { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-inline-message");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "theme", EnumHelper.ToDescString(Theme));
            builder.AddMultipleAttributes(5, Attributes);
            builder.AddMarkupContent(6, "\n");
            // A null or empty Icon emits no i element, so the icon slot stays unfilled.
            if (!string.IsNullOrEmpty(Icon))
            {
                // Sequence numbers are fixed per source position, so this branch keeps 7 to 12
                // whether or not it runs; any edit must keep the numbers unique and increasing.
                builder.AddContent(7, "        ");
                builder.OpenElement(8, "i");
                builder.AddAttribute(9, "slot", "icon");
                builder.AddAttribute(10, "class", "ixrolia-icons");
                builder.AddContent(11, Icon);
                builder.CloseElement();
                builder.AddMarkupContent(12, "\n");
            }
            // A null or empty Title emits no title div.
            if (!string.IsNullOrEmpty(Title))
            {
                builder.AddContent(13, "        ");
                builder.OpenElement(14, "div");
                builder.AddAttribute(15, "slot", "title");
                builder.AddContent(16, Title);
                builder.CloseElement();
                builder.AddMarkupContent(17, "\n");
            }
            builder.AddContent(18, "    ");
            builder.OpenElement(19, "div");
            // Rendered unconditionally, so a null Message still yields an empty div.
            builder.AddContent(20, Message);
            builder.CloseElement();
            builder.AddMarkupContent(21, "\n    ");
            builder.AddContent(22, ChildContent);
            builder.AddMarkupContent(23, "\n");
            builder.CloseElement();
        }
    }
}
