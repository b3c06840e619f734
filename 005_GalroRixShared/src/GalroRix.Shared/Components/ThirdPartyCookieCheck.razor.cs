using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Microsoft.JSInterop;
using GalroRix.Resources;

namespace GalroRix.Shared.Components;

[Authorize]
public class ThirdPartyCookieCheck : ComponentBase, IAsyncDisposable
{
    internal const string COOKIE_CHECK_PAGE = "/api/CookieCheck";

    private IJSObjectReference _module;

    /// <summary>
    /// Cookies are assumed enabled until the script first reports a value.
    /// </summary>
    private bool _thirdPartyCookiesEnabled = true;

    [Inject]
    private IConfiguration Configuration { get; set; }
    [Inject]
    private IJSRuntime JsRuntime { get; set; }
    [Inject]
    private ILogger<ThirdPartyCookieCheck> Logger { get; set; }
    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; }

    [Parameter]
    public bool DebugMode { get; set; } = false;

    /// <summary>
    /// An url for the third party cookie check site,
    /// should be in the form,
    /// https://host/api/CookieCheck.
    /// If not set will try the GetDefaultThirdPartyCookieCheckUrl method
    /// to calculate the url using the Web API.
    /// </summary>
    [Parameter]
    public string ThirdPartyCookiesUrl { get; set; } = null;

    /// <summary>
    /// This is called every time a new value is found
    /// and tells the program whether the cookies are enabled.
    /// </summary>
    [Parameter]
    public EventCallback<bool> OnThirdPartyCookieStatusUpdated { get; set; }

    /// <summary>
    /// Is the JS module loaded.
    /// </summary>
    internal bool ModuleLoaded { get; private set; } = false;

    protected override async Task OnInitializedAsync()
    {
        // A whitespace-only parameter counts as unset.
        if (string.IsNullOrWhiteSpace(ThirdPartyCookiesUrl))
        {
            ThirdPartyCookiesUrl = GetDefaultThirdPartyCookieCheckUrl();
        }

        // Without a URL nothing is imported, the iframe never renders and the status callback
        // never fires.
        if (!string.IsNullOrWhiteSpace(ThirdPartyCookiesUrl) && _module == null)
        {
            string parentUrl;
            _module = await JsRuntime.InvokeAsync<IJSObjectReference>("import", "./_content/GalroRix.Shared/Components/ThirdPartyCookieCheck.razor.js");
            // A relative or malformed URL makes this constructor throw.
            var uri = new Uri(ThirdPartyCookiesUrl);
            parentUrl = uri.GetLeftPart(UriPartial.Authority);
            await _module.InvokeVoidAsync("initialize", DotNetObjectReference.Create(this), nameof(UpdateIsThirdPartyCookiesEnabledFromJS), parentUrl, DebugMode);
            // This is set only after initialize returns, so the iframe is not rendered until the
            // script has been set up.
            ModuleLoaded = true;
        }
    }

    /// <summary>
    /// Uses the Endpoint section of the configuration file plus the Cookie Check page
    /// to create a URL for the third party cookie check console.
    /// </summary>
    internal string GetDefaultThirdPartyCookieCheckUrl()
    {
        var endpoint = Configuration.GetValue<string>("Endpoint");
        if (!string.IsNullOrEmpty(endpoint))
        {
            // Endpoint must be an absolute URI or this constructor throws.
            var domain = new Uri(endpoint);
            return new Uri(domain, COOKIE_CHECK_PAGE).ToString();
        }
        return string.Empty;
    }

    [JSInvokable]
    public async Task UpdateIsThirdPartyCookiesEnabledFromJS(bool newValue)
    {
        if (DebugMode)
        {
            var message = $"{nameof(UpdateIsThirdPartyCookiesEnabledFromJS)} - new value = {newValue}";
            Logger.LogDebug(message);
            Console.WriteLine(message);
        }

        _thirdPartyCookiesEnabled = newValue;
        // The callback fires on every report, even when the value has not changed.
        await OnThirdPartyCookieStatusUpdated.InvokeAsync(newValue);
    }

    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
    {
        if (ModuleLoaded)
        {
            __builder.OpenElement(0, "iframe");
            __builder.AddAttribute(1, "id", "thirdPartyFrame");
            __builder.AddAttribute(2, "src", ThirdPartyCookiesUrl);
            // The frame is hidden unless debugging.
            __builder.AddAttribute(3, "style", "display: " + (DebugMode ? "block" : "none") + ";");
            __builder.CloseElement();

            if (DebugMode)
            {
                __builder.OpenElement(4, "div");
                __builder.AddAttribute(5, "id", "thirdPartyCookiesEnabled");
                __builder.AddMarkupContent(6, "\n            Third party cookies are: ");
                __builder.AddContent(7, _thirdPartyCookiesEnabled ? "Enabled" : "Disabled");
                __builder.CloseElement();
            }
        }
    }

    /// <summary>
    /// Cleans up the JS objects that may have been created during initialization.
    /// </summary>
    async ValueTask IAsyncDisposable.DisposeAsync()
    {
        if (_module is not null)
        {
            try
            {
                await _module.DisposeAsync();
            }
            catch (JSDisconnectedException)
            {
                // The JSRuntime side may routinely be gone already if the reason we're disposing is that
                // the client disconnected.This is not an error.
            }
        }
    }
}
