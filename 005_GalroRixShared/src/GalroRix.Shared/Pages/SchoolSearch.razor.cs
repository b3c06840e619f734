/*
 * Renders a school search page directly through BuildRenderTree and loads its data after the first
 * render. OnAfterRenderAsync either reuses the district held by DistrictInformationService or
 * fetches one for the District query value, then fills the grade, optional program and term lists
 * and decides whether to show the district message. BuildRenderTree picks a skeleton, a
 * no-district state, the search form or a disabled notice from DistrictLoaded and DistrictInfo.
 * SearchAsync checks the selections and address coordinates, sends the request through
 * NetworkService and stores results that RenderSearch shows as cards. UseAuthentication is shared
 * state, passed negated to the list, search and address calls.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using AlreMex;
using AlreMex.Components;
using ButtonType = AlreMex.ButtonType;

namespace GalroRix.Shared.Pages;

/// <summary>
/// Page that lets a user find the schools serving a grade, program and address in a district.
/// </summary>
[Authorize]
[AllowAnonymous]
[Route("/schoolsearch")]
public class SchoolSearch : ComponentBase
{
    #region Services

    [Inject]
    private ILogger<SchoolSearch> Logger { get; set; } = default!;

    [Inject]
    private ISimpleSettings SimpleSettings { get; set; } = default!;

    [Inject]
    private IDistrictInformationService DistrictInformationService { get; set; } = default!;

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Inject]
    private INetworkService NetworkService { get; set; } = default!;

    [Inject]
    private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    #endregion

    /// <summary>
    /// District identifier supplied in the query string
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public string District { get; set; } = string.Empty;


    /// <summary>
    /// Used to always pull district information from the network when going to the page, instead of using the information on the application state.
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public bool ForceRefresh { get; set; }

    /// <summary>
    /// Set to true once the district lookup finishes, even when no district was found; until then
    /// BuildRenderTree shows skeleton placeholders.
    /// </summary>
    private bool DistrictLoaded { get; set; }
    /// <summary>
    /// True only when the user is not authenticated and the district has a non-empty message.
    /// </summary>
    private bool _showInlineMessage = false;
    /// <summary>
    /// A non-empty value shows the error block under the search button. It is cleared when
    /// validation passes.
    /// </summary>
    private string ErrorMessage { get; set; } = string.Empty;
    /// <summary>
    /// -1 means no grade is chosen, and SearchAsync rejects it. GetGrades sets it to 0, the "any"
    /// entry, and only then does RenderResultCard list each school's grades.
    /// </summary>
    private int SelectedGrade { get; set; } = -1;
    /// <summary>
    /// Stays -1 when programs are never loaded, because the setting is off or no content came back.
    /// It is then sent as -1 in the request.
    /// </summary>
    private int SelectedProgram { get; set; } = -1;
    /// <summary>
    /// -1 means no term, and the request's TermId is left unset. Otherwise it holds the id of the
    /// last term flagged Default.
    /// </summary>
    private int SelectedTerm { get; set; } = -1;

    /// <summary>
    /// First set from whether a stored district exists, then overwritten by
    /// IsUserAuthenticatedAsync. The grade, program and term requests run before that call, so they
    /// use the first value.
    /// </summary>
    private bool UseAuthentication { get; set; }

    /// <summary>
    /// Turns on the divider and the results area. It is reset to false when a search request fails.
    /// </summary>
    private bool SearchedAtLeastOnce { get; set; }

    private bool Searching { get; set; }

    /// <summary>
    /// Null after loading means no district could be found or reused, which renders the no-district
    /// state.
    /// </summary>
    private DistrictInformation? DistrictInfo { get; set; }
    private List<Option<int>> GradeOptions { get; set; } = new();
    private List<Option<int>> ProgramOptions { get; set; } = new();
    private List<Option<int>> TermOptions { get; set; } = new();
    /// <summary>
    /// Null while a search request is outstanding, which shows the loading component. An empty list
    /// shows the no-schools state.
    /// </summary>
    private List<SchoolSearchResult> SchoolSearchResults { get; set; } = new();
      
    /// <summary>
    /// Items 1 and 2 are the coordinates sent as X and Y, and items 3 and 4 are the street name and
    /// suffix type. AddressSearch updates the tuple through AddressLocationChanged. A zero in
    /// either coordinate fails validation.
    /// </summary>
    private (double, double, string, string) AddressLocation { get; set; } = new(0.0, 0.0, string.Empty, string.Empty);
      
    #region Overrides
    /// <summary>
    /// Stays empty on tablets. Otherwise the full-width class is applied to the back-to-login
    /// button.
    /// </summary>
    private string backToLoginClass = string.Empty;
    protected override async Task OnInitializedAsync()
    {
        if (!await DeviceSettings.IsTabletAsync())
        {
            backToLoginClass = "button-full-width";
        }
        await base.OnInitializedAsync();
    }

    /// <summary>
    /// All loading happens only on the first render, so the skeleton is visible first; later
    /// renders do nothing here.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (firstRender)
        {
            Logger.LogInformation("Loading page for the first time");
           
            // With no District in the query, the district already held by the service is reused. A
            // non-null district also turns on UseAuthentication.
            if(string.IsNullOrEmpty(District))
            {
                Logger.LogInformation("Using existing district information");
                DistrictInfo = DistrictInformationService.DistrictInformation;
                UseAuthentication = DistrictInfo != null;
            }
            else
            {
                Logger.LogInformation("District is provided in URL, getting online");
                // ForceRefresh makes the fetch skip the cache. A failed fetch leaves DistrictInfo
                // null.
                await GetDistrictInformation(ForceRefresh);
            }
            // Set even when no district was found, so the page moves from the skeleton to the
            // no-district state.
            DistrictLoaded = true;
            // A re-render must be requested explicitly, because finishing OnAfterRenderAsync does
            // not trigger one.
            await InvokeAsync(StateHasChanged);

            if (DistrictInfo != null)
            {
                await GetGrades(ForceRefresh);

                // Programs load only when the district configuration enables them; otherwise
                // ProgramOptions stays empty and no program select is drawn.
                if(DistrictInfo.DistrictConfiguration?.ShowProgramInSchoolSearch ?? false)
                {
                    await GetPrograms(ForceRefresh);
                }

                await GetAcademicYears(ForceRefresh);

                // Runs after the lists have loaded and overwrites UseAuthentication, which later
                // searches and AddressSearch use.
                var authenticated = await IsUserAuthenticatedAsync();

                // For example, an anonymous visitor whose district has a message sees it; a
                // signed-in user never does, and neither does anyone when the message is empty.
                _showInlineMessage =
                    !authenticated &&
                    !string.IsNullOrEmpty(DistrictInfo.DistrictMessage);

                Logger.LogInformation($"Show inline message: {_showInlineMessage}");
                await InvokeAsync(StateHasChanged);
            }
        }
    }
    #endregion

    #region Rendering

    /// <summary>
    /// Each branch below uses its own fixed sequence number (12 to 15), so the diff treats
    /// switching states as replacing content. The three elements opened here are closed at the end
    /// in reverse order.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "schoolsearch--body");
        builder.AddAttribute(2, "slot", "body");

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "tyl-content");

        builder.OpenComponent<PageTitle>(5);
        builder.AddAttribute(6, "ChildContent", (RenderFragment)(title => title.AddContent(0, Loc[nameof(AppStrings.SchoolSearchPageTitle)].Value)));
        builder.CloseComponent();

        builder.OpenComponent<RenriraToolbar>(7);
        builder.AddComponentParameter(8, "Slot", "body-header");
        builder.AddAttribute(9, "StartContent", (RenderFragment)RenderToolbarTitle);
        builder.CloseComponent();

        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "class", "tyl-content-container__v1");

        if (!DistrictLoaded)
        {
            builder.AddMarkupContent(12,
                "<div class=\"schoolsearch--centered-body\"><renrira-skeleton list></renrira-skeleton>\n" +
                "<renrira-skeleton list></renrira-skeleton>\n" +
                "<div class=\"schoolsearch--button-container\"><renrira-skeleton style=\"float: right;\" button></renrira-skeleton></div></div>");
        }
        else if (DistrictInfo == null)
        {
            RenderNoDistrict(builder, 13);
        }
        else if (DistrictInfo.EnableSchoolSearch)
        {
            RenderSearch(builder, 14);
        }
        else
        {
            RenderInformationState(builder, 15,
                Loc[nameof(AppStrings.SchoolSearchNotEnabled)].Value,
                Loc[nameof(AppStrings.SchoolSearchNotEnabledMsg)].Value,
                "https://cdn.forge.tylertech.com/v1/images/spot-hero/not-viewable-spot-hero.svg",
                250, 250);
        }

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Appends " - " and the district name only when the district came from the query string and
    /// loaded. A district reused from the service shows just the page title.
    /// </summary>
    private void RenderToolbarTitle(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "h1");
        builder.AddAttribute(1, "id", "schoolsearch-title-lbl");
        builder.AddAttribute(2, "class", "tyl-typography--headline5");
        builder.AddContent(3, Loc[nameof(AppStrings.SchoolSearchPageTitle)].Value);

        if (!string.IsNullOrEmpty(District) && DistrictInfo != null)
        {
            builder.OpenElement(4, "span");
            builder.AddContent(5, " - ");
            builder.AddContent(6, DistrictInfo.DistrictName);
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Opening a region lets the inner sequence numbers restart at 0, independent of the caller's
    /// numbering.
    /// </summary>
    private void RenderNoDistrict(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);

        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "schoolsearch--no-district-container");

        RenderInformationState(builder, 2,
            Loc[nameof(AppStrings.schoolSearchNoDistrict)].Value,
            Loc[nameof(AppStrings.schoolSearchNoDistrictMsg)].Value,
            "https://cdn.forge.tylertech.com/v1/images/spot-hero/real-estate-spot-hero.svg",
            150, 350);

        // This button saves the current address and goes to the login page through
        // GoToLoginButtonClick.
        builder.OpenComponent<RenriraButton>(3);
        builder.AddComponentParameter(4, "Identifier", "schoolsearch--to-login-button");
        builder.AddComponentParameter(5, "Class", backToLoginClass);
        builder.AddComponentParameter(6, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, GoToLoginButtonClick));
        builder.AddComponentParameter(7, "ButtonType", default(ButtonType));
        builder.AddAttribute(8, "ChildContent", (RenderFragment)(content => content.AddContent(0, Loc[nameof(AppStrings.SchoolSearchBackToLogin)].Value)));
        builder.CloseComponent();

        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// Builds the optional district message, the selects, the address picker, the search button and
    /// error block, then the results area. The region keeps the sequence numbers local.
    /// </summary>
    private void RenderSearch(RenderTreeBuilder builder, int sequence)
    {
        builder.OpenRegion(sequence);

        if (_showInlineMessage)
        {
            builder.OpenComponent<RenriraInlineMessage>(0);
            builder.AddComponentParameter(1, "Class", "schoolsearch--inline-message");
            builder.AddComponentParameter(2, "Icon", "info");
            builder.AddComponentParameter(3, "Theme", InlineMessageTheme.Info);
            builder.AddComponentParameter(4, "Title", Loc[nameof(AppStrings.SchoolSearchDistrictMessageTitle)].Value);
            builder.AddComponentParameter(5, "Message", DistrictInfo?.DistrictMessage);
            builder.CloseComponent();
        }

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "schoolsearch--centered-body");

        // The term select appears only with more than one term. With a single term, a Default flag
        // still sets SelectedTerm, even though the select is hidden.
        if (TermOptions.Count > 1)
        {
            RenderSelect(builder, 8, Loc[nameof(AppStrings.schoolSearchAcademicYear)].Value, SelectedTerm, TermOptions, value => SelectedTerm = value);
        }

        RenderSelect(builder, 9, Loc[nameof(AppStrings.SchoolSearchGradeList)].Value, SelectedGrade, GradeOptions, value => SelectedGrade = value);

        if (DistrictInfo?.DistrictConfiguration?.ShowProgramInSchoolSearch ?? false)
        {
            RenderSelect(builder, 10, Loc[nameof(AppStrings.SchoolSearchProgramList)].Value, SelectedProgram, ProgramOptions, value => SelectedProgram = value);
        }

        // AddressSearch gets the current tuple and reports changes back through
        // AddressLocationChanged, which replaces AddressLocation.
        builder.OpenComponent<AddressSearch>(11);
        builder.AddComponentParameter(12, "SearchAnonymously", !UseAuthentication);
        builder.AddComponentParameter(13, "DistrictInfo", DistrictInfo);
        builder.AddComponentParameter(14, "AddressLocation", AddressLocation);
        builder.AddComponentParameter(15, "AddressLocationChanged",
            EventCallback.Factory.Create<(double, double, string, string)>(this, value => AddressLocation = value));
        builder.CloseComponent();

        builder.OpenElement(16, "div");
        builder.AddAttribute(17, "class", "schoolsearch--button-container");
        builder.OpenComponent<RenriraButton>(18);
        builder.AddComponentParameter(19, "Identifier", "schoolsearch--search-button");
        builder.AddComponentParameter(20, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, SearchAsync));
        builder.AddComponentParameter(21, "ButtonType", default(ButtonType));
        // Disabled while a request is outstanding, so repeated clicks cannot start overlapping
        // searches.
        builder.AddComponentParameter(22, "Disabled", Searching);
        builder.AddAttribute(23, "ChildContent", (RenderFragment)(content => content.AddContent(0, Loc[nameof(AppStrings.Search)].Value)));
        builder.CloseComponent();
        builder.CloseElement();

        if (!string.IsNullOrEmpty(ErrorMessage))
        {
            builder.OpenElement(24, "div");
            builder.AddAttribute(25, "id", "schoolsearch--error-message-container");
            builder.OpenComponent<RenriraInlineMessage>(26);
            builder.AddComponentParameter(27, "Identifier", "schoolsearch--error-message");
            builder.AddComponentParameter(28, "Theme", default(InlineMessageTheme));
            builder.AddComponentParameter(29, "Message", ErrorMessage);
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.CloseElement();

        if (SearchedAtLeastOnce)
        {
            builder.OpenComponent<RenriraDivider>(30);
            builder.CloseComponent();
        }

        builder.OpenElement(31, "div");
        builder.AddAttribute(32, "class", "tyl-content-container__v1");

        if (SearchedAtLeastOnce)
        {
            // SearchAsync sets the list to null just before the network call, so this branch shows
            // progress.
            if (SchoolSearchResults == null)
            {
                builder.OpenComponent<LoadingBus>(33);
                builder.AddComponentParameter(34, "LoadingTitle", Loc[nameof(AppStrings.SchoolSearchFinding)].Value);
                builder.CloseComponent();
            }
            else if (SchoolSearchResults.Any())
            {
                builder.OpenElement(35, "div");
                builder.AddAttribute(36, "id", "schoolsearch--result-grid");

                // Each card gets its own result, because the foreach variable is a new variable on
                // each iteration and the lambda captures that one.
                foreach (var result in SchoolSearchResults)
                {
                    builder.OpenComponent<RenriraCard>(37);
                    builder.AddAttribute(38, "BodyContent", (RenderFragment)(card => RenderResultCard(card, result)));
                    builder.CloseComponent();
                }

                builder.CloseElement();
            }
            else
            {
                RenderInformationState(builder, 39,
                    Loc[nameof(AppStrings.SchoolSearchNoSchoolsFound)].Value,
                    Loc[nameof(AppStrings.SchoolSearchNoSchoolsFoundMsg)].Value,
                    "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-empty-state-spot-hero.svg",
                    150, 150);
            }
        }

        builder.CloseElement();

        builder.CloseRegion();
    }

    /// <summary>
    /// Draws the school image and name, an optional bus message, the address, the grade names when
    /// "any" grade was searched, and the enrollment boundary when present.
    /// </summary>
    private void RenderResultCard(RenderTreeBuilder builder, SchoolSearchResult result)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "schoolsearch--single-result-grid");
        builder.AddMarkupContent(2,
            "<div class=\"schoolsearch--result-school-img\"><img class=\"schoolsearch-school-img\" width=\"64\" height=\"64\" " +
            "src=\"https://cdn.forge.tylertech.com/v1/images/spot/school-spot.svg\" alt=\"northwind-software\"></div>\n");
        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "schoolsearch--result-school-name");
        builder.OpenElement(5, "h2");
        builder.AddContent(6, result.LocationName);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        // When the configuration enables it, walkers get a warning message and others get a
        // bus-service info message.
        if (DistrictInfo?.DistrictConfiguration?.ShowWalkerWarningInSchoolSearch ?? false)
        {
            if (result.Walker)
            {
                builder.OpenComponent<RenriraInlineMessage>(7);
                builder.AddComponentParameter(8, "Icon", "bus_alert");
                builder.AddComponentParameter(9, "Message", Loc[nameof(AppStrings.SchoolSearchWalkerWarning)].Value);
                builder.AddComponentParameter(10, "Theme", InlineMessageTheme.Warning);
                builder.CloseComponent();
            }
            else
            {
                builder.OpenComponent<RenriraInlineMessage>(11);
                builder.AddComponentParameter(12, "Icon", "directions_bus");
                builder.AddComponentParameter(13, "Message", Loc[nameof(AppStrings.SchoolSearchBusServiceAvailable)].Value);
                builder.AddComponentParameter(14, "Theme", InlineMessageTheme.Info);
                builder.CloseComponent();
            }
        }

        builder.OpenElement(15, "div");
        builder.AddAttribute(16, "class", "schoolsearch--result-details");

        builder.OpenComponent<RenriraLabelValue>(17);
        builder.AddComponentParameter(18, "Icon", "place");
        builder.AddComponentParameter(19, "Label", Loc[nameof(AppStrings.SchoolSearchAddress)].Value);
        builder.AddComponentParameter(20, "Value", result.Address.ToString());
        builder.CloseComponent();

        // Grades are listed only for an "any" search. Names are joined with commas and no spaces,
        // so ["K","1"] becomes "K,1".
        if (SelectedGrade == 0 && result.GradeNames.Any())
        {
            builder.OpenComponent<RenriraLabelValue>(21);
            builder.AddComponentParameter(22, "Icon", "school");
            builder.AddComponentParameter(23, "Label", Loc[nameof(AppStrings.SchoolSearchGrades)].Value);
            builder.AddComponentParameter(24, "Value", string.Join(',', result.GradeNames));
            builder.CloseComponent();
        }

        if (!string.IsNullOrEmpty(result.EnrollmentBoundary))
        {
            builder.OpenComponent<RenriraLabelValue>(25);
            builder.AddComponentParameter(26, "Icon", "fence");
            builder.AddComponentParameter(27, "Label", Loc[nameof(AppStrings.SchoolSearchEnrollmentBoundary)].Value);
            builder.AddComponentParameter(28, "Value", result.EnrollmentBoundary);
            builder.CloseComponent();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// DefaultValue shows the current selection. The ValueSelected callback passes the chosen int
    /// to onSelected, which writes the matching Selected property.
    /// </summary>
    private void RenderSelect(RenderTreeBuilder builder, int sequence, string label, int defaultValue, List<Option<int>> options, Action<int> onSelected)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<RenriraSelect<int>>(0);
        builder.AddComponentParameter(1, "Label", label);
        builder.AddComponentParameter(2, "Required", true);
        builder.AddComponentParameter(3, "DefaultValue", defaultValue);
        builder.AddComponentParameter(4, "Options", options);
        builder.AddComponentParameter(5, "ValueSelected",
            EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, args => onSelected(args.Value)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wraps InformationState in a region so the caller supplies a single sequence number. Height
    /// and width are passed through unchanged.
    /// </summary>
    private void RenderInformationState(RenderTreeBuilder builder, int sequence, string title, string message, string graphicUrl, int height, int width)
    {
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

    #region Events

    private async Task GoToLoginButtonClick(MouseEventArgs args)
    {
        // save the state so the user can be redirected back to the same place
        await SimpleSettings.SaveItem<string>("REDIRECT_URL", NavigationManager.Uri, TimeSpan.FromMinutes(5));

        // The arguments are forceLoad false and replace false, so navigation stays in the app and
        // adds a history entry.
        NavigationManager.NavigateTo("/login", false, false);
    }

    #endregion

    #region Network

    /// <summary>
    /// District is passed as both of the first two arguments. On failure DistrictInfo keeps its
    /// previous value, which is null on first load.
    /// </summary>
    private async ValueTask GetDistrictInformation(bool skipCache = false)
    {
        var apiResult = await NetworkService.GetPublicDistrictInformationAsync(District, District, skipCache ? CacheFlags.SkipCache : CacheFlags.Default, true);

        if (apiResult.IsSuccessStatusCode)
        {
            DistrictInfo = apiResult.Content;
        }
    }

    /// <summary>
    /// Grade ids come from the service. Value 0 is reserved for the localized "any" entry placed
    /// first.
    /// </summary>
    private async ValueTask GetGrades(bool skipCache = false)
    {
        var apiResult = await NetworkService.GetGradesAsync(DistrictInfo?.DistrictConfiguration?.ProxyLocation, District, skipCache ? CacheFlags.SkipCache : CacheFlags.Default, !UseAuthentication);

        // The list is cleared first so a reload does not duplicate entries. If no content arrives,
        // it stays empty.
        GradeOptions.Clear();
        if (apiResult.Content != null)
        {
            GradeOptions.Add(new Option<int>() { Value = 0, Label = Loc[nameof(AppStrings.SchoolSearchGradeAny)] });

            foreach (var grade in apiResult.Content)
            {
                var gradeOption = new Option<int>() { Value = grade.GradeId, Label = grade.GradeName };
                GradeOptions.Add(gradeOption);
            }
        }

        // Set to 0 whether or not content arrived, so a search is never blocked by the -1 check
        // after loading.
        SelectedGrade = 0;
        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Fills ProgramOptions with an "any" entry (0) and the returned programs, then picks a default
    /// selection.
    /// </summary>
    private async Task GetPrograms(bool skipCache = false)
    {
        var apiResult = await NetworkService.GetProgramsAsync(DistrictInfo?.DistrictConfiguration?.ProxyLocation, District, skipCache ? CacheFlags.SkipCache : CacheFlags.Default, !UseAuthentication);

        ProgramOptions.Clear();
        if (apiResult.Content != null)
        {
            ProgramOptions.Add(new Option<int>() { Value = 0, Label = Loc[nameof(AppStrings.transSearchAny)] });
            
            foreach (var program in apiResult.Content)
            {
                var programOption = new Option<int>() { Value = program.ProgramId, Label = program.ProgramName };
                ProgramOptions.Add(programOption);
            }

            // With no default code configured, "any" (0) is chosen. Otherwise the program whose
            // ProgramCode matches is used; for example, a match with ProgramId 7 selects 7, and no
            // match falls back to 0.
            if (string.IsNullOrEmpty(DistrictInfo?.DistrictConfiguration?.DefaultProgramCodeInSchoolSearch))
            {
                SelectedProgram = 0;
            }
            else
            {
                SelectedProgram = apiResult.Content?
                    .FirstOrDefault(x => x.ProgramCode == DistrictInfo?.DistrictConfiguration?.DefaultProgramCodeInSchoolSearch)?
                    .ProgramId ?? 0;
            }

        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Unlike grades and programs, no "any" entry is added. If no term is flagged Default,
    /// SelectedTerm keeps its prior value, -1 on first load.
    /// </summary>
    private async ValueTask GetAcademicYears(bool skipCache = false)
    {
        var apiResult = await NetworkService.GetScheduledTermsAsync(DistrictInfo?.DistrictConfiguration?.ProxyLocation, District, skipCache ? CacheFlags.SkipCache : CacheFlags.Default, !UseAuthentication);

        TermOptions.Clear();
        if (apiResult.Content != null)
        {
            foreach (var term in apiResult.Content)
            {
                var termOption = new Option<int>() { Value = term.TermId, Label = term.TermName };
                TermOptions.Add(termOption);

                // When several terms are flagged Default, the last one in the list wins.
                if (term.Default)
                {
                    SelectedTerm = term.TermId;
                }
            }
        }

        await InvokeAsync(StateHasChanged);
    }

    /// <summary>
    /// Searching and SearchedAtLeastOnce are set first so the button disables and the results area
    /// appears. Validation may then return early.
    /// </summary>
    private async Task SearchAsync(MouseEventArgs args)
    {
        Searching = true;
        SearchedAtLeastOnce = true;

        // For example, a grade chosen but no address picked leaves the coordinates at (0, 0), so
        // the error is shown and no request is sent.
        if (SelectedGrade == -1 || AddressLocation.Item1 == 0 || AddressLocation.Item2 == 0)
        {
            ErrorMessage = Loc[nameof(AppStrings.SchoolSearchValidSearch)];
            Searching = false;
            await InvokeAsync(StateHasChanged);
            return;
        }

        ErrorMessage = string.Empty;
        await InvokeAsync(StateHasChanged);

        // A render with a null list shows the loading component while the request is in flight.
        SchoolSearchResults = null!;
        await InvokeAsync(StateHasChanged);


        SchoolSearchRequest schoolSearch = new()
        {
            GradeId = SelectedGrade,
            ProgramId = SelectedProgram,
            X = AddressLocation.Item1,
            Y = AddressLocation.Item2,
            StreetName = AddressLocation.Item3,
            SuffixType = AddressLocation.Item4
        };

        // TermId is set only when a term was chosen; with -1 the request keeps its own default.
        if(SelectedTerm != -1)
        {
            schoolSearch.TermId = SelectedTerm;
        }

        var apiResult = await NetworkService.FindNearbySchoolsForGradeAndAddressAsync(schoolSearch, DistrictInfo?.DistrictConfiguration?.ProxyLocation, District, !UseAuthentication);
        // Cleared before the outcome is handled, so the button re-enables on both success and
        // failure.
        Searching = false;

        if(apiResult.IsSuccessStatusCode)
        {
            // An empty result list renders the no-schools state, not the loading component.
            SchoolSearchResults = apiResult.Content.ToList();
            await InvokeAsync(StateHasChanged);
        }
        else
        {
            // On failure, the results area is hidden again and the list is reset to empty, so a
            // later render never sees the null loading marker.
            ErrorMessage = Loc[nameof(AppStrings.SchoolSearchSomethingWrong)];
            SearchedAtLeastOnce = false;
            SchoolSearchResults = new();
            await InvokeAsync(StateHasChanged);
        }
    }

    #endregion

    #region Private Functions

    /// <summary>
    /// Besides returning the result, this overwrites UseAuthentication. A missing user or identity
    /// counts as not authenticated.
    /// </summary>
    private async ValueTask<bool> IsUserAuthenticatedAsync()
    {
        var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
        UseAuthentication = state.User?.Identity?.IsAuthenticated ?? false;
        return UseAuthentication;
    }
    
    #endregion
}
