/*
 * Renders a row of five stars whose first Rating stars are filled and the rest outlined; for
 * example, Rating 3 fills stars one to three. In read-only mode the stars are plain icon elements.
 * Otherwise each star is an icon button, and clicking it sets Rating to that star's 1-based
 * position and raises RatingChanged with the same number.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class RatingControl : ComponentBase
{
    [Parameter, EditorRequired] public int Rating { get; set; }
    [Parameter] public EventCallback<int> RatingChanged { get; set; }
    [Parameter] public bool ReadOnly { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "rating-container");
        if (ReadOnly)
        {
            // Index i is zero-based, so i < Rating fills exactly Rating icons; a Rating of 0 or
            // less shows all outlines, and one above 5 shows all filled.
            for (int i = 0; i < 5; i++)
            {
                builder.OpenElement(2, "i");
                builder.AddAttribute(3, "class", "ixrolia-icons");
                builder.AddContent(4, i < Rating ? _starIcon : _starOutlineIcon);
                builder.CloseElement();
            }
        }
        else
        {
            for (int star = 1; star <= 5; star++)
            {
                // The copy gives each click lambda its own position. Capturing star directly would
                // make every button report 6, because the for-loop variable is shared across
                // iterations.
                var value = star;
                if (value > 1)
                {
                    builder.AddMarkupContent(5, "\n        ");
                }
                builder.OpenComponent<RenriraIconButton>(6);
                builder.AddComponentParameter(7, "Icon", value <= Rating ? _starIcon : _starOutlineIcon);
                builder.AddComponentParameter(8, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => RatingChangedHandler(value)));
                builder.CloseComponent();
            }
        }
        builder.CloseElement();
    }

    private void RatingChangedHandler(int index)
    {
        // The local value is updated before notifying, so the next render shows the click even if
        // the parent does not bind Rating back.
        Rating = index;
        RatingChanged.InvokeAsync(index);
    }

    private string _starIcon = "star";
    private string _starOutlineIcon = "star_outline";
}
