/*
 * Renders a view-switcher custom element around ChildContent, sending the selected Index and the
 * animation's Description string as attributes; this class doesn't pick or hide children itself.
 */
using Microsoft.AspNetCore.Components;

namespace AlreMex.Components
{
    public partial class RenriraViewSwitcher : RenriraComponentBase
    {
        [Parameter]
        public int Index { get; set; }

        /// <summary>
        /// Not initialized, so it holds member 0, AnimationType.None, whose Description is "none".
        /// </summary>
        [Parameter]
        public AnimationType AnimationType { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "renrira-view-switcher");
            __builder.AddAttribute(1, "class", Class);
            __builder.AddAttribute(2, "style", Style);
            __builder.AddAttribute(3, "index", Index);
            __builder.AddAttribute(4, "animation-type", EnumHelper.ToDescString(this.AnimationType));
            __builder.AddMultipleAttributes(5, Attributes);
            __builder.AddMarkupContent(6, "\n    ");
            __builder.AddContent(7, ChildContent);
            __builder.AddMarkupContent(8, "\n");
            __builder.CloseElement();
        }
    }
}
