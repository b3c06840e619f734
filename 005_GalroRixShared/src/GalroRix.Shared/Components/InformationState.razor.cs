/*
 * Renders a centered information block with an optional image, an optional h3 title and a message
 * div, each tagged with a slot attribute. The image and the title are skipped when their strings
 * are null or empty. The message div is always rendered, even when Message has no text.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class InformationState : ComponentBase
{
    [Parameter, EditorRequired] public string GraphicSVGUrl { get; set; }
    [Parameter, EditorRequired] public string Title { get; set; }
    [Parameter, EditorRequired] public string Message { get; set; }
 
    /// <summary>
    /// These are pixel sizes for the image; for example, 300 becomes the attribute value "300px".
    /// </summary>
    [Parameter] public int Height { get; set; } = 300;
    [Parameter] public int Width { get; set; } = 300;
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "text-center");
        if (!string.IsNullOrEmpty(GraphicSVGUrl))
        {
            __builder.OpenElement(2, "img");
            __builder.AddAttribute(3, "src", GraphicSVGUrl);
            __builder.AddAttribute(4, "slot", "graphic");
            // An alt attribute with no value marks the image as decorative, so screen readers skip
            // it.
            __builder.AddAttribute(5, "alt");
            __builder.AddAttribute(6, "height", $"{Height}px");
            __builder.AddAttribute(7, "width", $"{Width}px");
            __builder.CloseElement();
        }
        if (!string.IsNullOrEmpty(Title))
        {
            __builder.OpenElement(8, "h3");
            __builder.AddAttribute(9, "slot", "title");
            __builder.AddAttribute(10, "class", "tyl-typography");
            __builder.AddContent(11, Title);
            __builder.CloseElement();
        }
        // The message div is rendered unconditionally, so a null Message still leaves an empty
        // slot element.
        __builder.OpenElement(12, "div");
        __builder.AddAttribute(13, "slot", "message");
        __builder.AddAttribute(14, "class", "tyl-typography");
        __builder.AddContent(15, Message);
        __builder.CloseElement();
        __builder.CloseElement();
    }
}
