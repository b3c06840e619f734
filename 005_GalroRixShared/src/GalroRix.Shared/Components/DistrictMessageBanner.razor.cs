/*
 * Shows a district message in a RenriraBanner and remembers a dismissal through ISimpleSettings.
 * Each time parameters are set, CheckDistrictMesssage compares the stored text with the current
 * message and sets Dismissed. Dismissing the banner stores the current message text under one
 * shared key for 365 days. Because the key holds only the last dismissed text, a different message
 * shows again until it too is dismissed.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using GalroRix.Shared.Interfaces;
using AlreMex;

namespace GalroRix.Shared.Components;

[Authorize]
public class DistrictMessageBanner : ComponentBase
{
    /// <summary>
    /// One key serves every message; its value is the text of the last dismissed message.
    /// </summary>
    private const string BANNER_KEY = "DISTRICT_BANNER_DISMISSED";
    [Parameter] public string? DistrictMessageToPrompt { get; set; } = null;
    [Parameter] public bool CanDismiss { get; set; } = true;
    /// <summary>
    /// The banner receives this value on each render as its Dismissed parameter.
    /// </summary>
    public bool Dismissed { get; set; } = false;

    [Inject] private IDistrictInformationService DistrictInformationService { get; set; }
    [Inject] private ISimpleSettings SimpleSettings { get; set; }
    
    /// <summary>
    /// Dismissed is set before the save, so a failed save still hides the banner for this instance,
    /// and the exception is discarded.
    /// </summary>
    private async void BannerDismissedCallback(EventArgs args)
    {
        Dismissed = true;

        try
        {
            await SimpleSettings.SaveItem(BANNER_KEY, DistrictMessageToPrompt, TimeSpan.FromDays(365)).ConfigureAwait(false);
        }
        catch (Exception)
        {
        }
    }

    protected override void OnParametersSet() => CheckDistrictMesssage();

    /// <summary>
    /// OnParametersSet starts this method without awaiting it, so the first render uses the
    /// previous Dismissed value. The InvokeAsync(StateHasChanged) call at the end redraws the
    /// banner with the result.
    /// </summary>
    private async void CheckDistrictMesssage()
    {
        // With a null or empty message, the banner is not rendered at all.
        if (string.IsNullOrEmpty(DistrictMessageToPrompt))
        {
            DistrictMessageToPrompt = null;
            Dismissed = false;
        }
        else if (await SimpleSettings.ContainsKey(BANNER_KEY))
        {
            var result = await SimpleSettings.GetItem<string>(BANNER_KEY);
            // If the stored value is null, Dismissed keeps whatever value it already had.
            if (result.Setting != null)
            {
                // This is an ordinal, case-sensitive comparison. For example, stored "Snow day"
                // against a current "Snow day" gives true, while a current "snow day" or "Late
                // start" gives false and shows the banner.
                if (result.Setting.Equals(DistrictMessageToPrompt))
                {
                    Dismissed = true;
                }
                else
                {
                    Dismissed = false;
                }
            }
        }
        else
        {
            Dismissed = false;
        }

        await InvokeAsync(StateHasChanged);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (!string.IsNullOrEmpty(DistrictMessageToPrompt))
        {
            __builder.OpenComponent<global::AlreMex.Components.RenriraBanner>(0);
            __builder.AddAttribute(1, "Identifier", "districtmessage");
            __builder.AddAttribute(2, "Style", "word-wrap: anywhere;");
            __builder.AddAttribute(3, "Theme", BannerTheme.AlertGeneral);
            __builder.AddAttribute(4, "Text", DistrictMessageToPrompt);
            __builder.AddAttribute(5, "Dismissed", Dismissed);
            __builder.AddAttribute(6, "CanDismiss", CanDismiss);
            __builder.AddAttribute(7, "OnDismissedCallback", Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.EventArgs>(this, BannerDismissedCallback));
            __builder.CloseComponent();
        }
    }
}
