/*
 * Code-behind for a modal page that takes an email address and asks INetworkService to resend a
 * confirmation email. The address is captured from the entry into _email and checked when the
 * button is clicked. The form is then swapped for a shared status area showing loading, success or
 * error. A semaphore serializes clicks. On success the page waits three seconds and closes itself;
 * on failure it leaves the error and a retry button visible. Theme-dependent colors are applied
 * from app resources each time the page appears.
 */
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;

namespace GalroRix.Mobile;

public partial class ResendConfirmationPage : ContentPage
{
    private readonly ILogger<LoginPage> _logger;
    /// <summary>
    /// Single-slot gate so only one resend runs at a time; a tap that cannot acquire it within
    /// BUTTON_LOCK_WAIT_TIME milliseconds is dropped with no feedback.
    /// </summary>
    private readonly SemaphoreSlim _buttonLock = new (1);
    private const int BUTTON_LOCK_WAIT_TIME = 500;
    /// <summary>
    /// Updated only by OnEntryCompleted, not on each keystroke; OnAppearing clears it, so the entry
    /// must be completed again before validation can pass.
    /// </summary>
    private string _email = string.Empty;
    private bool _isDark;
    private Color _defaultColor;

    public ResendConfirmationPage()
    {
        InitializeComponent();
        _logger = MauiProgram.Services.GetRequiredService<ILogger<LoginPage>>();
    }
    private void OnEntryCompleted(object sender, EventArgs e)
    {
        _email = ((Entry)sender).Text;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        _email = string.Empty;
        LoginStatusBarBehavior.StatusBarColor = Application.Current?.Resources["DarkBackgroundColor"] as Color
                                                ?? Colors.Black;
        LoginStatusBarBehavior.StatusBarStyle = CommunityToolkit.Maui.Core.StatusBarStyle.LightContent;
        // Read once per appearance; SetColors depends on _isDark, so this must run before it.
        _isDark = Application.Current?.RequestedTheme == AppTheme.Dark;
        EmailEntry.Focus();
        SetColors();
    }

    private async void BackButton_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopModalAsync();
    }

    private async void ResendConfirmationButton_Clicked(object sender, EventArgs e)
    {
        HideEntryError();
        // Yields so the hidden error label can render before the lock wait and network work
        // continue.
        await Task.Yield();
        // False when another click still holds the lock after 500 ms, in which case the handler
        // does nothing.
        var buttonLock = await _buttonLock.WaitAsync(BUTTON_LOCK_WAIT_TIME);
        if (buttonLock)
        {
            var networkServices = MauiProgram.Services.GetRequiredService<INetworkService>();
            // Tells the finally block whether the error and retry views are showing, so it does
            // not restore the form over them.
            var errorShown = false;
            try
            {
                // This early return still runs the finally block with errorShown false, so the
                // form controls are re-shown and the lock released, while ErrorLabel keeps its
                // message.
                if (string.IsNullOrWhiteSpace(_email) ||
                    !_email.IsValidEmail())
                {
                    ResendConfirmationWelcomeLabel.IsVisible = true;
                    ResendConfirmationInfoLabel.IsVisible = true;
                    EmailEntry.IsVisible = true;
                    EmailEntryLabelAsterisk.IsVisible = true;
                    ErrorLabel.IsVisible = true;
                    ShowEntryError(AppStrings.ResendConfirmationInvalidEmailMessage);
                    return;
                }
                // The form is hidden before the await so it cannot be edited or resubmitted while
                // the request is pending.
                EmailEntryLabel.IsVisible = false;
                EmailEntry.IsVisible = false;
                ResendConfirmationButton.IsVisible = false;
                EmailEntryLabelAsterisk.IsVisible = false;
                ResendConfirmationWelcomeLabel.IsVisible = false;
                ResendConfirmationInfoLabel.IsVisible = false;
                ShowLoading();
                var response = await networkServices.ResendConfirmationEmailAsync(_email, true);
                if (response.IsSuccessStatusCode)
                {
                    ShowSuccess();
                    // The success message stays for 3000 ms before the modal closes; the lock is
                    // held throughout, so taps in this window are dropped.
                    await Task.Delay(3000);
                    await Navigation.PopModalAsync();
                    return;
                } 
                // A non-success status code is handled like an exception: error view plus retry,
                // with the lock released in finally.
                errorShown = true;
                ShowError();
                ShowRetry();
            }
            catch (Exception exception)
            {
                errorShown = true;
                ShowError();
                ShowRetry();
                _logger.LogError(exception, "Error resending confirmation email");
            }
            finally
            {
                // Reached after success, once the page has been popped, and after the validation
                // return.
                if (!errorShown)
                {
                    HideLoadingSuccessError();
                    ResendConfirmationWelcomeLabel.IsVisible = true;
                    ResendConfirmationInfoLabel.IsVisible = true;
                    EmailEntryLabel.IsVisible = true;
                    EmailEntry.IsVisible = true;
                    ResendConfirmationButton.IsVisible = true;
                }
                // Released on every path that acquired the lock, including exceptions, so later
                // clicks can proceed.
                _buttonLock.Release();
            }
        }
    }

    private void SetColors()
    {
        // Light theme uses DarkPrimaryTextColor, else Black; dark theme uses PrimaryTextColor,
        // else White.
        _defaultColor = !_isDark ? Application.Current?.Resources["DarkPrimaryTextColor"] as Color ?? Colors.Black : Application.Current?.Resources["PrimaryTextColor"] as Color ?? Colors.White;
        BackButtonTintColorBehavior.TintColor = _defaultColor;
        BackToLoginLabel.TextColor = _defaultColor;
        // Unlike the _defaultColor lookups, these use direct casts with no fallback, so each named
        // resource must exist and be a Color.
        ResendConfirmationPageContentPage.BackgroundColor = _isDark ? (Color)Application.Current?.Resources["SurfaceColor"] : (Color)Application.Current?.Resources["DarkSurfaceColor"];
        ResendConfirmationWelcomeLabel.TextColor = _defaultColor;
        ResendConfirmationInfoLabel.TextColor = _defaultColor;
        EmailEntryLabel.TextColor = _defaultColor;
        EmailEntry.TextColor = _defaultColor;
        EmailEntry.BackgroundColor = _isDark ? (Color)Application.Current?.Resources["DarkPrimaryTextColor"] : (Color)Application.Current?.Resources["PrimaryTextColor"];
        ResendConfirmationButton.TextColor = (Color)Application.Current?.Resources["DarkPrimaryTextColor"];
        ResendConfirmationButton.BackgroundColor = (Color)Application.Current?.Resources["PrimaryColor"];
        RetryButton.BackgroundColor = (Color)Application.Current?.Resources["PrimaryColor"];
        RetryButton.TextColor = (Color)Application.Current?.Resources["DarkPrimaryTextColor"];
        ResendingLayoutsLabel.TextColor = _defaultColor;
    }

    /// <summary>
    /// Restores the input form and hides both the status area and the retry button.
    /// </summary>
    private void ShowOriginalPage()
    {
        HideLoadingSuccessError();
        RetryButton.IsVisible = false;
        ResendConfirmationWelcomeLabel.IsVisible = true;
        ResendConfirmationInfoLabel.IsVisible = true;
        EmailEntryLabel.IsVisible = true;
        EmailEntry.IsVisible = true;
        ResendConfirmationButton.IsVisible = true;
    }
    private void ShowEntryError(string error)
    {
        ErrorLabel.IsVisible = true;
        ErrorLabel.Text = error;
    }

    private void HideEntryError()
    {
        ErrorLabel.IsVisible = false;
    }

    /// <summary>
    /// ResendingLayouts is one shared area; ShowLoading, ShowSuccess and ShowError each reuse it by
    /// swapping its label text and image, so the last one called decides what is shown.
    /// </summary>
    private void ShowSuccess()
    {
        ResendingLayouts.IsVisible = true;
        ResendingLayoutsLabel.Text = AppStrings.ResendConfirmationCheckEmailMessage;
        ResendingLayoutsImage.Source = "https://cdn.example/v1/images/spot/thumbs-up-spot.png";
    }

    private void ShowLoading()
    {
        ResendingLayouts.IsVisible = true;
        ResendingLayoutsLabel.Text = AppStrings.Resending + "...";
        ResendingLayoutsImage.Source = "bus_loading.gif";
    }

    private void ShowError()
    {
        ResendingLayouts.IsVisible = true;
        ResendingLayoutsLabel.Text = AppStrings.ResendConfirmationErrorTitle;
        ResendingLayoutsImage.Source = "https://cdn.example/v1/images/spot-hero/general-error-spot-hero.png";
    }

    private void HideLoadingSuccessError()
    {
        ResendingLayouts.IsVisible = false;
    }

    private void ShowRetry()
    {
        RetryButton.IsVisible = true;
    }

    /// <summary>
    /// Returns the page from the failure state to the input form.
    /// </summary>
    private void RetryClicked()
    {
        RetryButton.IsVisible = false;
        ShowOriginalPage();
    }
}
