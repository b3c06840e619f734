/*
 * Renders a renrira-linear-progress element that forwards Determinate, Progress and Buffer as
 * attributes and wraps ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace AlreMex.Components
{
    public class RenriraLinearProgress : RenriraComponentBase
    {
        [Parameter]
        public bool Determinate { get; set; }

        [Parameter]
        public float Progress { get; set; }

        [Parameter]
        public float Buffer { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-linear-progress");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "determinate", Determinate);
            // Progress and Buffer are passed as given; no range is checked or clamped here.
            builder.AddAttribute(5, "progress", Progress);
            builder.AddAttribute(6, "buffer", Buffer);
            builder.AddMultipleAttributes(7, Attributes);
            builder.AddMarkupContent(8, "\n    ");
            builder.AddContent(9, ChildContent);
            builder.AddMarkupContent(10, "\n");
            builder.CloseElement();
        }
    }
}
