/*
 * Shows an authorized about panel with the district logo, name and description from the district
 * information service, a contact block, the app and network API versions, and buttons leading to
 * terms of use and privacy pages. Versions are fetched once during initialization, while district
 * details are read live at each render. The component subscribes to the service's change event so
 * that a district update triggers a re-render, and it unsubscribes on disposal. When the service
 * has no district data, those sections are left out.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class AboutInformation : ComponentBase, IAsyncDisposable
{
    [Inject]
    private INetworkService NetworkService { get; set; }
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; }
    [Inject]
    private IDeviceSettings DeviceSettings { get; set; }
    [Inject]
    private NavigationManager NavigationManager { get; set; }
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    /// <summary>
    /// Stays empty until initialization sets it. The whole version section renders only when this
    /// is non-empty, so the network version is hidden along with it.
    /// </summary>
    private string _version { get; set; } = string.Empty;
    private string _networkVersion { get; set; } = string.Empty;

    protected override async Task OnInitializedAsync()
    {
        // The localized not-available text is set first, so a failed request or a response with no
        // content leaves this fallback in place rather than an empty value.
        _networkVersion = Loc["na"];

        _version = DeviceSettings.GetVersion(true);

        // The request targets the service's current proxy location. Because the call is awaited,
        // the first render can happen with the fallback text before it completes.
        var networkVersionResponse = await NetworkService.GetApiVersion(DistrictInformationService.ProxyLocation, true);

        if (networkVersionResponse.IsSuccessStatusCode)
        {
            // A null body and a null result from shortening both fall back to the same localized
            // text.
            _networkVersion = networkVersionResponse.Content?.ShortenVersionString() ?? Loc["na"];
        }

        // The handler is subscribed only after the version request returns, so district changes
        // raised before then do not reach this component. DisposeAsync removes this same handler.
        DistrictInformationService.DistrictInformationChanged += DistrictInformationChanged;
    }

    private void DistrictInformationChanged(object sender, EventArgs args)
    {
        // The event may be raised outside the renderer's synchronization context, so the re-render
        // goes through InvokeAsync. The returned task is not awaited.
        InvokeAsync(StateHasChanged);
    }

    private void TermsOfUseCallback()
    {
        // Navigates to an absolute external terms address. The privacy callback below works the
        // same way with its own address.
        NavigationManager.NavigateTo("https://www.renvanor.com/terms", forceLoad: false);
    }

    private void PrivacyPolicyCallback()
    {
        NavigationManager.NavigateTo("https://www.renvanor.com/privacy", forceLoad: false);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "text-center");
        // This attribute ties the element to the component's isolated stylesheet. Every element
        // here carries the same value, so new elements need it to pick up those styles.
        __builder.AddAttribute(2, "b-cm73e6tje2");
        __builder.OpenElement(3, "div");
        __builder.AddAttribute(4, "id", "aboutinformation--district-container");
        __builder.AddAttribute(5, "b-cm73e6tje2");
        // The null-conditional checks let the panel render while district data is still absent,
        // and the logo, name and description each appear independently.
        if (DistrictInformationService.DistrictInformation?.Logo != null)
        {
            __builder.OpenElement(6, "img");
            __builder.AddAttribute(7, "src", DistrictInformationService.DistrictInformation?.Logo);
            __builder.AddAttribute(8, "width", "auto");
            __builder.AddAttribute(9, "height", "100px");
            __builder.AddAttribute(10, "alt", "vendor-logo");
            __builder.AddAttribute(11, "b-cm73e6tje2");
            __builder.CloseElement();
        }

        if (DistrictInformationService?.DistrictInformation?.DistrictName is not null)
        {
            __builder.OpenElement(12, "div");
            __builder.AddAttribute(13, "class", "tyl-typography tyl-typography--headline4");
            __builder.AddAttribute(14, "b-cm73e6tje2");
            __builder.AddContent(15, DistrictInformationService?.DistrictInformation?.DistrictName);
            __builder.CloseElement();
        }
        __builder.CloseElement();
        __builder.AddMarkupContent(16, "\n    ");
        __builder.OpenElement(17, "div");
        __builder.AddAttribute(18, "class", "text-center");
        __builder.AddAttribute(19, "style", "margin-bottom:24px;");
        __builder.AddAttribute(20, "b-cm73e6tje2");
        if (DistrictInformationService?.DistrictInformation?.DistrictDescription is not null)
        {
            __builder.OpenElement(21, "p");
            __builder.AddAttribute(22, "class", "tyl-typography");
            __builder.AddAttribute(23, "b-cm73e6tje2");
            __builder.AddContent(24, DistrictInformationService?.DistrictInformation?.DistrictDescription);
            __builder.CloseElement();
        }

        // The contact block is always rendered inside the description container, with no
        // parameters passed.
        __builder.OpenComponent<DistrictContact>(25);

        __builder.CloseComponent();
        __builder.CloseElement();

        __builder.AddMarkupContent(26, "\n    ");
        __builder.OpenComponent<RenriraDivider>(27);
        __builder.CloseComponent();
        // Both labels live in this one container, so an empty app version hides the network
        // version too.
        if (!string.IsNullOrEmpty(_version))
        {
            __builder.OpenElement(28, "div");
            __builder.AddAttribute(29, "id", "aboutinformation--version-container");
            __builder.AddAttribute(30, "b-cm73e6tje2");
            __builder.OpenComponent<RenriraLabelValue>(31);
            __builder.AddComponentParameter(32, "Class", "tyl-typography");
            __builder.AddComponentParameter(33, "Align", AlreMex.LabelValueAlignment.Center);
            __builder.AddComponentParameter(34, "Label", (string)Loc["aboutVersion"]);
            __builder.AddComponentParameter(35, "Value", _version);

            __builder.CloseComponent();
            __builder.AddMarkupContent(36, "\n            ");
            __builder.OpenComponent<RenriraLabelValue>(37);
            __builder.AddComponentParameter(38, "Class", "tyl-typography");
            __builder.AddComponentParameter(39, "Align", AlreMex.LabelValueAlignment.Center);
            __builder.AddComponentParameter(40, "Label", (string)Loc["networkVersion"]);
            __builder.AddComponentParameter(41, "Value", _networkVersion);

            __builder.CloseComponent();
            __builder.CloseElement();
        }
        __builder.OpenElement(42, "div");
        __builder.AddAttribute(43, "id", "aboutinformation--terms-privacy-container");
        __builder.AddAttribute(44, "class", "text-center");
        __builder.AddAttribute(45, "b-cm73e6tje2");
        __builder.OpenComponent<RenriraButton>(46);
        // The click is bound through an event callback tied to this component, so the component
        // re-renders after the click is handled.
        __builder.AddComponentParameter(47, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, TermsOfUseCallback)));
        __builder.AddAttribute(48, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(49, Loc["aboutTerms"]);
        }
        ));
        __builder.CloseComponent();
        __builder.AddMarkupContent(50, "\n        ");
        __builder.OpenComponent<RenriraButton>(51);
        __builder.AddComponentParameter(52, "OnClickCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, PrivacyPolicyCallback)));
        __builder.AddAttribute(53, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
        {
            __builder2.AddContent(54, Loc["aboutPrivacy"]);
        }
        ));
        __builder.CloseComponent();
        __builder.CloseElement();
        __builder.CloseElement();
    }

    /// <summary>
    /// Removing the handler keeps the service from holding this component and calling
    /// StateHasChanged on it after disposal. There is no other async work, hence the completed
    /// task.
    /// </summary>
    public async ValueTask DisposeAsync()
    {
        DistrictInformationService.DistrictInformationChanged -= DistrictInformationChanged;
        await Task.CompletedTask;
    }
}
