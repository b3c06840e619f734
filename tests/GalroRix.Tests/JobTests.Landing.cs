/*
 * Tests for the landing and sign-in pages: the GetApp redirect by user agent, the language select,
 * the versions shown at login, signing in after another user logs out, and the outcomes of
 * resending a confirmation e-mail. GetApp reads navigator.userAgent through JS interop, which
 * RenderGetApp stubs per test. The resend tests go through ResendConfirmationAsync, which clicks
 * through the login page and awaits each step. The language test changes process-wide culture
 * defaults and puts them back in finally.
 */
using System.Globalization;
using System.Text.Json;
using AlreMex.Components;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Components.LandingComponents;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Pages;
using GalroRix.Shared.Pages.LandingPages;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;

namespace GalroRix.Tests;

public partial class JobTests
{
    /// <summary>
    /// Each phone user agent is expected to lead to its own store URL.
    /// </summary>
    [Theory] // 1: Landing, get the app: a phone goes to its store
    [InlineData("Mozilla/5.0 (Linux; Android 14; Pixel 8) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/126.0 Mobile Safari/537.36", "https://play.google.com/store/apps/details?id=com.renvanor.galrorix")]
    [InlineData("Mozilla/5.0 (iPhone; CPU iPhone OS 17_5 like Mac OS X) AppleWebKit/605.1.15 (KHTML, like Gecko) Version/17.5 Mobile/15E148 Safari/604.1", "https://apps.apple.com/us/app/my-ride-k-12/id6443848115")]
    public void Job01_GetApp_SendsAPhoneToItsStore(string userAgent, string store)
    {
        RenderGetApp(userAgent);

        // The redirect has already happened by the end of the render, so it is checked without
        // waiting.
        Assert.Equal(store, NavigationManager.Uri);
    }

    [Fact] // 1: a desktop browser (Chromium's user agent holds "AppleWebKit") continues on the web
    public void GetApp_DesktopChromium_OffersContinueOnWeb()
    {
        // This user agent contains AppleWebKit, like the iPhone one, but neither iPhone nor
        // Android, and the page shows its fallback heading.
        var cut = RenderGetApp("Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/156.0.0.0 Safari/537.36");

        Assert.Equal("We were unable to detect what platform you are on, but that's okay!", cut.Find("h1").TextContent);
        // The page's only button continues on the web, to /login.
        cut.Find("renrira-button button").Click();
        Assert.Equal("http://localhost/login", NavigationManager.Uri);
    }

    [Fact]
    public async Task LandingLanguageSelect_SavesTheLocaleAndSwitchesTheCulture()
    {
        // The select changes the default thread cultures for the whole process, so they are saved
        // here and restored in finally; otherwise later tests would run in fr-CA.
        var (culture, uiCulture) = (CultureInfo.DefaultThreadCurrentCulture, CultureInfo.DefaultThreadCurrentUICulture);
        try
        {
            var select = Render<LandingLanguageSelect>().FindComponent<RenriraSelect<string>>();
            await select.InvokeAsync(() => select.Instance.JSChangeCallback("fr-CA"));

            // The locale is stored as JSON, with the code in its Setting property.
            Assert.Equal("fr-CA", JsonDocument.Parse(LocalStorage["CURRENT_LOCALE"]).RootElement.GetProperty("Setting").GetString());
            Assert.Equal("fr-CA", CultureInfo.DefaultThreadCurrentUICulture?.Name);
        }
        finally
        {
            (CultureInfo.DefaultThreadCurrentCulture, CultureInfo.DefaultThreadCurrentUICulture) = (culture, uiCulture);
        }
    }

    [Fact] // 2: Sign in
    public void Job02_Login_ShowsTheAppAndApiVersions()
    {
        var cut = Render<AuthenticationLogin>();

        // The second label-value is the API version, which arrives after loading, hence the wait.
        cut.WaitForAssertion(() => Assert.Equal("2.4.1+7c3e9f", cut.FindAll("renrira-label-value [slot=value]")[1].TextContent));
        Assert.Equal([AppStrings.aboutVersion, AppStrings.networkVersion], cut.FindAll("renrira-label-value [slot=label]").Select(l => l.TextContent));
        // The app version is 2.0.0, optionally followed by + and six hex digits, as in
        // 2.0.0+7c3e9f.
        Assert.Matches(@"^2\.0\.0(\+[0-9a-f]{6})?$", cut.Find("renrira-label-value [slot=value]").TextContent);
    }

    [Fact] // 2: Sign in after another user's Log Out, that user having signed in without a district
    public async Task Job02_SignIn_NextUserAfterALogOutLandsOnMyStudents()
    {
        // The first user has no district, so sign-in stops at /selectdistrict before that user
        // logs out.
        await StartSigningInAsync("newparent@example.com", "Welcome#2024");
        WaitFor(() => Assert.Equal("http://localhost/selectdistrict", NavigationManager.Uri));
        (await StartSignedInAsync("newparent@example.com", "Welcome#2024")).WaitForComponent<SelectDistrict>();
        await Services.GetRequiredService<IAuthenticationService>().LogoutAsync();

        // The next user has to land on My Students with their students, not on /selectdistrict.
        await StartSigningInAsync("parent@example.com", "Parent#2024");
        var app = await StartSignedInAsync("parent@example.com", "Parent#2024");

        app.WaitForAssertion(() => Assert.Equal(["Emma Parker", "Noah Parker"], StudentNames(app.FindComponent<MyStudents>())));
        Assert.Equal("http://localhost/mystudents", NavigationManager.Uri);
    }

    [Fact] // 3: Resend the confirmation e-mail
    public async Task Job03_ResendConfirmation_SendsToAnUnconfirmedUser()
    {
        var cut = await ResendConfirmationAsync("pending@example.com");

        Assert.Equal(AppStrings.ResendConfirmationResent, cut.Find("[slot=title]").TextContent);
    }

    [Fact]
    public async Task ResendConfirmation_UnknownAddress_ShowsUnableToSendAndRetryBringsBackTheForm()
    {
        var cut = await ResendConfirmationAsync("nobody@example.com");

        Assert.Equal(AppStrings.ResendConfirmationFailedToSend, cut.Find("[slot=message]").TextContent);
        // Retry brings back the form, whose heading is Resend Email Confirmation.
        await cut.Find("#resendconfemail--retry-button-btn").ClickAsync(new MouseEventArgs());
        Assert.Equal("Resend Email Confirmation", cut.Find("h4").TextContent);
    }

    [Fact]
    public async Task ResendConfirmation_FourthSendIn15Minutes_IsRefusedAsTooMany()
    {
        var network = Services.GetRequiredService<INetworkService>();
        // Three sends go straight through INetworkService and each succeeds, so the send made
        // through the page is the fourth.
        for (var i = 0; i < 3; i++)
        {
            Assert.True((await network.ResendConfirmationEmailAsync("pending@example.com")).IsSuccessStatusCode);
        }

        var cut = await ResendConfirmationAsync("pending@example.com");

        Assert.Equal(AppStrings.ResendConfirmationLimitReachedError, cut.Find("[slot=message]").TextContent);
    }

    /// <summary>From the login page: Resend Confirmation Email, type the address, Submit (awaited to the end of the send).</summary>
    private async Task<IRenderedComponent<AuthenticationLogin>> ResendConfirmationAsync(string email)
    {
        var cut = Render<AuthenticationLogin>();
        cut.WaitForElement("renrira-label-value"); // the page has loaded the API version: no render of its own to come
        // Each step is awaited, so the send has finished before the result is read.
        await cut.Find("#authentication-resend-conf--button-btn").ClickAsync(new MouseEventArgs());
        await cut.Find("renrira-text-field input").InputAsync(email);
        await cut.Find("[slot=body] renrira-button button").ClickAsync(new MouseEventArgs());
        return cut;
    }

    /// <summary>GetApp in a browser whose navigator.userAgent is <paramref name="userAgent"/>.</summary>
    private IRenderedComponent<GetApp> RenderGetApp(string userAgent)
    {
        // Each call to navigator.userAgent returns the given string.
        JSInterop.Setup<string>("navigator.userAgent").SetResult(userAgent);
        return Render<GetApp>();
    }
}
