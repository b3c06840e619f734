/*
 * An Android launcher activity that keeps a static reference to its latest instance and reports
 * foreground state to MauiProgram.IsForeground. On Android 13 and later it asks for the
 * notification permission. A notification intent that carries title and desc extras becomes an
 * alert, and the alert's Ok button opens the message center. The activity also consumes Back key
 * presses.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using GalroRix.Shared.Pages;

namespace GalroRix.Mobile;

/// <summary>
/// SingleInstance means a relaunch reuses the running activity and delivers the new intent to
/// OnNewIntent instead of OnCreate, and the listed configuration changes do not recreate it.
/// </summary>
[Activity(
    Name = "GalroRix.Mobile.MainActivity",
    Theme = "@style/Maui.SplashTheme",
    MainLauncher = true,
    LaunchMode = LaunchMode.SingleInstance,
    ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density,
    Exported = true
    )]

public class MainActivity : Microsoft.Maui.MauiAppCompatActivity
{
    /// <summary>
    /// Assigned in OnCreate and null until the first OnCreate runs.
    /// </summary>
    public static MainActivity instance;

    public static MainActivity? CurrentActivity => instance;

    protected override void OnStop()
    {
        base.OnStop();
        MauiProgram.IsForeground = false;
    }

    protected override void OnStart()
    {
        base.OnStart();
        MauiProgram.IsForeground = true;
    }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        instance = this;

        // The POST_NOTIFICATIONS runtime permission exists only from API 33, and this guard also
        // matches the SupportedOSPlatform attribute on the method.
        if (OperatingSystem.IsAndroidVersionAtLeast(33))
        {
            CheckNotificationsPermissions();
        }

        CheckForPushNotifications();
    }

    protected override void OnNewIntent(Android.Content.Intent? intent)
    {
        base.OnNewIntent(intent);
        // Replaces Intent so CheckForPushNotifications reads the new intent's extras rather than
        // those of the intent that created the activity.
        Intent = intent;
        CheckForPushNotifications();
    }

    private void ShowDlg(string title, string messageBody)
    {
        // Android dialogs must be built and shown on the UI thread.
        instance.RunOnUiThread(() =>
        {
            Android.App.AlertDialog.Builder dialog = new Android.App.AlertDialog.Builder(this);
            Android.App.AlertDialog alert = dialog.Create();
            alert.SetTitle(title);
            alert.SetButton("Ok", (c, ev) =>
            {
                alert.Dismiss();
                InvokeMessageCenter();
            });
            alert.SetMessage(messageBody);
            alert.Show();
        });
    }

    private void InvokeMessageCenter()
    {
        // Does nothing when no RefreshablePageBase is current or it has no NavigationManager, and
        // replace swaps the current history entry instead of adding one.
        if (RefreshablePageBase.Current?.NavigationManager is Microsoft.AspNetCore.Components.NavigationManager nav)
            nav.NavigateTo("/messagecenter?forceRefresh=true", forceLoad: true, replace: true);
    }

    private void CheckForPushNotifications()
    {
        // The dialog appears only when the action is "notification" and both extras are present.
        if (Intent.Extras != null
            && Intent.HasExtra("title")
            && Intent.HasExtra("desc")
            && Intent.Action == "notification")
        {
            ShowDlg(Intent.GetStringExtra("title"), Intent.GetStringExtra("desc"));
        }
    }

    [System.Runtime.Versioning.SupportedOSPlatform("android33.0")]
    private void CheckNotificationsPermissions()
    {
        string[] permissions = { Android.Manifest.Permission.PostNotifications };
        if (CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
        {
            RequestPermissions(permissions, 0);
        }
    }

    public override bool DispatchKeyEvent(Android.Views.KeyEvent e)
    {
        if (e.KeyCode == Android.Views.Keycode.Back && e.Action == Android.Views.KeyEventActions.Down)
        {
            // Only the Back key-down is consumed, so base default back handling never runs for it,
            // while the matching key-up still goes to base.
            return false; // eat it
        }
        else
        {
            return base.DispatchKeyEvent(e);
        }
    }
}
