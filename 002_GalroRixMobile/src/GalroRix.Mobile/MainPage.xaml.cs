/*
 * Hosts a Blazor web view on a page with no navigation bar or back button, and shows a banner
 * while the device has no internet access. Connectivity and web view handlers are attached each
 * time the page appears and detached when it disappears. The web view becomes visible one second
 * after it finishes initializing. The page and the web view take their background from the theme
 * resource that matches the app theme, and an access token is requested on every appearance.
 */
using GalroRix.Mobile.NativeImplementations;
using System;

namespace GalroRix.Mobile
{
    public partial class MainPage : ContentPage
    {
		/// <summary>
		/// Set once by the constructor and used in OnAppearing to request an access token.
		/// </summary>
		readonly IMobileTokenProvider _mobileTokenProvider;

		public MainPage(IMobileTokenProvider mobileTokenProvider)
        {
			InitializeComponent();
			
			NavigationPage.SetHasNavigationBar(this, false);

			//Disable back button.
			NavigationPage.SetHasBackButton(this, false);

			_mobileTokenProvider = mobileTokenProvider;

			// Keeps the page content on iOS inside the safe area, clear of the notch and home
			// indicator.
			Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Microsoft.Maui.Controls.PlatformConfiguration.iOS>(), true);
		}

		protected async override void OnAppearing()
		{
			base.OnAppearing();
			// Each += here is paired with a -= in OnDisappearing, so repeated appearances don't
			// stack handlers; the call below sets the banner at once instead of waiting for a
			// change.
			Microsoft.Maui.Networking.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
			DetermineInternetBanner(Microsoft.Maui.Networking.Connectivity.NetworkAccess);
			this.blazorWebView.UrlLoading += BlazorWebView_UrlLoading;
			this.blazorWebView.BlazorWebViewInitialized += BlazorWebView_BlazorWebViewInitialized;
			this.blazorWebView.BlazorWebViewInitializing += BlazorWebView_BlazorWebViewInitializing;
			var currentThemeBackgroundColor = GetCurrentThemeColor();

			this.blazorWebView.HostPage = "wwwroot/index.html"; //Workaround for blazorview bug

			this.blazorWebView.BackgroundColor = currentThemeBackgroundColor;
			this.BackgroundColor = currentThemeBackgroundColor;

			var accessToken = await _mobileTokenProvider.RequestAccessToken();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			Microsoft.Maui.Networking.Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
			this.blazorWebView.UrlLoading -= BlazorWebView_UrlLoading;
			this.blazorWebView.BlazorWebViewInitialized -= BlazorWebView_BlazorWebViewInitialized;
			this.blazorWebView.BlazorWebViewInitializing -= BlazorWebView_BlazorWebViewInitializing;
		}

		private void Connectivity_ConnectivityChanged(object? sender, Microsoft.Maui.Networking.ConnectivityChangedEventArgs e)
		{
			DetermineInternetBanner(e.NetworkAccess);
		}

		private void DetermineInternetBanner(Microsoft.Maui.Networking.NetworkAccess networkAccess)
		{
			// Connectivity events may arrive off the UI thread, so the banner change is
			// dispatched.
			this.Dispatcher.Dispatch(() =>
			{
				// Local means a network without internet, so it shows the banner just as None
				// does; every other access level hides it.
				if (networkAccess == Microsoft.Maui.Networking.NetworkAccess.None || networkAccess == Microsoft.Maui.Networking.NetworkAccess.Local)
				{
					NoInternetBanner.IsVisible = true;
				}
				else
				{
					NoInternetBanner.IsVisible = false;
				}
			});
		}

		private void BlazorWebView_BlazorWebViewInitializing(object? sender, Microsoft.AspNetCore.Components.WebView.BlazorWebViewInitializingEventArgs e)
		{
			Console.WriteLine("BlazorWebView - Initializing");
		}

		private void BlazorWebView_BlazorWebViewInitialized(object? sender, Microsoft.AspNetCore.Components.WebView.BlazorWebViewInitializedEventArgs e)
		{
			Console.WriteLine("BlazorWebView - Initialized");
			// The web view is shown 1000 ms after it reports being initialized.
			this.Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(1000), () =>
			{
				this.blazorWebView.IsVisible = true;
				return;
			});

		}

		private void BlazorWebView_UrlLoading(object? sender, Microsoft.AspNetCore.Components.WebView.UrlLoadingEventArgs e)
        {
			Console.WriteLine($"{e.Url.AbsoluteUri} - {e.UrlLoadingStrategy}");

		}

		private Microsoft.Maui.Graphics.Color GetCurrentThemeColor()
        {
			string? hexColor;
			// Any theme but Dark, including Light and Unspecified, uses the light resource.
			if (App.CURRENT_APP_THEME != Microsoft.Maui.ApplicationModel.AppTheme.Dark)
			{
				hexColor = Microsoft.Maui.Controls.Application.Current?.Resources["OmnibarColor"].ToString();
			}
			else
			{
				hexColor = Microsoft.Maui.Controls.Application.Current?.Resources["OmnibarColorDark"].ToString();
			}

			// The resource value is read as a hex colour string, such as "#RRGGBB", and parsed
			// into a Color.
			return Microsoft.Maui.Graphics.Color.FromArgb(hexColor);
		}
	}
}
