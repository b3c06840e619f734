using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using System.ComponentModel;
using System.Security.Claims;
using AlreMex.Components;

namespace GalroRix.Shared.Pages;

/// <summary>
/// AllowAnonymous lets the page render without a signed-in user; whether anonymous use is permitted
/// is decided later, in OnAfterRenderAsync, from the district configuration.
/// </summary>
[Microsoft.AspNetCore.Authorization.Authorize]
[Microsoft.AspNetCore.Authorization.AllowAnonymous]
[Route("/transportationsearch")]
public class TransportationSearch : ComponentBase
{
    /// <summary>
    /// Attribute added to every element this component emits so that its scoped stylesheet
    /// selectors match; the same attribute is written literally into the skeleton markup string in
    /// BuildRenderTree.
    /// </summary>
    private const string CssScope = "b-rvpjk717ql";

    #region Parameters
    /// <summary>
    /// When true, every district, grade and program fetch uses CacheFlags.SkipCache instead of
    /// LoadCacheThenNetwork.
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public bool ForceRefresh { get; set; }

    /// <summary>
    /// Empty means reuse the district already held by the district service; otherwise it is sent as
    /// the district key to the district, grade, program and run requests.
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public string District { get; set; } = string.Empty;
    #endregion

    #region Properties

    #region Services

    [Inject]
    private IMapSettingService MapSettingService { get; set; } = default!;

    [Inject]
    private RenriraToast RenriraToast { get; set; } = default!;

    [Inject]
    private RenriraBusyIndicator RenriraBusyIndicator { get; set; } = default!;

    [Inject]
    private ILogger<TransportationSearch> Logger { get; set; } = default!;
    
    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = default!;

    [Inject]
    private IAccessTokenProvider TokenProvider { get; set; } = default!;

    [Inject]
    private INetworkService NetworkService { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = default!;
    #endregion
    private string Address { get; set; } = string.Empty;
    /// <summary>
    /// Item1 is longitude (sent as X) and Item2 is latitude (sent as Y); (0,0) means no address was
    /// picked, and search refuses a zero in either coordinate.
    /// </summary>
    private (double,double,string,string) AddressLocation { get; set; } = (0,0,string.Empty,string.Empty);
    /// <summary>
    /// Rebuilt by GetGrades: a placeholder with value 0 comes first, followed by one entry per
    /// grade, and the list stays empty when the response has no content.
    /// </summary>
    private List<Option<int>> GradeOptions { get; set; } = [];
    /// <summary>
    /// -1 until GetGrades runs, after which 0 (the placeholder) is selected and SearchCallback
    /// rejects it.
    /// </summary>
    private int SelectedGrade { get; set; } = -1;
    private List<Option<int>> ProgramOptions { get; set; } = [];
    /// <summary>
    /// Set by GetPrograms to the district's default program when one matches, or to 0 (placeholder)
    /// otherwise.
    /// </summary>
    private int SelectedProgram { get; set; } = -1;
    private List<TransportationSearchResult> TransportationSearchResults { get; set; } = [];
    /// <summary>
    /// The list that is rendered: either a copy of the full results or, while filtered, clones
    /// holding only the selected run.
    /// </summary>
    private List<TransportationSearchResult> FilteredTransportationSearchResults { get; set; } = [];
    private DistrictInformation? DistrictInfo { get; set; }
    /// <summary>
    /// Assigned by the component reference capture in RenderSearch, so it only exists once the
    /// search UI with the map has rendered.
    /// </summary>
    private IStudentMap _studentMap = default!;
    private bool _showAdditionalFilters;
    /// <summary>
    /// False shows skeleton placeholders; it is set once the district lookup finishes, whether or
    /// not it succeeded.
    /// </summary>
    private bool DistrictLoaded { get; set; }
    /// <summary>
    /// When false, requests pass the anonymous flag, the anonymous banner text is shown, driver
    /// names are hidden, and the login redirect check can apply.
    /// </summary>
    private bool UseAuthentication { get; set; }
    /// <summary>
    /// True when any run of the last successful search has a route package; the route package row
    /// is then shown on every card.
    /// </summary>
    private bool ShowRoutePackage { get; set; }
    /// <summary>
    /// True while a single run is selected: location headers are hidden, a warning is shown, and
    /// the card button switches to "show all".
    /// </summary>
    private bool IsFiltered { get; set; }
    /// <summary>
    /// Computed once after first render: only anonymous users see the district message.
    /// </summary>
    private bool _showInlineMessage;
    /// <summary>
    /// Prevents the "no results" state from showing before the first search has been made.
    /// </summary>
    private bool SearchedOnce { get;set; }
    private bool ShowWalkerWarning { get; set; }
    private string? backToLoginClass = string.Empty;
    #endregion

    #region Overrides
    /// <summary>
    /// Non-tablet devices get a full-width back-to-login button, and the map API key is refreshed
    /// before the map component is used.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (!await DeviceSettings.IsTabletAsync())
        {
            backToLoginClass = "button-full-width";
        }
        await MapSettingService.RefreshApiKeyIfNeededAsync();
    }
        
    /// <summary>
    /// The district has to be loaded before grades and programs, because those requests read
    /// ProxyLocation from DistrictInfo and the anonymous flag from UseAuthentication.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Logger.LogInformation("Loading page for the first time");
            // District was not provided, try to used existing
            if (string.IsNullOrEmpty(District))
            {
                Logger.LogInformation("Using existing district information");

                // Reuses whatever the district service already holds; if it is null, the
                // no-district state is rendered.
                DistrictInfo = DistrictInformationService.DistrictInformation;
                // Having a stored district is taken to mean an authenticated session;
                // IsUserAuthenticatedAsync below can overwrite this.
                UseAuthentication = DistrictInfo != null;
            }
            // District was provided, get it online
            else
            {
                Logger.LogInformation("District is provided in URL, getting online");
                // On a failed response DistrictInfo stays null, which leads to the no-district
                // view.
                await GetDistrictInformation(ForceRefresh);
            }

            DistrictLoaded = true;
            // Switches the view from skeletons to the loaded or no-district content before the
            // slower option requests run.
            await InvokeAsync(StateHasChanged);

            // If we have district information, set search options
            if (DistrictInfo != null)
            {
                await GetGrades(ForceRefresh);
                await GetPrograms(ForceRefresh);

                // This call also overwrites UseAuthentication, and the redirect check below
                // depends on that value.
                var isAuthenticated = await IsUserAuthenticatedAsync();
                // For example, an anonymous user in a district with a non-empty DistrictMessage
                // sees the inline message; a signed-in user never does.
                _showInlineMessage = !isAuthenticated && !string.IsNullOrEmpty(DistrictInfo.DistrictMessage);
                Logger.LogInformation($"Show inline message: {_showInlineMessage}");
                
                await InvokeAsync(StateHasChanged);
            }

            if (DistrictInformationService != null)
            {
                await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);

            }
            
            // For example, District comes from the query string, the user is anonymous and
            // AllowTransportationSearchAnonymously is false: the page navigates to login. No
            // redirect happens when DistrictInfo or its configuration is null.
            if (DistrictInfo?.DistrictConfiguration != null && !UseAuthentication &&
                !DistrictInfo.DistrictConfiguration.AllowTransportationSearchAnonymously)
            {
                Logger.LogWarning($"Transportation search is not allowed anonymously");
                // Navigation is run through InvokeAsync so that it executes on the component's
                // dispatcher.
                await InvokeAsync(() => NavigationManager.NavigateToLogin("login"));
            }

            // Runs on every first render, including when DistrictInfo is null; in that case the
            // requests carry a null proxy location.
            await GetGrades(ForceRefresh);
            await GetPrograms(ForceRefresh);
        }
    }
    #endregion

    #region Methods

    #region Web APi
    /// <summary>
    /// Only a successful response replaces DistrictInfo; any failure leaves the earlier value (null
    /// on first load) in place.
    /// </summary>
    private async ValueTask GetDistrictInformation(bool skipCache = false)
    {
        var response = await NetworkService.GetPublicDistrictInformationAsync(District, District, 
            skipCache ? CacheFlags.SkipCache : CacheFlags.LoadCacheThenNetwork, true);
    
        if (response.IsSuccessStatusCode)
        {
            DistrictInfo = response.Content;
        }
    }

    /// <summary>
    /// Call this only after UseAuthentication is settled, since its negation is sent as the
    /// anonymous flag.
    /// </summary>
    private async Task GetGrades(bool skipCache = false)
    {
        var response = await NetworkService.GetGradesAsync(DistrictInfo?.DistrictConfiguration?.ProxyLocation, 
            District, 
            skipCache ? CacheFlags.SkipCache : CacheFlags.LoadCacheThenNetwork, 
            !UseAuthentication);
        
        // Cleared before the response is checked, so a failed reload leaves an empty list rather
        // than stale grades.
        GradeOptions.Clear();

        if (response.Content != null)
        {
            // Add a default option
            GradeOptions.Add(new Option<int>{ Value = 0, Label = "--" });

            foreach (var grade in response.Content)
            {
                var o = new Option<int>{ Value = grade.GradeId, Label = grade.GradeName };
                GradeOptions.Add(o);
            }
        }

        // Resets to the placeholder on every reload, which discards any grade the user had already
        // chosen.
        SelectedGrade = 0;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Builds the program options the same way as GetGrades, then preselects the district's default
    /// program when the configured code matches one.
    /// </summary>
    private async Task GetPrograms(bool skipCache = false)
    {
        var defaultSelected = false;
        var response = await NetworkService.GetProgramsAsync(DistrictInfo?.DistrictConfiguration?.ProxyLocation, 
            District, 
            skipCache ? CacheFlags.SkipCache : CacheFlags.LoadCacheThenNetwork, 
            !UseAuthentication);
        
        ProgramOptions.Clear();

        if (response.Content != null)
        {
            // Add a default option
            ProgramOptions.Add(new Option<int>{ Value = 0, Label = "--" });

            foreach (var program in response.Content)
            {
                var o = new Option<int>{ Value = program.ProgramId, Label = program.ProgramName };
                ProgramOptions.Add(o);
            }

            // Select the default option
            if (!string.IsNullOrEmpty(DistrictInfo?.DistrictConfiguration?.DefaultProgramCodeInSchoolSearch) && response.Content != null)
            {
                // Example: DefaultProgramCodeInSchoolSearch matches a program whose ProgramId is
                // 7, giving SelectedProgram = 7; with no match, FirstOrDefault returns 0 and the
                // placeholder stays selected.
                var programId = response.Content.Where(p => p.ProgramCode == DistrictInfo.DistrictConfiguration.DefaultProgramCodeInSchoolSearch)
                    .Select(p => p.ProgramId).FirstOrDefault();
                
                // 0 serves both as the "not found" result and as the placeholder value, so a
                // program whose id is 0 cannot be preselected.
                if (programId != 0)
                {
                    SelectedProgram = programId;
                    defaultSelected = true;
                }
            }
        }
        
        if (!defaultSelected)
        {
            SelectedProgram = 0;
        }
        
        await InvokeAsync(StateHasChanged);
    }
    #endregion

    #region UI
    /// <summary>
    /// Toggles the second row of selects; both rows bind to the same SelectedGrade and
    /// SelectedProgram, so they always show the same choice.
    /// </summary>
    private void ShowAdditionalFilters(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
    {
        _showAdditionalFilters = !_showAdditionalFilters;
        StateHasChanged();
    }
    
    /// <summary>
    /// The checks run in order (address, grade, program); each failure shows a toast and returns
    /// before the busy indicator is shown, so nothing needs hiding.
    /// </summary>
    private async Task SearchCallback(Microsoft.AspNetCore.Components.Web.MouseEventArgs args)
    {
        ShowWalkerWarning = false;

        // A zero coordinate counts as "no address chosen", because AddressLocation starts at
        // (0,0).
        if (AddressLocation.Item1 == 0 || AddressLocation.Item2 == 0)
        {
            await RenriraToast.ShowAsync(Loc["transSearchValidAddressWarning"], "");
            return;
        }

        if (SelectedGrade == 0)
        {
            await RenriraToast.ShowAsync("Please select a grade", "");
            return;
        }

        if (SelectedProgram == 0)
        {
            await RenriraToast.ShowAsync("Please select a program", "");
            return;
        }
        
        // A new search replaces the results, so any single-run filter is dropped.
        IsFiltered = false;
        await RenriraBusyIndicator.ShowAsync(Loc["transSearchFindingValidRuns"], Loc["Loading"]);

        // Clone current values into search request
        var request = new TransportationSearchRequest
        {
            GradeId = SelectedGrade,
            ProgramId = SelectedProgram,
            X = AddressLocation.Item1,
            Y = AddressLocation.Item2
        };
        
        // Send search results onto data 
        MyRideStudent student = new MyRideStudent();
        student.StudentId = 1;
        student.FullAddress = Address;
        // The home position comes from the chosen address: latitude is Item2 and longitude is
        // Item1.
        student.HomeAddress = new Address
        {
            Latitude = AddressLocation.Item2,
            Longitude = AddressLocation.Item1
        };
        student.FirstName = "Search";
        student.LastName = "Result";
        student.HasRunToday = true;
            
        var response = await NetworkService.GetRunsByLocationAsync(request, 
            DistrictInfo?.DistrictConfiguration?.ProxyLocation, 
            District, 
            !UseAuthentication);

        if (response.IsSuccessStatusCode)
        {
            // On a success status the content is assumed to be non-null.
            TransportationSearchResults = response.Content!.ToList();

            // Add required properties
            TransportationSearchResults.ForEach(t =>
            {
                t.Runs.ForEach(r =>
                {
                    r.GetRunColor(DistrictInfo?.DistrictConfiguration);
                    r.StudentId = student.StudentId;
                    r.StopsInfo = r.Stops.Select(s => (StopInfo)s ).ToList();
                    r.StopsInfo.ForEach(s =>
                    {
                        if (string.IsNullOrEmpty(s.StopAddressFull))
                        {
                            // Fallback order for a stop whose full address is empty: LocationName,
                            // then StopAddress when LocationName is null.
                            s.StopAddressFull = s.LocationName ?? s.StopAddress;
                        }
                    });
                });
            });

            ShowRoutePackage = TransportationSearchResults.Any(t => t.Runs.Any(r => !string.IsNullOrEmpty(r.RoutePackage)));
            // A new list, so that filtering can later replace it without touching
            // TransportationSearchResults; the items themselves are shared.
            FilteredTransportationSearchResults = TransportationSearchResults.ToList();
            
            await _studentMap.InitializeDataAsync([student], TransportationSearchResults.SelectMany(t => t.Runs.Select(r => (RunInfo)r)).ToList());
            
        }
        else
        {
            // Need to clear out list results
            TransportationSearchResults = new();
            FilteredTransportationSearchResults = new();
            
            // An API error whose body is exactly "NoRunsFound" means no runs; the walker warning
            // is shown only when the district configuration enables it.
            if("NoRunsFound" == (response.Error as Refit.ApiException)?.Content)
            {
                // Show the walker warning if enabled in district configuration
                if (true == DistrictInfo?.DistrictConfiguration?.ShowWalkerWarningInSchoolSearch)
                {
                    Logger.LogWarning("No results found, showing walker warning");
                    ShowWalkerWarning = true;
                }
            }
            else
            {
                ShowWalkerWarning = false;
            }
            // The map is still initialized with the student, so the searched address appears even
            // without runs.
            await _studentMap.InitializeDataAsync([student]);
        }

        // Centers the map on the searched address before redrawing it.
        _studentMap.Longitude = AddressLocation.Item1;
        _studentMap.Latitude = AddressLocation.Item2;
            
        _studentMap.RefreshMap();
            
        SearchedOnce = true;
        
        await InvokeAsync(StateHasChanged);
        await RenriraBusyIndicator.HideAsync();
            
    }

    /// <summary>
    /// Passing both names filters the list and map to that run at that location; passing null or
    /// empty for either one restores all results.
    /// </summary>
    private async Task SelectRun(string? locationName, string? runName)
    {
        await RenriraBusyIndicator.ShowAsync(Loc["transSearchFilteringData"], Loc["Loading"]);
        IsFiltered = !String.IsNullOrEmpty(locationName) && !String.IsNullOrEmpty(runName);
        if (IsFiltered)
        {
            // The map is narrowed to the one run name, still tied to student id 1.
            await _studentMap.FilterDataAsync([runName!], [], [1]);
            // Results are cloned before their Runs are replaced, so TransportationSearchResults
            // keeps every run. Example: location "A" with runs R1 and R2, selecting R2 gives one
            // result whose Runs holds only R2.
            FilteredTransportationSearchResults = TransportationSearchResults.Where(t => t.LocationName == locationName)
                .Select(t => (TransportationSearchResult)t.Clone()).ToList();

            FilteredTransportationSearchResults.ForEach(t =>
            {
                t.Runs = t.Runs.Where(r => r.VisibleRunName == runName).ToList();
            });
        }
        else
        {
            // Restores every run name on the map and makes a fresh copy of the full result list.
            await _studentMap.FilterDataAsync(TransportationSearchResults.SelectMany(t => t.Runs.Select(r => r.VisibleRunName)).ToList(), [], [1]);
            // Reset the list up the top
            FilteredTransportationSearchResults = TransportationSearchResults.ToList();
        }
        await RenriraBusyIndicator.HideAsync();
        await InvokeAsync(StateHasChanged);
    }
    #endregion
    
    #region AuthState
    /// <summary>
    /// Besides returning the flag, this updates UseAuthentication; a missing user or identity
    /// counts as not authenticated.
    /// </summary>
    private async ValueTask<bool> IsUserAuthenticatedAsync()
    {
        var authState = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        UseAuthentication = authState.User?.Identity?.IsAuthenticated ?? false;
        return UseAuthentication;
    }
    #endregion

    #region Rendering
    /// <summary>
    /// Sequence numbers are fixed per call site so the diff can match frames; the helpers wrap
    /// their output in regions, which lets each helper start numbering at 0.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "transportationsearch--body");
        builder.AddAttribute(2, "slot", "body");
        builder.AddAttribute(3, CssScope);

        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "tyl-content");
        builder.AddAttribute(6, CssScope);

        builder.OpenComponent<PageTitle>(7);
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(title =>
        {
            title.AddContent(0, Loc["mainTitle"].Value);
            title.AddContent(1, " - ");
            title.AddContent(2, Loc["transSearchTitle"].Value);
        }));
        builder.CloseComponent();

        builder.OpenComponent<RenriraToolbar>(9);
        builder.AddComponentParameter(10, "Slot", "body-header");
        builder.AddAttribute(11, "StartContent", (RenderFragment)RenderToolbarTitle);
        builder.CloseComponent();

        builder.OpenElement(12, "div");
        builder.AddAttribute(13, "class", "tyl-content-container__v1");
        builder.AddAttribute(14, CssScope);

        // Skeletons stand in for the form until OnAfterRenderAsync sets DistrictLoaded.
        if (!DistrictLoaded)
        {
            builder.AddMarkupContent(15,
                "<div class=\"transsearch--centered-body\" b-rvpjk717ql>" +
                "<renrira-skeleton list b-rvpjk717ql></renrira-skeleton>\n" +
                "<renrira-skeleton list b-rvpjk717ql></renrira-skeleton>\n" +
                "<renrira-skeleton list b-rvpjk717ql></renrira-skeleton>\n" +
                "<div class=\"transsearch--button-container\" b-rvpjk717ql>" +
                "<renrira-skeleton style=\"float: right;\" button b-rvpjk717ql></renrira-skeleton></div></div>");
        }
        else if (DistrictInfo == null)
        {
            builder.OpenRegion(16);
            RenderNoDistrict(builder);
            builder.CloseRegion();
        }
        else if (DistrictInfo.EnableTransSearch)
        {
            builder.OpenRegion(17);
            RenderSearch(builder, DistrictInfo);
            builder.CloseRegion();
        }
        else
        {
            // District is loaded but has transportation search turned off, so an information state
            // is shown instead of the form.
            RenderInformationState(builder, 18, Loc["transSearchNotEnabled"].Value, Loc["transSearchNotEnabledMsg"].Value,
                "https://cdn.forge.tylertech.com/v1/images/spot-hero/not-viewable-spot-hero.svg", 250, 250);
        }

        // Closes the three divs opened above, innermost first.
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void RenderToolbarTitle(RenderTreeBuilder header)
    {
        header.OpenElement(0, "h1");
        header.AddAttribute(1, "id", "transsearch-title-lbl");
        header.AddAttribute(2, "class", "tyl-typography--headline5");
        header.AddAttribute(3, CssScope);
        header.AddContent(4, Loc["transSearchTitle"].Value);
        // The district name is appended only when District came from the query string and the
        // district loaded.
        if (!string.IsNullOrEmpty(District) && DistrictInfo != null)
        {
            header.OpenElement(5, "span");
            header.AddAttribute(6, CssScope);
            header.AddContent(7, " - ");
            header.AddContent(8, DistrictInfo.DistrictName);
            header.CloseElement();
        }
        header.CloseElement();
    }

    /// <summary>
    /// Shown when no district could be found; the button goes to the login page and takes the width
    /// class chosen in OnInitializedAsync.
    /// </summary>
    private void RenderNoDistrict(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "transsearch--no-district-container");
        builder.AddAttribute(2, CssScope);

        RenderInformationState(builder, 3, Loc["schoolSearchNoDistrict"].Value, Loc["schoolSearchNoDistrictMsg"].Value,
            "https://cdn.forge.tylertech.com/v1/images/spot-hero/real-estate-spot-hero.svg", 150, 350);

        builder.OpenComponent<RenriraButton>(4);
        builder.AddComponentParameter(5, "Identifier", "transsearch--to-login-button");
        builder.AddComponentParameter(6, "Class", backToLoginClass);
        builder.AddComponentParameter(7, "OnClickCallback",
            EventCallback.Factory.Create<MouseEventArgs>(this, () => NavigationManager.NavigateTo("/login")));
        builder.AddComponentParameter(8, "ButtonType", ButtonType.Raised);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(content =>
            content.AddContent(0, Loc["SchoolSearchBackToLogin"].Value)));
        builder.CloseComponent();

        builder.CloseElement();
    }

    /// <summary>
    /// Renders, in order: the optional district message, the warning banner, the
    /// address/filter/search row, the optional extra selects, the map, and then the results.
    /// </summary>
    private void RenderSearch(RenderTreeBuilder builder, DistrictInformation districtInfo)
    {
        if (_showInlineMessage)
        {
            builder.OpenComponent<RenriraInlineMessage>(0);
            builder.AddComponentParameter(1, "Class", "transsearch--inline-message");
            builder.AddComponentParameter(2, "Icon", "info");
            builder.AddComponentParameter(3, "Theme", InlineMessageTheme.InfoPrimary);
            builder.AddComponentParameter(4, "Title", Loc["SchoolSearchDistrictMessageTitle"].Value);
            builder.AddComponentParameter(5, "Message", districtInfo.DistrictMessage);
            builder.CloseComponent();
        }

        builder.OpenComponent<RenriraBanner>(6);
        builder.AddComponentParameter(7, "Theme", BannerTheme.InfoSecondary);
        builder.AddComponentParameter(8, "CanDismiss", true);
        builder.AddAttribute(9, "ChildContent", (RenderFragment)(banner =>
            banner.AddContent(0, UseAuthentication ? Loc["transSearchWarning"].Value : Loc["transSearchWarningAnon"].Value)));
        builder.CloseComponent();

        // Address, quick filters and search button
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "id", "transsearch--filter-container");
        builder.AddAttribute(12, CssScope);

        builder.OpenComponent<AddressSearch>(13);
        builder.AddComponentParameter(14, "SearchAnonymously", !UseAuthentication);
        builder.AddComponentParameter(15, "DistrictInfo", districtInfo);
        // Two-way binding written out by hand: the child reports new values through the Changed
        // callbacks, which store them here; because the callback is bound to this component, it
        // re-renders afterwards.
        builder.AddComponentParameter(16, "AddressLocation", AddressLocation);
        builder.AddComponentParameter(17, "AddressLocationChanged",
            EventCallback.Factory.Create<(double, double, string, string)>(this, value => AddressLocation = value));
        builder.AddComponentParameter(18, "Address", Address);
        builder.AddComponentParameter(19, "AddressChanged",
            EventCallback.Factory.Create<string>(this, value => Address = value));
        builder.CloseComponent();

        builder.OpenElement(20, "div");
        builder.AddAttribute(21, "class", "is-small");
        builder.AddAttribute(22, CssScope);
        builder.OpenComponent<RenriraIconButton>(23);
        builder.AddComponentParameter(24, "Icon", "filter_list_alt");
        builder.AddComponentParameter(25, "OnClickCallback",
            EventCallback.Factory.Create<MouseEventArgs>(this, ShowAdditionalFilters));
        builder.AddComponentParameter(26, "Style", "margin-left: 10px;");
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(27, "div");
        builder.AddAttribute(28, "class", "is-large");
        builder.AddAttribute(29, CssScope);
        RenderSelect(builder, 30, Loc["transSearchGrade"].Value, SelectedGrade, GradeOptions,
            value => SelectedGrade = value, "margin-left: 10px; width: 150px");
        RenderSelect(builder, 31, Loc["transSearchProgram"].Value, SelectedProgram, ProgramOptions,
            value => SelectedProgram = value, "margin-left: 10px; width: 200px");
        builder.CloseElement();

        builder.OpenComponent<RenriraButton>(32);
        builder.AddComponentParameter(33, "Identifier", "transsearch--filter-search-button");
        builder.AddComponentParameter(34, "ButtonType", ButtonType.Raised);
        builder.AddComponentParameter(35, "OnClickCallback",
            EventCallback.Factory.Create<MouseEventArgs>(this, SearchCallback));
        builder.AddAttribute(36, "ChildContent", (RenderFragment)(content =>
            content.AddContent(0, Loc["transSearchSearch"].Value)));
        builder.CloseComponent();

        builder.CloseElement();

        // Additional filters
        if (_showAdditionalFilters)
        {
            builder.OpenElement(37, "div");
            builder.AddAttribute(38, "class", "transsearch--filter-selects");
            builder.AddAttribute(39, CssScope);
            RenderSelect(builder, 40, Loc["transSearchGrade"].Value, SelectedGrade, GradeOptions,
                value => SelectedGrade = value, "width: 50%");
            RenderSelect(builder, 41, Loc["transSearchProgram"].Value, SelectedProgram, ProgramOptions,
                value => SelectedProgram = value, "margin-left: 10px; width: 50%");
            builder.CloseElement();
        }

        // Map
        builder.OpenElement(42, "div");
        builder.AddAttribute(43, "id", "transsearch--map-container");
        builder.AddAttribute(44, CssScope);
        builder.OpenComponent<StudentMapV2>(45);
        builder.AddComponentParameter(46, "ShowRunPathOverride", true);
        builder.AddComponentParameter(47, "TryToReuseSession", districtInfo.DistrictConfiguration?.AllowMapReuse ?? false);
        // Runs on every render and refreshes _studentMap, which SearchCallback and SelectRun
        // depend on.
        builder.AddComponentReferenceCapture(48, map => _studentMap = (IStudentMap)map);
        builder.CloseComponent();
        builder.CloseElement();

        // Results
        builder.OpenElement(49, "div");
        builder.AddAttribute(50, CssScope);

        if (IsFiltered)
        {
            builder.OpenComponent<RenriraInlineMessage>(51);
            builder.AddComponentParameter(52, "Identifier", "transsearch-warn-filtered-lbl");
            builder.AddComponentParameter(53, "Theme", InlineMessageTheme.Warning);
            builder.AddComponentParameter(54, "Message", Loc["transSearchFilterWarning"].Value);
            builder.CloseComponent();
        }

        // The empty state appears only after a search; when the API reported no runs and the
        // district enables it, the walker warning text replaces the generic message.
        if (SearchedOnce && FilteredTransportationSearchResults.Count == 0)
        {
            if (ShowWalkerWarning)
            {
                RenderInformationState(builder, 55, Loc["transSearchNoResultsFound"].Value, Loc["SchoolSearchWalkerWarning"].Value,
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/mapping-spot-hero.svg", 150, 150);
            }
            else
            {
                RenderInformationState(builder, 56, Loc["transSearchNoResultsFound"].Value, Loc["transSearchNoResultsMsg"].Value,
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-empty-state-spot-hero.svg", 150, 150);
            }
        }

        // When not filtered, each location gets a header formatted with its run count, name and
        // address.
        foreach (var result in FilteredTransportationSearchResults)
        {
            if (!IsFiltered)
            {
                builder.OpenElement(57, "h3");
                builder.AddAttribute(58, "class", "transsearch--results-header");
                builder.AddAttribute(59, CssScope);
                builder.AddContent(60, string.Format(Loc["transSearchLocationHeader"].Value,
                    result.Runs.Count, result.LocationName, result.LocationAddress));
                builder.CloseElement();
            }

            builder.OpenElement(61, "div");
            builder.AddAttribute(62, "class", "transearch--cards-container");
            builder.AddAttribute(63, CssScope);
            foreach (var run in result.Runs)
            {
                // Every card uses the same sequence; RenderRunCard wraps it in a region, and cards
                // are matched by position between renders.
                RenderRunCard(builder, 64, result, run);
            }
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Builds one outlined card per run, with the run name in the header and the details from
    /// RenderRunCardBody in the body.
    /// </summary>
    private void RenderRunCard(RenderTreeBuilder builder, int sequence, TransportationSearchResult result, TransportationSearchRunResult run)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RenriraCard>(0);
        builder.AddComponentParameter(1, "Class", "transsearch-run-card");
        builder.AddComponentParameter(2, "Outlined", true);
        builder.AddAttribute(3, "HeaderContent", (RenderFragment)(header =>
            RenderLabelValue(header, 0, Loc["transSearchRunName"].Value, run.VisibleRunName)));
        builder.AddAttribute(4, "BodyContent", (RenderFragment)(body => RenderRunCardBody(body, result, run)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private void RenderRunCardBody(RenderTreeBuilder body, TransportationSearchResult result, TransportationSearchRunResult run)
    {
        body.OpenComponent<RouteTimeDisplay>(0);
        body.AddComponentParameter(1, "Run", (RunInfo)run);
        body.AddComponentParameter(2, "DaysAhead", 0);
        body.AddComponentParameter(3, "ShowActual", true);
        // The total time shown is the last stop's RunDurationForStudent.
        body.AddComponentParameter(4, "TotalTimeDisplay", run.Stops.Last().RunDurationForStudent);
        body.CloseComponent();

        if (ShowRoutePackage)
        {
            // When any run has a route package, every card shows the row, with the "not available"
            // text and the Empty flag for runs that have none.
            RenderLabelValue(body, 5, Loc["transSearchRoutePackage"].Value, ValueOrNotAvailable(run.RoutePackage),
                string.IsNullOrEmpty(run.RoutePackage));
        }

        RenderLabelValue(body, 6, Loc["transSearchPickup"].Value, run.FirstStop?.StopAddress);
        RenderLabelValue(body, 7, Loc["transSearchDropoff"].Value, run.LastStop?.StopAddress);

        // Driver names are shown to authenticated users only.
        if (UseAuthentication)
        {
            RenderLabelValue(body, 8, Loc["transSearchDriver"].Value, ValueOrNotAvailable(run.DriverName));
        }

        RenderLabelValue(body, 9, Loc["transSearchVehicle"].Value, ValueOrNotAvailable(run.AssetUniqueId),
            string.IsNullOrEmpty(run.AssetUniqueId));

        body.OpenElement(10, "div");
        body.AddAttribute(11, "class", "text-center");
        body.AddAttribute(12, CssScope);
        // The button switches between narrowing to this run and restoring all results through
        // SelectRun.
        if (IsFiltered)
        {
            body.OpenComponent<RenriraButton>(13);
            body.AddComponentParameter(14, "ButtonType", ButtonType.Outlined);
            body.AddComponentParameter(15, "OnClickCallback",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectRun(null, null)));
            body.AddAttribute(16, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, Loc["transSearchShowAllResults"].Value)));
            body.CloseComponent();
        }
        else
        {
            body.OpenComponent<RenriraButton>(17);
            body.AddComponentParameter(18, "ButtonType", ButtonType.Outlined);
            body.AddComponentParameter(19, "OnClickCallback",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => SelectRun(result.LocationName, run.VisibleRunName)));
            body.AddAttribute(20, "ChildContent", (RenderFragment)(content =>
                content.AddContent(0, Loc["transSearchShowOnMap"].Value)));
            body.CloseComponent();
        }
        body.CloseElement();
    }

    private string ValueOrNotAvailable(string? value)
    {
        // Null or empty values are replaced by the localized "na" text.
        return string.IsNullOrEmpty(value) ? Loc["na"].Value : value;
    }

    private static void RenderLabelValue(RenderTreeBuilder builder, int sequence, string label, string? value, bool? empty = null)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RenriraLabelValue>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Value", value);
        // Empty is sent only when the caller supplies it; otherwise the component's own default
        // applies.
        if (empty.HasValue)
        {
            builder.AddComponentParameter(3, "Empty", empty.Value);
        }
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// DefaultValue is taken from the current selection on each render, and a chosen option is
    /// passed back to onSelected, which writes the page field.
    /// </summary>
    private void RenderSelect(RenderTreeBuilder builder, int sequence, string label, int defaultValue,
        List<Option<int>> options, Action<int> onSelected, string style)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RenriraSelect<int>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Required", true);
        builder.AddComponentParameter(3, "DefaultValue", defaultValue);
        builder.AddComponentParameter(4, "Options", options);
        builder.AddComponentParameter(5, "ValueSelected",
            EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, args => onSelected(args.Value)));
        builder.AddComponentParameter(6, "Style", style);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void RenderInformationState(RenderTreeBuilder builder, int sequence, string title, string message,
        string graphicUrl, int height, int width)
    {
        // Used for the disabled, no-district and no-results states; the region keeps its inner
        // sequence numbers separate from the caller's.
        builder.OpenRegion(sequence);
        builder.OpenComponent<InformationState>(0);
        builder.AddComponentParameter(1, "Title", title);
        builder.AddComponentParameter(2, "Message", message);
        builder.AddComponentParameter(3, "GraphicSVGUrl", graphicUrl);
        builder.AddComponentParameter(4, "Height", height);
        builder.AddComponentParameter(5, "Width", width);
        builder.CloseComponent();
        builder.CloseRegion();
    }
    #endregion
    #endregion
    
}
