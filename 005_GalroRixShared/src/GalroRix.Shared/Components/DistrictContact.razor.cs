/*
 * Shows the district's address and contact name as centered label/value pairs, then email and call
 * buttons, and each piece appears only when its value from the injected district information
 * service is non-null. The component subscribes to the service's change event when it initializes,
 * re-renders each time that event fires, and unsubscribes on dispose. The buttons turn the stored
 * email and formatted phone into mailto: and tel: navigations through NavigationManager, with the
 * phone reduced to digits plus an optional extension.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class DistrictContact : ComponentBase, IDisposable
{
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = default!;

    /// <summary>
    /// Each call site passes a fixed sequence number so the renderer can match frames between
    /// renders, and the two button content methods continue that numbering from 23 and 29.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "text-center");
        builder.AddAttribute(2, "b-nbet8trqvz");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "id", "districtcontact--information-container");
        builder.AddAttribute(5, "b-nbet8trqvz");

        // These null checks decide which pieces appear: while the service has no information, the
        // containers render empty, and they fill in when the change event triggers a re-render.
        if (DistrictInformationService?.DistrictInformation?.Address != null)
        {
            builder.OpenComponent<RenriraLabelValue>(6);
            builder.AddComponentParameter(7, "Class", "tyl-typography");
            builder.AddComponentParameter(8, "Align", LabelValueAlignment.Center);
            builder.AddComponentParameter(9, "Identifier", "aboutinformation--address");
            builder.AddComponentParameter(10, "Label", (string)Loc["aboutAddress"]);
            builder.AddComponentParameter(11, "Value", DistrictInformationService?.DistrictInformation?.Address.ToString());
            builder.CloseComponent();
        }

        if (DistrictInformationService?.DistrictInformation?.Contact?.Name != null)
        {
            builder.OpenComponent<RenriraLabelValue>(12);
            builder.AddComponentParameter(13, "Class", "tyl-typography");
            builder.AddComponentParameter(14, "Align", LabelValueAlignment.Center);
            builder.AddComponentParameter(15, "Label", (string)Loc["aboutContactName"]);
            builder.AddComponentParameter(16, "Value", DistrictInformationService?.DistrictInformation?.Contact?.Name);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.AddMarkupContent(17, "\n    ");
        builder.OpenElement(18, "div");
        builder.AddAttribute(19, "b-nbet8trqvz");

        if (DistrictInformationService?.DistrictInformation?.Contact?.Email != null)
        {
            builder.OpenComponent<RenriraButton>(20);
            builder.AddComponentParameter(21, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, EmailDistrict));
            builder.AddAttribute(22, "ChildContent", (RenderFragment)RenderEmailButtonContent);
            builder.CloseComponent();
        }

        if (DistrictInformationService?.DistrictInformation?.Contact?.FormattedPhone != null)
        {
            builder.OpenComponent<RenriraButton>(26);
            builder.AddComponentParameter(27, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CallDistrict));
            builder.AddAttribute(28, "ChildContent", (RenderFragment)RenderCallButtonContent);
            builder.CloseComponent();
        }

        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderEmailButtonContent(RenderTreeBuilder builder)
    {
        builder.AddContent(23, (string)Loc["aboutEmailUsAt"]);
        builder.AddContent(24, " ");
        builder.AddContent(25, DistrictInformationService?.DistrictInformation?.Contact?.Email);
    }

    private void RenderCallButtonContent(RenderTreeBuilder builder)
    {
        builder.AddContent(29, (string)Loc["aboutCallUsAt"]);
        builder.AddContent(30, " ");
        builder.AddContent(31, DistrictInformationService?.DistrictInformation?.Contact?.FormattedPhone);
    }

    protected override void OnInitialized()
    {
        // The subscription made here is removed in Dispose; the handler holds a reference to this
        // component, so if it stayed attached the service could call into a disposed component.
        DistrictInformationService.DistrictInformationChanged += DistrictInformationChanged;
    }

    private void DistrictInformationChanged(object? sender, EventArgs args)
    {
        // The event may be raised outside the renderer's context, so StateHasChanged is marshalled
        // through InvokeAsync, and the returned task is discarded.
        _ = InvokeAsync(StateHasChanged);
    }

    public void Dispose()
    {
        DistrictInformationService.DistrictInformationChanged -= DistrictInformationChanged;
    }

    private void EmailDistrict()
    {
        NavigationManager.NavigateTo("mailto:" + DistrictInformationService?.DistrictInformation?.Contact?.Email, forceLoad: false);
    }

    private void CallDistrict()
    {
        // Example: "(555) 123-4567 ext. 89" splits into "(555) 123-4567 " and " 89", and stripping
        // non-digits gives tel:5551234567,89; a number without "ext." yields one part and no
        // comma.
        var numbers = DistrictInformationService?.DistrictInformation?.Contact?.FormattedPhone?.Split("ext.");
        if (numbers == null || numbers.Length < 1)
        {
            return;
        }

        var number = System.Text.RegularExpressions.Regex.Replace(numbers[0], @"\D", "") ?? string.Empty;
        // The extension is appended only when there are exactly two parts, so if a second "ext."
        // appears, only the text before the first one is dialled.
        if (numbers.Length == 2)
        {
            number += "," + System.Text.RegularExpressions.Regex.Replace(numbers[1], @"\D", "");
        }

        NavigationManager.NavigateTo("tel:" + number, forceLoad: false);
    }
}
