/*
 * Renders an empty divider element that carries only the caller's attributes. It derives from
 * ComponentBase directly and has no id, class or style parameters.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;

namespace AlreMex.Components
{
    public class RenriraDivider : ComponentBase
    {
        /// <summary>
        /// This starts as an empty dictionary, so with no attributes passed the element renders
        /// bare.
        /// </summary>
        [Parameter] public Dictionary<string, object> Attributes { get; set; } = new Dictionary<string, object>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-divider");
            builder.AddMultipleAttributes(1, Attributes);
            builder.CloseElement();
        }
    }
}
