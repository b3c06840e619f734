/*
 * Explains why the map is missing. It renders nothing while MapEnabled is true, and otherwise
 * shows at most one banner by priority: the hide-map flag, then stop ETAs visible, then both ETAs
 * and bus location off. With ETAs hidden but bus location visible, nothing is shown. AddBanner
 * builds the RenriraInlineMessage, and its learn-more link calls the parent's
 * ETADescriptionCallback.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class BusLocationMapFeatureBanner : ComponentBase
{
    #region Parameters
    [Parameter, EditorRequired]
    public bool MapEnabled { get; set; }

    [Parameter, EditorRequired]
    public bool StopEtaVisible { get; set; }

    [Parameter, EditorRequired]
    public bool BusLocationVisible { get; set; }

    [Parameter, EditorRequired]
    public bool IxroliaHideMap { get; set; }

    /// <summary>
    /// Optional here, unlike in the live banner; when it is left unset, clicking the link does
    /// nothing.
    /// </summary>
    [Parameter]
    public EventCallback ETADescriptionCallback { get; set; }
    #endregion

    #region Properties
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }
    #endregion

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (MapEnabled)
        {
            return;
        }

        // Takes precedence over the ETA checks and is the only banner without a learn-more link.
        if (IxroliaHideMap)
        {
            AddBanner(builder, 0, InlineMessageTheme.Warning, Loc["BusLocationIxroliaMapDisabled"], false);
            return;
        }

        if (StopEtaVisible)
        {
            AddBanner(builder, 1, InlineMessageTheme.Info, Loc["BusLocationEtaNoMap"], true);
            return;
        }

        if (!StopEtaVisible && !BusLocationVisible)
        {
            AddBanner(builder, 2, InlineMessageTheme.Info, Loc["BusLocationEtaAndMapOff"], true);
        }
    }

    /// <summary>
    /// Region numbers 0 to 2 keep each banner variant at its own sequence. Without showLearnMore,
    /// no ChildContent is passed at all, so the info icon slot is left out too.
    /// </summary>
    private void AddBanner(RenderTreeBuilder builder, int region, InlineMessageTheme theme, string message, bool showLearnMore)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<RenriraInlineMessage>(0);
        builder.AddComponentParameter(1, "Class", "studentmap-avlupdate");
        builder.AddComponentParameter(2, "Icon", "bus");
        builder.AddComponentParameter(3, "Theme", theme);
        builder.AddComponentParameter(4, "Message", message);
        if (showLearnMore)
        {
            builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
            {
                // The icon and a line break share one markup block, so the link follows the info
                // icon.
                content.AddMarkupContent(6, "<i slot=\"icon\" class=\"ixrolia-icons\">info</i>\n");
                content.OpenElement(7, "a");
                content.AddAttribute(8, "href", "javascript:void(0)");
                content.AddAttribute(9, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnETADescriptionClick));
                content.AddContent(10, (string)Loc["LearnMore"]);
                content.CloseElement();
            }));
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }
    #endregion

    #region Methods
    private async void OnETADescriptionClick()
    {
        await ETADescriptionCallback.InvokeAsync();
    }
    #endregion
}
