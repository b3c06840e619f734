/*
 * Renders a toolbar custom element and puts each of the three optional fragments in its own div
 * tagged with the start, center or end slot. A fragment left null produces no div at all, so a
 * toolbar given only EndContent has a single child div.
 */
using Microsoft.AspNetCore.Components;

namespace AlreMex.Components
{
    public partial class RenriraToolbar : RenriraComponentBase
    {
        /// <summary>
        /// Written as the toolbar's own slot attribute, so a parent custom element can place it in
        /// a named slot; null leaves the attribute out.
        /// </summary>
        [Parameter]
        public string Slot { get; set; }

        /// <summary>
        /// Rendered as a bare inverted attribute when true and omitted when false.
        /// </summary>
        [Parameter]
        public bool Inverted { get; set; } = false;

        [Parameter]
        public RenderFragment StartContent { get; set; }

        [Parameter]
        public RenderFragment CenterContent { get; set; }

        [Parameter]
        public RenderFragment EndContent { get; set; }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "renrira-toolbar");
            __builder.AddAttribute(1, "id", Identifier);
            __builder.AddAttribute(2, "class", Class);
            __builder.AddAttribute(3, "style", Style);
            __builder.AddAttribute(4, "inverted", Inverted);
            __builder.AddAttribute(5, "slot", Slot);
            __builder.AddMultipleAttributes(6, Attributes);
            __builder.AddMarkupContent(7, "\n");
            // The slot names sit on the wrapper divs, so the fragments' own markup needs no slot
            // attribute.
            if (StartContent != null)
            {
                __builder.AddContent(8, "        ");
                __builder.OpenElement(9, "div");
                __builder.AddAttribute(10, "slot", "start");
                __builder.AddContent(11, StartContent);
                __builder.CloseElement();
                __builder.AddMarkupContent(12, "\n");
            }
            if (CenterContent != null)
            {
                __builder.AddContent(13, "        ");
                __builder.OpenElement(14, "div");
                __builder.AddAttribute(15, "slot", "center");
                __builder.AddContent(16, CenterContent);
                __builder.CloseElement();
                __builder.AddMarkupContent(17, "    \n");
            }
            if (EndContent != null)
            {
                __builder.AddContent(18, "        ");
                __builder.OpenElement(19, "div");
                __builder.AddAttribute(20, "slot", "end");
                __builder.AddContent(21, EndContent);
                __builder.CloseElement();
                __builder.AddMarkupContent(22, "\n");
            }
            __builder.CloseElement();
        }
    }
}
