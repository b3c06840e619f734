/*
 * Shows one status banner above the live bus map, chosen from the cookie setting, the map and
 * live-update flags, the hub connection state and error, and whether active runs exist.
 * BuildRenderTree checks these in a fixed priority and hands each case to AddBanner, which builds
 * a RenriraInlineMessage with an icon slot, an optional learn-more link and an optional note. The
 * link goes through OnETADescriptionClick to the parent's ETADescriptionCallback. When cookies are
 * allowed but the map is disabled, nothing is rendered.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class BusLocationLiveHubBanner : ComponentBase
{
    #region Parameters
    [Parameter, EditorRequired]
    public bool ShouldWeGetLiveAvlUpdates { get; set; }

    [Parameter, EditorRequired]
    public bool MapEnabled { get; set; }

    [Parameter, EditorRequired]
    public bool BusLocationEnabled { get; set; }

    /// <summary>
    /// True if the selected group has at least one active run. When false, the
    /// connected banner is replaced with its no-active-runs variant.
    /// </summary>
    [Parameter, EditorRequired]
    public bool HasActiveRoutes { get; set; }

    [Parameter, EditorRequired]
    public bool ThirdPartyCookiesEnabled { get; set; }

    [Parameter, EditorRequired]
    public HubConnectionState HubConnectionState { get; set; }

    [Parameter, EditorRequired]
    public string HubConnectionError { get; set; }

    [Parameter, EditorRequired]
    public EventCallback ETADescriptionCallback { get; set; }

    [Parameter]
    public DateTime? LastUpdated { get; set; }
    #endregion

    #region Properties
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }
    #endregion

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Checked first, so a cookie block hides every other banner, even when the map is
        // disabled.
        if (!ThirdPartyCookiesEnabled)
        {
            AddBanner(builder, 0, InlineMessageTheme.Danger, Loc["BusLocationThirdPartyCookiesRequired"], "warning", true);
            return;
        }

        // Live-update banners apply only while no connection error is set; a non-empty error falls
        // through to the last check instead.
        if (ShouldWeGetLiveAvlUpdates && string.IsNullOrEmpty(HubConnectionError) && MapEnabled)
        {
            switch (HubConnectionState)
            {
                case HubConnectionState.Connected:
                    // The four branches cover every pairing of BusLocationEnabled and
                    // HasActiveRoutes. The final else is location off with active runs, which
                    // still shows a success banner for ETAs only.
                    if (BusLocationEnabled && !HasActiveRoutes)
                    {
                        AddBanner(builder, 1, InlineMessageTheme.Neutral, Loc["BusLocationConnectedNoActiveRuns"], "timer", true);
                    }
                    else if (BusLocationEnabled && HasActiveRoutes)
                    {
                        // Only this variant carries the last-update time, through
                        // GetConnectedMessage.
                        AddBanner(builder, 2, InlineMessageTheme.Success, GetConnectedMessage(), "directions_bus", true, Loc["BusLocationConnectedTapVehicleForUpdate"]);
                    }
                    else if (!BusLocationEnabled && !HasActiveRoutes)
                    {
                        AddBanner(builder, 3, InlineMessageTheme.Neutral, Loc["BusLocationEtaOnlyConnectedNoActiveRuns"], "timer", true);
                    }
                    else
                    {
                        AddBanner(builder, 4, InlineMessageTheme.Success, Loc["BusLocationEtaOnlyConnected"], "directions_bus", true, Loc["BusLocationViewCardsBelow"]);
                    }
                    break;
                case HubConnectionState.Connecting:
                    // Transient states such as connecting and reconnecting get no learn-more link.
                    AddBanner(builder, 5, InlineMessageTheme.Info, Loc["BusLocationConnecting"], "wifi", false);
                    break;
                case HubConnectionState.Reconnecting:
                    AddBanner(builder, 6, InlineMessageTheme.Warning, Loc["BusLocationReconnecting"], "signal_wifi_0_bar", false);
                    break;
                case HubConnectionState.Disconnected:
                    AddBanner(builder, 7, InlineMessageTheme.Danger, Loc["BusLocationDisconnected"], "error", true);
                    break;
            }
            return;
        }

        // Reached only when the live-update case above did not match. With live updates off, the
        // error string is ignored.
        if (!ShouldWeGetLiveAvlUpdates && MapEnabled)
        {
            AddBanner(builder, 8, InlineMessageTheme.Neutral, Loc["BusLocationNoUpdates"], "directions_bus", false);
            return;
        }

        if (ShouldWeGetLiveAvlUpdates && !string.IsNullOrEmpty(HubConnectionError) && MapEnabled)
        {
            // The raw error text becomes the message, not a localized string.
            AddBanner(builder, 9, InlineMessageTheme.Danger, HubConnectionError, "warning", true);
        }
    }

    /// <summary>
    /// Each call site in BuildRenderTree passes its own region number, 0 through 9, so switching
    /// banners changes the sequence at this level. Sequence numbers inside restart at 0 because the
    /// region scopes them.
    /// </summary>
    private void AddBanner(RenderTreeBuilder builder, int region, InlineMessageTheme theme, string message, string icon, bool showLearnMore, string? note = null)
    {
        builder.OpenRegion(region);
        builder.OpenComponent<RenriraInlineMessage>(0);
        builder.AddComponentParameter(1, "Class", "studentmap-avlupdate");
        builder.AddComponentParameter(2, "Theme", theme);
        // Icon is fixed to "bus" for every banner. The per-banner icon argument is instead the
        // text placed in the slot element below.
        builder.AddComponentParameter(3, "Icon", "bus");
        builder.AddComponentParameter(4, "Message", message);
        builder.AddAttribute(5, "ChildContent", (RenderFragment)(content =>
        {
            // The icon is inserted as raw markup; every caller here passes a literal icon name
            // such as "timer".
            content.AddMarkupContent(6, $"<i slot=\"icon\" class=\"ixrolia-icons\">{icon}</i>");
            if (showLearnMore)
            {
                content.AddMarkupContent(7, "\n");
                content.OpenElement(8, "a");
                content.AddAttribute(9, "href", "javascript:void(0)");
                // Created with this component as receiver, so it re-renders after the parent's
                // callback completes.
                content.AddAttribute(10, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, OnETADescriptionClick));
                content.AddContent(11, (string)Loc["LearnMore"]);
                content.CloseElement();
            }
            if (note != null)
            {
                content.AddMarkupContent(12, "\n");
                content.OpenElement(13, "span");
                // AddContent writes the note as text, unlike the icon markup above.
                content.AddContent(14, note);
                content.CloseElement();
            }
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }
    #endregion

    #region Methods
    private async Task OnETADescriptionClick()
    {
        await ETADescriptionCallback.InvokeAsync();
    }

    /// <summary>
    /// The connected message, followed by the last update time when one is known.
    /// </summary>
    private string GetConnectedMessage()
    {
        // The result is the connected text, plus " (label: time)" when LastUpdated has a value;
        // otherwise the plain connected text is returned. The label is the localized last-update
        // string, and the time is LastUpdated in local time, long time format of the current
        // culture.
        string message = Loc["BusLocationConnected"];
        if (LastUpdated.HasValue)
        {
            // ToLocalTime shifts a value of Unspecified kind as if it were UTC.
            message += $" ({Loc["buslocLastUpdate"]}: {LastUpdated.Value.ToLocalTime().ToLongTimeString()})";
        }
        return message;
    }
    #endregion
}
