/*
 * Blazor page base class that, after its first render, loads district information for pages that
 * may be reachable without signing in. If the URL has no "district" query value, it reuses what
 * the district service already holds. Otherwise it fetches the public district information over
 * the network, bypassing the cache when ForceRefresh is set. It then marks loading as done,
 * re-renders, and asks the district service to refresh its current information with the access
 * token provider. Derived pages call CheckAnonymousMode to redirect to login when the page may not
 * be used anonymously.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Shared.Interfaces;
using Refit;

namespace GalroRix.Shared.Pages;

public class AnonymousPageBase : ComponentBase
{
	[Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = null!;
	[Inject] private IDistrictInformationService DistrictInformationService { get; set; } = null!;
	[Inject] private ILogger<AnonymousPageBase> Logger { get; set; } = null!;
	[Inject] private NavigationManager NavigationManager { get; set; } = null!;
	[Inject] private INetworkService NetworkService { get; set; } = null!;
	[Inject] private IAccessTokenProvider TokenProvider { get; set; } = null!;

	[Parameter]
	[SupplyParameterFromQuery(Name = "district")]
	public string? District { get; set; }
	
	[Parameter]
	[SupplyParameterFromQuery]
	public bool ForceRefresh { get; set; }

	protected DistrictInformation? DistrictInfo { get; set; }

	protected bool DistrictLoaded { get; set; }
	protected bool UseAuthentication { get; set; }

	protected override async Task OnAfterRenderAsync(bool firstRender)
	{
		if (firstRender)
		{
			Logger.LogInformation("Loading page for the first time");
			
			if (string.IsNullOrEmpty(District))
			{
				Logger.LogInformation("Using existing district information");
				
				DistrictInfo = DistrictInformationService.DistrictInformation;
				// UseAuthentication only reflects whether the service already held district
				// information; no authentication state is queried on this path.
				UseAuthentication = DistrictInfo != null;
			}
			else
			{
				Logger.LogInformation("District is provided in URL, getting online");
				
				await GetDistrictInformation(ForceRefresh);
			}

			// Set even when the network call failed, so pages can tell loading finished while
			// DistrictInfo is still null.
			DistrictLoaded = true;

			await InvokeAsync(StateHasChanged);

			if (DistrictInfo != null)
			{
				await InvokeAsync(StateHasChanged);
			}
			
			if (DistrictInformationService != null)
			{
				await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);
			}
		}
	}

	protected async Task CheckAnonymousMode(bool isAnonymousFlag, string pageToNavigate, string currentPageName)
	{
		// Redirects only when all three hold; for example, a loaded configuration with
		// UseAuthentication false and isAnonymousFlag false navigates, while missing district data
		// lets the page stay.
		if (DistrictInfo?.DistrictConfiguration != null && !UseAuthentication && !isAnonymousFlag)
		{
			Logger.LogWarning($"{currentPageName} is not allowed anonymously");
			await InvokeAsync(() => NavigationManager.NavigateToLogin(pageToNavigate));
		}
	}

	private async ValueTask GetDistrictInformation(bool skipCache = false)
	{
		var response = await NetworkService.GetPublicDistrictInformationAsync(District!, District!,
			skipCache ? CacheFlags.ForceRefresh : CacheFlags.Default, true);
		// On a non-success response DistrictInfo keeps its previous value, which is null on first
		// load, and no error is raised.
		if (response.IsSuccessStatusCode)
		{
			DistrictInfo = response.Content;
		}
	}

	private async ValueTask<bool> IsUserAuthenticatedAsync()
	{
		var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
		UseAuthentication = authState.User?.Identity?.IsAuthenticated == true;

		return UseAuthentication;
	}
}
