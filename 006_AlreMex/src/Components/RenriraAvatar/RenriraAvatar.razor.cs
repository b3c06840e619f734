/*
 * Renders a renrira-avatar element with the avatar settings as attributes plus optional child
 * content, with no logic on the .NET side.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraAvatar : RenriraComponentBase
    {
        /// <summary>
        /// True by default; because it is a bool attribute, setting it to false removes auto-color
        /// from the element entirely.
        /// </summary>
        [Parameter]
        public bool AutoColor { get; set; } = true;

        [Parameter]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Rendered as a numeric string, so the default gives letter-count="2".
        /// </summary>
        [Parameter]
        public int LetterCount { get; set; } = 2;

        [Parameter]
        public string Text { get; set; } = string.Empty;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-avatar");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "auto-color", AutoColor);
            builder.AddAttribute(3, "image-url", ImageUrl);
            builder.AddAttribute(4, "letter-count", LetterCount);
            builder.AddAttribute(5, "text", Text);
            builder.AddAttribute(6, "class", Class);
            builder.AddAttribute(7, "style", Style);
            // Added last, so keys in Attributes replace the id, auto-color, text, class, style and
            // other values set above.
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddMarkupContent(9, "\n    ");
            builder.AddContent(10, ChildContent);
            builder.AddMarkupContent(11, "\n");
            builder.CloseElement();
        }
    }
}
