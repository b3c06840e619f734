using System.Text.RegularExpressions;
using AlreMex.Components;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using Bunit;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Pages;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using OtpNet;

namespace GalroRix.Tests;

public partial class JobTests
{
    [Fact] // 18: Account settings
    public async Task Job18_Settings_ChangedPasswordSignsIn()
    {
        var cut = await ChangePasswordAsync("Parent#2024", "Parent#2025", "Parent#2025");

        cut.WaitForAssertion(() => Assert.Contains(AppStrings.SettingsPasswordChanged, Toasts()));
        await SignInAsync("parent@example.com", "Parent#2025");
    }

    [Fact] // 18: mismatched new passwords stop on the page
    public async Task Job18_Settings_MismatchedNewPasswordsAreNotSent()
    {
        var cut = await ChangePasswordAsync("Parent#2024", "Parent#2025", "Parent#2026");

        // Equal with a one-item list means the mismatch message was the only toast, so no success
        // toast followed.
        cut.WaitForAssertion(() => Assert.Equal([AppStrings.SettingsPasswordNewConfirmMatch], Toasts()));
        // The third text field of the section is the confirmation field, the one the page marks
        // invalid.
        cut.WaitForAssertion(() => Assert.True(cut.FindAll("#settings--change-password-section renrira-text-field")[2].HasAttribute("invalid")));
        await SignInAsync("parent@example.com", "Parent#2024");
    }

    [Fact] // 18: a new e-mail waits for the code sent to it
    public async Task Job18_Settings_NewEmailTakesTheCodeSentToIt()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<Settings>();
        cut.WaitForAssertion(() => Assert.Equal("parent@example.com", cut.Find("#settings--update-profile-section input[type=email]").GetAttribute("value")));

        cut.Find("#settings--update-profile-section input[type=email]").Input("pat.parker@example.com");
        // The last word of the helper text is the example number the hint shows, a phone value the
        // page accepts.
        cut.Find("#settings--update-profile-section input[type=phone]").Input(cut.Find("#settings--update-profile-section [slot=helper-text]").TextContent.Split(' ').Last()); // the hint's example
        cut.Find("#settings--update-profile-section button").Click();
        cut.WaitForAssertion(() => Assert.Contains(JSInterop.Invocations["window.alreMexInterop.renriraDialog.open"], i => (string)i.Arguments[0]! == "settings--user-update-verification--dialog"));

        const string dialog = "settings--user-update-verification--dialog";
        var mailed = await MailedCodeAsync("pat.parker@example.com");
        InDialog(cut, dialog, "input").Input(((int.Parse(mailed) + 1) % 1_000_000).ToString("D6"));
        InDialog(cut, dialog, "footer button.tyl-button--raised").Click();
        cut.WaitForAssertion(() => Assert.Equal(AppStrings.SettingsProfileVerificationCodeMismatch, InDialog(cut, dialog, "[slot=helper-text]").TextContent));

        InDialog(cut, dialog, "input").Input(mailed);
        InDialog(cut, dialog, "footer button.tyl-button--raised").Click();
        cut.WaitForAssertion(() => Assert.Contains(AppStrings.SettingsProfileUpdateSuccessfully, Toasts()));
        await SignInAsync("pat.parker@example.com", "Parent#2024");
    }

    [Fact] // 18: two-step sign-in with an authenticator app
    public async Task Job18_Settings_AuthenticatorNeedsAValidCode()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<Settings>();
        cut.WaitForElement("#settings--mfa-select");

        var select = cut.FindComponents<RenriraSelect<string>>().Single(s => s.Instance.Identifier == "settings--mfa-select");
        // No JS runs under bunit, so the select's change callback is called directly, as its web
        // component would call it.
        await cut.InvokeAsync(() => select.Instance.JSChangeCallback("SOFTWARE_TOKEN_MFA"));
        cut.Find("#settings--change-mfa-section button").Click();

        const string dialog = "settings--mfa-update-totp--dialog";
        cut.WaitForAssertion(() => Assert.NotEmpty(InDialog(cut, dialog, "#settings--mfa-update-totp-dialog--manual-code-input").GetAttribute("value")!));

        var secret = InDialog(cut, dialog, "#settings--mfa-update-totp-dialog--manual-code-input").GetAttribute("value")!;
        var right = new Totp(Base32Encoding.ToBytes(secret)).ComputeTotp();
        // Shifted by half the range: "123456" gives "623456" and "700000" gives "200000"; "D6"
        // keeps leading zeros.
        InDialog(cut, dialog, "#settings--mfa-update-totp-dialog--verification-code input").Input(((int.Parse(right) + 500_000) % 1_000_000).ToString("D6"));
        InDialog(cut, dialog, "footer renrira-button[type=raised] button").Click();
        cut.WaitForAssertion(() => Assert.Equal(AppStrings.SettingsMfaVerifyInvalidCode, InDialog(cut, dialog, "renrira-inline-message").TextContent.Trim()));

        InDialog(cut, dialog, "#settings--mfa-update-totp-dialog--verification-code input").Input(right);
        InDialog(cut, dialog, "footer renrira-button[type=raised] button").Click();
        cut.WaitForAssertion(() => Assert.Contains(AppStrings.SettingsMfa2StepUpdated, Toasts()));
    }

    [Fact] // 19: Submit feedback
    public async Task Job19_SubmitFeedback_ThanksAndReachesSupport()
    {
        await SignInAsync("parent@example.com", "Parent#2024");
        var cut = Render<SubmitFeedback>();

        // Each select and the switch are set through their change callbacks: feedback type,
        // rating, then (after the text) contact allowed.
        await cut.InvokeAsync(() => cut.FindComponent<RenriraSelect<string>>().Instance.JSChangeCallback("Bus Location"));
        await cut.InvokeAsync(() => cut.FindComponent<RenriraSelect<int>>().Instance.JSChangeCallback(5));
        cut.Find("#submitfeedback--form-container textarea").Input("The bus map is great.");
        await cut.InvokeAsync(() => cut.FindComponent<RenriraSwitch>().Instance.JSChangeCallback(true));
        cut.Find("#submitfeedback--form-submit-button button").Click();
        // Submitting first asks for confirmation; the OK button sits in that dialog's template.
        InDialog(cut, "submitfeedback--are-you-sure", "#submitfeedback--are-you-sure-ok-btn-btn").Click();

        cut.WaitForAssertion(() => Assert.Equal(AppStrings.FeedbackSubmitted, cut.FindComponent<InformationState>().Instance.Title));
        Assert.Equal(AppStrings.FeedbackSubmittedMsgWillRespond, cut.FindComponent<InformationState>().Instance.Message);
        // Single also proves the submission was stored exactly once.
        var sent = Assert.Single(ApiStore.Feedback).Submission;
        // A tuple compares all four fields in one assertion.
        Assert.Equal(("Bus Location", 5, "The bus map is great.", true), (sent.FeedbackType, sent.Rating, sent.Feedback, sent.IsContactAllowed));
    }

    /// <summary>Settings as parent, once it has loaded the user: the current password and the new one twice typed, and Change pressed.</summary>
    private async Task<IRenderedComponent<Settings>> ChangePasswordAsync(string current, string newPassword, string confirmation)
    {
        await SignInAsync("parent@example.com", current);
        var cut = Render<Settings>();
        cut.WaitForAssertion(() => Assert.Equal("parent@example.com", cut.Find("#settings--update-profile-section input[type=email]").GetAttribute("value")));

        // The three inputs appear in order: current password, new password, confirmation.
        var fields = cut.FindAll("#settings--change-password-section input");
        fields[0].Input(current);
        fields[1].Input(newPassword);
        fields[2].Input(confirmation);
        cut.Find("#settings--change-password-section button").Click();
        return cut;
    }

    /// <summary>An element of a dialog's content (RenriraDialogTemplate renders it inside a template element; JS shows it).</summary>
    private static IElement InDialog(IRenderedComponent<IComponent> cut, string dialog, string css) =>
        ((IHtmlTemplateElement)cut.Find($"template#{dialog}")).Content.QuerySelector(css) ?? throw new ElementNotFoundException(css);

    /// <summary>The messages the page showed as toasts.</summary>
    private List<string> Toasts() =>
        [.. JSInterop.Invocations["alreMexInterop.renriraToast.show"].Select(i => (string)i.Arguments[1]!)];

    /// <summary>The stand-in's outbox page for one address (the e-mails it sent there).</summary>
    private Task<string> OutboxAsync(string to)
    {
        var http = Services.GetRequiredService<IHttpClientFactory>().CreateClient();
        http.BaseAddress = new Uri(Services.GetRequiredService<IConfiguration>()["Endpoint"]!);
        // Escaping turns '@' into %40 and '+' into %2B; an unescaped '+' in a query would be read
        // as a space.
        return http.GetStringAsync($"/connect/outbox?to={Uri.EscapeDataString(to)}");
    }

    /// <summary>The latest verification code the stand-in mailed to an address.</summary>
    private async Task<string> MailedCodeAsync(string to) =>
        Regex.Match(await OutboxAsync(to), @"verification code is (\d{6})").Groups[1].Value;
}
