/*
 * Renders a chip-set container that passes its dense, disabled, type and vertical settings as
 * attributes and places the child chips inside it. It has no interop or state of its own, and the
 * parent supplies the chips through ChildContent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;

namespace AlreMex.Components
{
    public class RenriraChipSet : RenriraComponentBase
    {
        [Parameter] public bool Dense { get; set; } = false;
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public ChipType Type { get; set; } = ChipType.Action;
        [Parameter] public bool Vertical { get; set; } = false;
        [Parameter] public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-chip-set");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "dense", Dense);
            builder.AddAttribute(5, "disabled", Disabled);
            // Type goes through the same EnumHelper.ToDescString conversion as in the chip, so a
            // set and its chips given the same ChipType carry the same attribute string.
            builder.AddAttribute(6, "type", EnumHelper.ToDescString(Type));
            builder.AddAttribute(7, "vertical", Vertical);
            // The extra attributes come after the fixed ones, so a same-named entry in Attributes
            // overrides them.
            builder.AddMultipleAttributes(8, Attributes);
            builder.AddMarkupContent(9, "\n    ");
            builder.AddContent(10, ChildContent);
            builder.AddMarkupContent(11, "\n");
            builder.CloseElement();
        }
    }
}
