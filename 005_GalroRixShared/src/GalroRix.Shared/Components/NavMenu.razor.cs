/*
 * Renders a navigation drawer by building its render tree in code: a header with the user's name,
 * district and academic year, page links shown according to district feature flags, a district
 * switcher, account actions, and two dialogs for "about" and for confirming that the user wants to
 * leave a district. After the first render and on every authentication change, the user is read
 * from the authentication state provider. CheckIfMultipleDistricts and GetCurrentAcademicYear then
 * fill the fields (_userApps, names, _currentDistrict, _currentAcademicYear) that the build
 * methods read on the next render. ToggleNavMenu opens and closes the drawer and refreshes the
 * user data at most once every five minutes. Leaving a district runs through a confirmation
 * dialog, an API call and clearing of locally stored data, and ends in re-authentication: a login
 * redirect in the browser, or repeated token requests on other platforms.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using Refit;
using Sentry;
using System.Security.Claims;
using AlreMex;
using static System.Net.WebRequestMethods;
using Microsoft.Extensions.Logging;
using ForgeComponents = AlreMex.Components;

namespace GalroRix.Shared
{
    /// <summary>
    /// Only authorized users get this component, yet every user-specific section still checks
    /// _currentUser, which stays null until the first render has loaded the authentication state.
    /// </summary>
    [Authorize]
    public class NavMenu : ComponentBase
    {
        /// <summary>
        /// The framework fills these services before any lifecycle method runs; default! only
        /// silences the nullable warning on the initializer.
        /// </summary>
        [Inject] IAuthenticationService AuthenticationService { get; set; } = default!;
        [Inject] IFormService FormService { get; set; } = default!;
        [Inject] RenriraToast RenriraToast { get; set; } = default!;
        [Inject] RenriraBusyIndicator RenriraBusyIndicator { get; set; } = default!;
        [Inject] INetworkService NetworkService { get; set; } = default!;
        [Inject] IDistrictInformationService DistrictInformationService { get; set; } = default!;
        [Inject] IDeviceSettings DeviceSettings { get; set; } = default!;
        [Inject] IStudentService StudentService { get; set; } = default!;
        [Inject] RenriraDialog RenriraDialog { get; set; } = default!;
        [Inject] ISimpleSettings SimpleSettings { get; set; } = default!;
        [Inject] IAccessTokenProvider TokenProvider { get; set; } = default!;
        [Inject] IConfiguration Configuration { get; set; } = default!;
        [Inject] private SignOutSessionStateManager SignOutManager { get; set; } = default!;
        [Inject] private AuthenticationStateProvider AuthenticationStateProvider { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = default!;
        [Inject] private ILogger<NavMenu> Logger { get; set; } = default!;

        /// <summary>
        /// Set once in OnInitializedAsync and passed to the drawer on every render; the drawer type
        /// is not re-evaluated if the screen size changes later.
        /// </summary>
        private DrawerType _drawerType { get; set; }

        /// <summary>
        /// Adds the suffix of the bus page title: "Location" when the district has the map enabled,
        /// and "Schedule" otherwise, including when the service is null. It is formatted into the
        /// buslocTitle string in BuildNavigationItems.
        /// </summary>
        private string _busPageTitleEnding
        {
            get
            {
                return (DistrictInformationService?.IsMapEnabled() ?? false) ? Loc["Location"] : Loc["Schedule"];
            }
        }


        /// <summary>
        /// Null until OnAfterRenderAsync or AuthenticationStateChanged assigns it; the build
        /// methods treat null as not authenticated.
        /// </summary>
        private ClaimsPrincipal? _currentUser;
        /// <summary>
        /// Groups returned by the current-user API. While this and _currentDistrict are both null,
        /// the header shows skeleton placeholders; it is null or empty until a successful load, so
        /// no page links appear before then.
        /// </summary>
        private IList<MyRideUserGroup>? _userApps;
        /// <summary>
        /// An empty value hides the academic year label in the header; only a successful response
        /// with an external schedule makes it non-empty.
        /// </summary>
        private string _currentAcademicYear = string.Empty;
        private List<Option<int>> _availableAcademicYears = [];
        /// <summary>
        /// Milliseconds waited after each token attempt in the mobile leave-district loop; with
        /// three attempts and no early exit, that loop waits about 15 seconds in total.
        /// </summary>
        private const int ACCESS_TOKEN_ATTEMPTS_DELAY = 5000;
        /// <summary>
        /// Screen width above which a browser or Mac Catalyst build uses an inline drawer. The same
        /// value is also passed as the last argument to both busy indicator calls.
        /// </summary>
        private const int DRAWER_TYPE_WIDTH = 1000;
        private const int ACCESS_TOKEN_MAX_ATTEMPTS = 3;
        /// <summary>
        /// Scoped-CSS attribute added to every element this component creates, so that its isolated
        /// style rules match; the raw skeleton markup repeats the same value by hand.
        /// </summary>
        private const string CSS_SCOPE = "b-t3kvj5jiqs";
        private const string LEAVE_DISTRICT_GRAPHIC_URL = "https://cdn.forge.tylertech.com/v1/images/spot/yield-sign-spot.svg";
        private int _defaultAcademicYear = -1;
        /// <summary>
        /// Set by ChangeDistrict just before it navigates; while it is true, BuildRenderTree leaves
        /// the drawer out and renders only the two dialogs.
        /// </summary>
        private bool _changingDistrict;
        /// <summary>
        /// Drives the drawer's Open parameter. ToggleNavMenu flips it, and OpenPage, SignOut and
        /// the drawer's close callback reset it to false.
        /// </summary>
        private bool _openDrawer;
        /// <summary>
        /// The dialogs receive the inverse of this flag as their last open argument, so tablets get
        /// a different value from other devices.
        /// </summary>
        private bool IsTablet { get; set; } = false;
        private bool _userHasDistrict;
        private bool _formsRequiredLockDown = false;

        private List<string> _pagesLockedIfFormsExist =
        [
            "mystudents",
            "messagecenter",
            "buslocation",
        ];

        /// <summary>
        /// Group identifier read from the access token; it marks the selected district item and is
        /// compared with the loaded district's guid to decide whether to reload district
        /// information.
        /// </summary>
        private string? _currentDistrict;
        /// <summary>
        /// Filled from the current-user API, or else split from the identity name. An empty first
        /// name makes ToggleNavMenu refresh regardless of the five-minute throttle.
        /// </summary>
        private string _firstName = "";
        private string _lastName = "";

        /// <summary>
        /// Starts at MinValue, so the first ToggleNavMenu call always refreshes the user data.
        /// </summary>
        private DateTime lastMenuRefresh = DateTime.MinValue;

        #region Layout
        /// <summary>
        /// Render tree sequence numbers are fixed for each call site so that the diff can match
        /// frames across renders. The drawer content uses 0–151, the about dialog 152–172, the
        /// separator 173 and the leave dialog 174–199, so no range overlaps. The dialogs sit
        /// outside the _changingDistrict check, so they stay in the tree even while the drawer is
        /// hidden.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (!_changingDistrict)
            {
                builder.OpenComponent<ForgeComponents.RenriraDrawer>(0);
                builder.AddComponentParameter(1, "Identifier", "hamburger-menu-drawer");
                builder.AddComponentParameter(2, "DrawerType", _drawerType);
                builder.AddComponentParameter(3, "Open", _openDrawer);
                // Resets _openDrawer when the drawer reports that it has closed, so the field
                // matches the drawer and the next ToggleNavMenu opens it rather than closing it.
                builder.AddComponentParameter(4, "DrawerClosedCallback", EventCallback.Factory.Create(this, () => { _openDrawer = false; }));
                builder.AddAttribute(5, "ChildContent", (RenderFragment)BuildDrawerContent);
                builder.CloseComponent();
            }

            BuildAboutDialog(builder);
            builder.AddMarkupContent(173, "\n\n");
            BuildConfirmLeavingDialog(builder);
        }

        /// <summary>
        /// The header, page links and district switcher appear only for an authenticated user. The
        /// account list and the footer About button are always emitted, but BuildAccountItems
        /// itself adds nothing for an unauthenticated user.
        /// </summary>
        private void BuildDrawerContent(RenderTreeBuilder builder)
        {
            if (_currentUser?.Identity?.IsAuthenticated ?? false)
            {
                builder.OpenElement(6, "div");
                builder.AddAttribute(7, "slot", "header");
                builder.AddAttribute(8, "class", "navigation-header");
                builder.AddAttribute(9, CSS_SCOPE);
                // Skeletons show only before any user data has loaded. If groups have loaded but
                // no district is known, neither the skeletons nor the logo appear, and only the
                // name and avatar follow.
                if (_userApps == null && _currentDistrict == null)
                {
                    // AddMarkupContent inserts the string as it is and adds no attributes, so the
                    // scope attribute is written into each tag by hand.
                    builder.AddMarkupContent(10, "<renrira-skeleton form-field class=\"nav-menu--skeleton-item\" b-t3kvj5jiqs></renrira-skeleton>\n                    <renrira-skeleton form-field class=\"nav-menu--skeleton\" b-t3kvj5jiqs></renrira-skeleton>\n                    <renrira-skeleton text class=\"nav-menu--skeleton\" b-t3kvj5jiqs></renrira-skeleton>");
                }
                else if (_currentDistrict != null)
                {
                    builder.OpenComponent<DistrictLogo>(11);
                    builder.CloseComponent();
                }
                builder.OpenComponent<UserNameAndAvatar>(12);
                builder.AddComponentParameter(13, "FirstName", _firstName);
                builder.AddComponentParameter(14, "LastName", _lastName);
                builder.CloseComponent();
                if (_currentDistrict != null)
                {
                    builder.OpenElement(15, "p");
                    builder.AddAttribute(16, "id", "hamburger-header-districtname");
                    builder.AddAttribute(17, "class", "tyl-typography--body2");
                    builder.AddAttribute(18, CSS_SCOPE);
                    builder.AddContent(19, DistrictInformationService?.DistrictInformation?.DistrictName);
                    builder.CloseElement();
                }
                if (!string.IsNullOrEmpty(_currentAcademicYear))
                {
                    builder.OpenComponent<ForgeComponents.RenriraLabelValue>(20);
                    builder.AddComponentParameter(21, "Identifier", "hamburger-menu-academicyear-label");
                    builder.AddComponentParameter(22, "Label", (string)Loc["navMenuCurrentAcademicYear"]);
                    builder.AddComponentParameter(23, "Value", _currentAcademicYear);
                    builder.AddComponentParameter(24, "Style", "text-align: center;");
                    builder.CloseComponent();
                }
                builder.CloseElement();
                builder.AddMarkupContent(25, "\n            ");
                // The page links use sequences 28 through 76: seven AddMenuItem calls, each taking
                // seven numbers from its base (28, 35, …, 70). The next literal here therefore
                // starts at 77.
                builder.OpenComponent<ForgeComponents.RenriraList>(26);
                builder.AddAttribute(27, "ChildContent", (RenderFragment)BuildNavigationItems);
                builder.CloseComponent();
                builder.AddMarkupContent(77, "\n            ");
                builder.OpenComponent<ForgeComponents.RenriraDivider>(78);
                builder.CloseComponent();
            }

            if (_currentUser?.Identity?.IsAuthenticated ?? false)
            {
                builder.OpenComponent<ForgeComponents.RenriraList>(79);
                builder.AddComponentParameter(80, "Attributes", new Dictionary<string, object> { { "aria-label", "Change District" } });
                builder.AddAttribute(81, "ChildContent", (RenderFragment)BuildChangeDistrictPanel);
                builder.CloseComponent();
            }

            builder.OpenComponent<ForgeComponents.RenriraList>(112);
            builder.AddAttribute(113, "ChildContent", (RenderFragment)BuildAccountItems);
            builder.CloseComponent();
            builder.AddMarkupContent(142, "\n        ");
            builder.OpenElement(143, "div");
            builder.AddAttribute(144, "slot", "footer");
            builder.AddAttribute(145, "class", "text-center");
            builder.AddAttribute(146, CSS_SCOPE);
            builder.OpenComponent<ForgeComponents.RenriraButton>(147);
            builder.AddComponentParameter(148, "Identifier", "hamburger-about-btn");
            builder.AddComponentParameter(149, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, ShowAboutInformation));
            builder.AddAttribute(150, "ChildContent", (RenderFragment)(button => button.AddContent(151, (string)Loc["navAbout"])));
            builder.CloseComponent();
            builder.CloseElement();
        }

        /// <summary>
        /// The selected state comes from the base-relative path. At the root URL the path is "",
        /// which marks My Students. Some items match with Contains and others with exact equality,
        /// so a path such as "buslocation/3" still selects the bus entry.
        /// </summary>
        private void BuildNavigationItems(RenderTreeBuilder builder)
        {
            if (_userApps?.Any() != true)
            {
                return;
            }

            string currentPage = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);

            // OpenPage turns the empty page into "mystudents", so this item and a direct
            // "mystudents" path select the same entry.
            AddMenuItem(builder, 28, "hamburger-mystudents-item", currentPage == "" || currentPage.Contains("mystudents"), "people",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("")), Loc["navMyStudents"]);

            if (DistrictInformationService?.IsMapFeaturesEnabled() ?? false)
            {
                AddMenuItem(builder, 35, "hamburger-buslocation-item", currentPage.Contains("buslocation"), "map",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("buslocation")), string.Format(Loc["buslocTitle"], _busPageTitleEnding));
            }

            AddMenuItem(builder, 42, "hamburger-messagecenter-item", currentPage == "messagecenter", "message",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("messagecenter")), Loc["navMessageCenter"]);

            if (DistrictInformationService?.IsFormsEnabled() ?? false)
            {
                AddMenuItem(builder, 49, "hamburger-forms-item", currentPage == "forms", "description",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("forms")), Loc["navForms"]);
            }

            bool transportationSearchEnabled = DistrictInformationService?.IsTransportationSearchEnabled() ?? false;
            bool schoolSearchEnabled = DistrictInformationService?.IsSchoolSearchEnabled() ?? false;

            // When both search features are on, one entry leads to the search landing page. When
            // only one is on, that search page gets its own entry. When neither is on, no search
            // entry appears. The three branches take separate sequence ranges, so switching flags
            // does not reuse frames.
            if (transportationSearchEnabled && schoolSearchEnabled)
            {
                AddMenuItem(builder, 56, "hamburger-search-item", currentPage.Contains("searchlanding"), "search",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("searchlanding")), Loc["searchLandingTitle"]);
            }
            else if (transportationSearchEnabled)
            {
                AddMenuItem(builder, 63, "hamburger-transsearch-item", currentPage.Contains("transportationsearch"), "search",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("transportationsearch")), Loc["navTransportationSearch"]);
            }
            else if (schoolSearchEnabled)
            {
                AddMenuItem(builder, 70, "hamburger-schoolsearch-item", currentPage.Contains("schoolsearch"), "search",
                    EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("schoolsearch")), Loc["navSchoolSearch"]);
            }
        }

        /// <summary>
        /// An expansion panel whose header item reads "change district" and whose body is the list
        /// built by BuildDistrictItems.
        /// </summary>
        private void BuildChangeDistrictPanel(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ForgeComponents.RenriraExpansionPanel>(82);
            builder.AddComponentParameter(83, "Identifier", "hamburger-changedistrict-expanel");
            builder.AddComponentParameter(84, "Attributes", new Dictionary<string, object> { { "role", "none" } });
            builder.AddAttribute(85, "ChildContent", (RenderFragment)(panel =>
            {
                panel.OpenComponent<ForgeComponents.RenriraListItem>(86);
                panel.AddComponentParameter(87, "Identifier", "hamburger-changedistrict-main-item");
                panel.AddComponentParameter(88, "LeadingIcon", "school");
                panel.AddComponentParameter(89, "Slot", "header");
                panel.AddAttribute(90, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddContent(91, (string)Loc["navChangeDistrict"]);
                    header.AddMarkupContent(92, "\n                        ");
                    header.OpenComponent<ForgeComponents.RenriraOpenIcon>(93);
                    header.AddComponentParameter(94, "Slot", "trailing");
                    header.CloseComponent();
                }));
                panel.CloseComponent();
                panel.AddMarkupContent(95, "\n                    ");
                panel.OpenComponent<ForgeComponents.RenriraList>(96);
                panel.AddAttribute(97, "ChildContent", (RenderFragment)BuildDistrictItems);
                panel.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Every loop iteration reuses sequences 98–104 and sets no key, so the diff matches
        /// district items by position. The "add new district" item always follows, even when
        /// _userApps is null.
        /// </summary>
        private void BuildDistrictItems(RenderTreeBuilder builder)
        {
            if (_userApps != null)
            {
                foreach (MyRideUserGroup userApp in _userApps)
                {
                    builder.OpenComponent<ForgeComponents.RenriraListItem>(98);
                    builder.AddComponentParameter(99, "Class", "hamburger-changedistrict-district-item");
                    builder.AddComponentParameter(100, "Indented", true);
                    builder.AddComponentParameter(101, "Selected", _currentDistrict == userApp.GroupGuid);
                    // The foreach variable is a new variable in each iteration, so each item's
                    // lambda passes its own group's guid to ChangeDistrict.
                    builder.AddComponentParameter(102, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => ChangeDistrict(userApp.GroupGuid)));
                    builder.AddAttribute(103, "ChildContent", (RenderFragment)(item => item.AddContent(104, userApp.Name)));
                    builder.CloseComponent();
                }
            }

            builder.OpenComponent<ForgeComponents.RenriraListItem>(105);
            builder.AddComponentParameter(106, "Identifier", "hamburger-changedistrict-newdistrict-item");
            builder.AddComponentParameter(107, "Indented", true);
            // ToBaseRelativePath strips the base URI and the leading slash, so navigating to
            // "/selectdistrict" gives the path "selectdistrict" that this comparison checks.
            builder.AddComponentParameter(108, "Selected", NavigationManager.ToBaseRelativePath(NavigationManager.Uri) == "selectdistrict");
            builder.AddComponentParameter(109, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("/selectdistrict")));
            builder.AddAttribute(110, "ChildContent", (RenderFragment)(item => item.AddContent(111, (string)Loc["navAddNewDistrict"])));
            builder.CloseComponent();
        }

        /// <summary>
        /// Uses sequences 114–141: menu items at 114, 127 and 135 take seven numbers each, and the
        /// inline leave-district item fills 121–126 between them.
        /// </summary>
        private void BuildAccountItems(RenderTreeBuilder builder)
        {
            if (!(_currentUser?.Identity?.IsAuthenticated ?? false))
            {
                return;
            }

            string currentPage = NavigationManager.ToBaseRelativePath(NavigationManager.Uri);

            AddMenuItem(builder, 114, "hamburger-releasenotes-item", currentPage == "release", "notes",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("releasenotes")), Loc["navReleaseNotes"]);

            // The leave option appears only once district information is loaded, the same
            // condition LeaveDistrict checks before it opens the confirmation dialog.
            if (DistrictInformationService?.DistrictInformation != null)
            {
                builder.OpenComponent<ForgeComponents.RenriraListItem>(121);
                builder.AddComponentParameter(122, "Identifier", "hamburger-leavedistrict-item");
                builder.AddComponentParameter(123, "LeadingIcon", "exit_to_app");
                builder.AddComponentParameter(124, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, LeaveDistrict));
                builder.AddAttribute(125, "ChildContent", (RenderFragment)(item => item.AddContent(126, (string)Loc["LeaveDistrict"])));
                builder.CloseComponent();
            }

            AddMenuItem(builder, 127, "hamburger-settings", currentPage == "settings", "settings",
                EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenPage("settings")), Loc["SettingsTitle"]);

            builder.AddMarkupContent(134, "\n                ");

            // The async lambda awaits the ValueTask from SignOut and returns a Task, which is the
            // shape the callback factory accepts.
            AddMenuItem(builder, 135, "hamburger-logout-item", currentPage == "logout", "account_circle",
                EventCallback.Factory.Create<MouseEventArgs>(this, async () => await SignOut()), Loc["navLogout"]);
        }

        /// <summary>
        /// Emits one list item and takes seven consecutive sequence numbers, from sequence to
        /// sequence + 6; callers must space their bases at least seven apart. For example, base 28
        /// uses 28–34, and the next item starts at 35.
        /// </summary>
        private void AddMenuItem(RenderTreeBuilder builder, int sequence, string identifier, bool selected, string leadingIcon, EventCallback<MouseEventArgs> onClick, string text)
        {
            builder.OpenComponent<ForgeComponents.RenriraListItem>(sequence);
            builder.AddComponentParameter(sequence + 1, "Identifier", identifier);
            builder.AddComponentParameter(sequence + 2, "Selected", selected);
            builder.AddComponentParameter(sequence + 3, "LeadingIcon", leadingIcon);
            builder.AddComponentParameter(sequence + 4, "OnClickCallback", onClick);
            builder.AddAttribute(sequence + 5, "ChildContent", (RenderFragment)(item => item.AddContent(sequence + 6, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Declares the dialog with the identifier "about-information", the same identifier
        /// ShowAboutInformation opens. The header close button and the footer Close button both
        /// call CloseAboutInformation.
        /// </summary>
        private void BuildAboutDialog(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ForgeComponents.RenriraDialogTemplate>(152);
            builder.AddComponentParameter(153, "Identifier", "about-information");
            builder.AddComponentParameter(154, "Title", (string)Loc["navAbout"]);
            builder.AddComponentParameter(155, "ShowCloseButton", true);
            builder.AddComponentParameter(156, "CloseDialogCallback", EventCallback.Factory.Create(this, CloseAboutInformation));
            builder.AddAttribute(157, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenElement(158, "div");
                body.AddAttribute(159, "id", "about-information--body");
                body.AddAttribute(160, CSS_SCOPE);
                body.OpenComponent<AboutInformation>(161);
                body.CloseComponent();
                body.AddMarkupContent(162, "\n            ");
                body.OpenElement(163, "div");
                body.AddAttribute(164, "class", "text-center");
                body.AddAttribute(165, CSS_SCOPE);
                body.OpenComponent<CopyrightInformation>(166);
                body.CloseComponent();
                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddAttribute(167, "FooterContent", (RenderFragment)(footer =>
            {
                footer.OpenComponent<ForgeComponents.RenriraButton>(168);
                footer.AddComponentParameter(169, "ButtonType", default(ButtonType));
                footer.AddComponentParameter(170, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CloseAboutInformation));
                footer.AddAttribute(171, "ChildContent", (RenderFragment)(button => button.AddContent(172, (string)Loc["Close"])));
                footer.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Declares the "confirm-leaving" dialog that LeaveDistrict opens. The body message is
        /// built only while district information exists. "No" only closes the dialog, and "Yes"
        /// starts LeaveDistrictConfirmed.
        /// </summary>
        private void BuildConfirmLeavingDialog(RenderTreeBuilder builder)
        {
            builder.OpenComponent<ForgeComponents.RenriraDialogTemplate>(174);
            builder.AddComponentParameter(175, "Identifier", "confirm-leaving");
            builder.AddComponentParameter(176, "Title", (string)Loc["LeavingDistrictQuestion"]);
            builder.AddAttribute(177, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenElement(178, "div");
                body.AddAttribute(179, "id", "confirm-leaving--body");
                body.AddAttribute(180, CSS_SCOPE);
                if (DistrictInformationService.DistrictInformation != null)
                {
                    body.OpenElement(181, "div");
                    body.AddAttribute(182, CSS_SCOPE);
                    body.OpenComponent<InformationState>(183);
                    body.AddComponentParameter(184, "Title", "");
                    body.AddComponentParameter(185, "Message", string.Format(Loc["AreYouSureLeaveDistrict"], DistrictInformationService.DistrictInformation?.DistrictName));
                    body.AddComponentParameter(186, "GraphicSVGUrl", LEAVE_DISTRICT_GRAPHIC_URL);
                    body.AddComponentParameter(187, "Width", 200);
                    body.AddComponentParameter(188, "Height", 200);
                    body.CloseComponent();
                    body.CloseElement();
                }
                body.CloseElement();
            }));
            builder.AddAttribute(189, "FooterContent", (RenderFragment)(footer =>
            {
                footer.OpenComponent<ForgeComponents.RenriraButton>(190);
                footer.AddComponentParameter(191, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CloseConfirmLeaving));
                footer.AddAttribute(192, "ChildContent", (RenderFragment)(button => button.AddContent(193, (string)Loc["NoIllStay"])));
                footer.CloseComponent();
                footer.AddMarkupContent(194, "\n        ");
                footer.OpenComponent<ForgeComponents.RenriraButton>(195);
                footer.AddComponentParameter(196, "ButtonType", default(ButtonType));
                footer.AddComponentParameter(197, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, LeaveDistrictConfirmed));
                footer.AddAttribute(198, "ChildContent", (RenderFragment)(button => button.AddContent(199, (string)Loc["YesImSure"])));
                footer.CloseComponent();
            }));
            builder.CloseComponent();
        }
        #endregion

        #region Start Up
        /// <summary>
        /// Reads the device details once. A browser or Mac Catalyst build reporting a width of 1280
        /// gets an inline drawer, while a width of 1000 or less, or any other platform, gets an
        /// overlay. The LocationChanged subscription re-renders after each navigation so that the
        /// selected item follows the current page.
        /// </summary>
        protected async override Task OnInitializedAsync()
        {
            await base.OnInitializedAsync();

            IsTablet = await DeviceSettings.IsTabletAsync();

            (int width, int _) screenDimensions = await DeviceSettings.GetScreenDimensionsAsync();

            _drawerType = (OperatingSystem.IsBrowser() || OperatingSystem.IsMacCatalyst()) && screenDimensions.width > DRAWER_TYPE_WIDTH ? DrawerType.Inline : DrawerType.Overlay;

            NavigationManager.LocationChanged += LocationChanged;
        }

        /// <summary>
        /// Authentication state is loaded only after the first render. The component renders once
        /// with the user, which shows the skeletons, and then again after the district and academic
        /// year calls have filled the fields. The change subscription is made here, so later logins
        /// and logouts go through AuthenticationStateChanged.
        /// </summary>
        protected async override Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                AuthenticationState auth = await AuthenticationStateProvider.GetAuthenticationStateAsync();
                AuthenticationStateProvider.AuthenticationStateChanged += AuthenticationStateChanged;
                _currentUser = auth.User;
                await InvokeAsync(StateHasChanged);

                if (_currentUser != null)
                {
                    // CheckIfMultipleDistricts runs first. It can call
                    // GetCurrentDistrictInformationAsync on the same service whose
                    // DistrictConfiguration proxy location GetCurrentAcademicYear reads next.
                    await CheckIfMultipleDistricts();
                    await GetCurrentAcademicYear();
                    await InvokeAsync(StateHasChanged);
                }
            }
        }

        /// <summary>
        /// Runs the same steps as the first render whenever the provider raises a change. Because
        /// it is async void, an exception thrown after an await is not returned to the caller.
        /// </summary>
        private async void AuthenticationStateChanged(Task<AuthenticationState> task)
        {
            _currentUser = (await task).User;
            await InvokeAsync(StateHasChanged);

            if (_currentUser != null)
            {
                await CheckIfMultipleDistricts();
                await GetCurrentAcademicYear();
                await InvokeAsync(StateHasChanged);
            }
        }
        #endregion


        /// <summary>
        /// No state changes here; the re-render only recomputes each item's Selected value from the
        /// new URI. InvokeAsync dispatches the call to the renderer's synchronization context.
        /// </summary>
        private void LocationChanged(object? sender, LocationChangedEventArgs e)
        {
            InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Flips the drawer, reloads the user and renders before any network call, so the drawer
        /// moves at once. Example: last refresh at 10:00 and a toggle at 10:03 gives 3 minutes, so
        /// no refresh unless the first name is empty; a toggle at 10:06 refreshes and resets the
        /// timestamp.
        /// </summary>
        public async void ToggleNavMenu()
        {
            _openDrawer = !_openDrawer;
            _currentUser = (await AuthenticationStateProvider.GetAuthenticationStateAsync()).User;
            await InvokeAsync(StateHasChanged);

            /* if the current user is populated then we check if there are multiple districts.
             * however we only check once every 5 minutes to keep from spamming the api when the user is rapidly opening the menu.
            */
            if ((DateTime.UtcNow - lastMenuRefresh).TotalMinutes > 5 || string.IsNullOrEmpty(_firstName))
            {
                await CheckIfMultipleDistricts();
                lastMenuRefresh = DateTime.UtcNow;
            }
            await InvokeAsync(StateHasChanged);
        }

        /// <summary>
        /// Records the page as a Sentry breadcrumb before the empty value is replaced, navigates
        /// without a forced reload (pushing a history entry), and closes the drawer. No explicit
        /// render is needed, because an event callback re-renders its receiver after the handler
        /// returns.
        /// </summary>
        private void OpenPage(string page)
        {
            SentrySdk.AddBreadcrumb(page);

            if (string.IsNullOrEmpty(page))
            {
                page = "mystudents";
            }

            NavigationManager.NavigateTo($"{page}", false, false);

            _openDrawer = false;
        }

        /// <summary>
        /// Hides the drawer and navigates to the district change route. The new entry replaces the
        /// current history entry, and the base URI is carried as history state.
        /// </summary>
        private async Task ChangeDistrict(string appGuid)
        {
            SentrySdk.AddBreadcrumb("Change District");
            _changingDistrict = true;
            NavigationManager.NavigateTo(
                $"changedistrict/{appGuid}",
                new NavigationOptions { ForceLoad = false, ReplaceHistoryEntry = true, HistoryEntryState = NavigationManager.BaseUri }
            );
        }

        /// <summary>
        /// Opens the about dialog by its identifier; the last argument is false on tablets and true
        /// on other devices.
        /// </summary>
        private async void ShowAboutInformation()
        {
            await RenriraDialog.OpenDialogAsync("about-information", true, true, !IsTablet);
        }

        private async void CloseAboutInformation()
        {
            await RenriraDialog.CloseDialogAsync();
        }

        /// <summary>
        /// Nothing changes if the device confirmation is declined. Otherwise the drawer is closed
        /// and rendered first, and the busy indicator covers the logout call until LogoutAsync
        /// returns.
        /// </summary>
        private async ValueTask SignOut()
        {
            var confirm = await DeviceSettings.ConfirmLogoutAsync();
            if (confirm)
            {
                _openDrawer = false;
                await InvokeAsync(StateHasChanged);
                // Takes the same positional argument set as the busy indicator in
                // LeaveDistrictConfirmedAsync; only the title and message differ.
                await RenriraBusyIndicator.ShowAsync(Loc["LoggedOutTitle"], Loc["LoggedOutDialogMessage"], false, true, false, false, 0, 0, -1, true, 500, Direction.NormalDirection, DRAWER_TYPE_WIDTH);
                await AuthenticationService.LogoutAsync();
                await RenriraBusyIndicator.HideAsync(null);
            }
        }

        /// <summary>
        /// Bypasses the cache so that the term always comes from the server. A null response, a
        /// failed status, null content or a schedule that is not external all clear the value,
        /// which hides the academic year label.
        /// </summary>
        private async ValueTask GetCurrentAcademicYear()
        {
            if (NetworkService is null) { return; }

            var currentAyResponse = await NetworkService.GetDefaultTermAsync(DistrictInformationService.DistrictConfiguration?.ProxyLocation, CacheFlags.BypassCache);

            if (currentAyResponse is not null && currentAyResponse.IsSuccessStatusCode && currentAyResponse.Content?.IsExternalSchedule is true)
            {
                _currentAcademicYear = currentAyResponse.Content.TermName ?? string.Empty;
            }
            else
            {
                _currentAcademicYear = string.Empty;
            }
        }

        /// <summary>
        /// Does nothing while there is no user. A successful user call sets the groups and names. A
        /// failed call keeps the old groups and takes the names from the identity name: "A B C"
        /// gives first name "A" and last name "B". Then the current group is read from the access
        /// token; if the token is not available, _currentDistrict keeps its previous value.
        /// </summary>
        private async ValueTask CheckIfMultipleDistricts()
        {
            AccessToken token = new();

            try
            {
                if (_currentUser is not null && NetworkService is not null)
                {
                    ApiResponse<MyRideUser> groups = await NetworkService.GetCurrentUserAsync(CacheFlags.BypassCache);
                    if (groups is not null && groups.IsSuccessStatusCode && groups.Content != null)
                    {
                        _userApps = groups.Content.Groups;
                        _firstName = groups.Content.FirstName ?? string.Empty;
                        _lastName = groups.Content.LastName ?? string.Empty;
                    }

                    if (groups?.IsSuccessStatusCode == false && _currentUser?.Identity?.IsAuthenticated == true)
                    {
                        var nameParts = _currentUser?.Identity?.Name?.Split(' ');
                        _firstName = nameParts[0] ?? string.Empty;
                        _lastName = nameParts.Length > 1 ? nameParts[1] : string.Empty;
                    }

                    if ((await TokenProvider.RequestAccessToken())?.TryGetToken(out token) == true)
                    {
                        _currentDistrict = await token.GetCurrentGroup();

                    }

                    // District information is reloaded when none is loaded, or when it belongs to
                    // a different district than the token's group. In that case the method returns
                    // before the final assignment.
                    if (DistrictInformationService is not null)
                    {
                        if (DistrictInformationService.DistrictInformation is null || DistrictInformationService.DistrictInformation.DistrictGuid != _currentDistrict)
                        {
                            await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);
                            return;
                        }
                    }

                    _userHasDistrict = false;
                }
            }
            catch (NullReferenceException ex)
            {
                // Only NullReferenceException is caught here. It is logged as a warning, and
                // fields set before the throw keep their new values; any other exception reaches
                // the caller.
                Logger.LogWarning(ex, "Unable to check for multiple districts");
            }
        }
        /// <summary>
        /// Opens the confirmation only while district information is loaded; otherwise the click
        /// does nothing.
        /// </summary>
        private async void LeaveDistrict(EventArgs args)
        {
            if (DistrictInformationService.DistrictInformation is not null)
            {
                await RenriraDialog.OpenDialogAsync("confirm-leaving", true, true, !IsTablet);
            }
        }

        private async void CloseConfirmLeaving(MouseEventArgs args) =>
            await RenriraDialog.CloseDialogAsync();

        /// <summary>
        /// Catches every exception so that none escapes this async void handler. It logs the error
        /// and hides the busy indicator, which may have been left showing by
        /// LeaveDistrictConfirmedAsync.
        /// </summary>
        private async void LeaveDistrictConfirmed(MouseEventArgs args)
        {
            try
            {
                await LeaveDistrictConfirmedAsync();
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "Unable to leave district");
                await RenriraBusyIndicator.HideAsync(null);
            }
        }

        /// <summary>
        /// Closes the dialog and shows the busy indicator, then asks the API to remove the user
        /// from the loaded district. On success it clears local data and re-authenticates the user;
        /// on failure it shows the reason. The guid is captured before any clearing, because the
        /// token check below needs it after the district information has been reset.
        /// </summary>
        private async Task LeaveDistrictConfirmedAsync()
        {
            await RenriraDialog.CloseDialogAsync();
            await RenriraBusyIndicator.ShowAsync(Loc["LeaveDistrict"], Loc["LeavingDistrictWaitingMessage"], false, true, false, false, 0, 0, -1, true, 500, Direction.NormalDirection, DRAWER_TYPE_WIDTH);

            string? districtGuid = DistrictInformationService.DistrictInformation?.DistrictGuid;

            // A null or empty guid stops the flow here: the indicator is hidden and a toast
            // explains that there is no district to leave.
            if (string.IsNullOrEmpty(districtGuid))
            {
                await RenriraBusyIndicator.HideAsync();
                await RenriraToast.ShowAsync(Loc["NavMenuNoDistrictAvailableToLeave"]);
                return;
            }

            // ConfigureAwait(false) lets the rest of this method continue without returning to the
            // captured synchronization context.
            ApiResponse<string> apiResult = await NetworkService
                .LeaveDistrict(districtGuid, DistrictInformationService.ProxyLocation)
                .ConfigureAwait(false);

            // On success, local state is cleared before re-authentication: the selected district
            // key, the district information, students, forms and form responses, stored message
            // categories and messages, and the just-added flag.
            if (apiResult.IsSuccessStatusCode)
            {
                //update local info first
                await SimpleSettings.RemoveItem("selected_district");
                _currentDistrict = null;

                // Clear existing district information
                await DistrictInformationService.ClearDistrictInformationAsync();
                await StudentService.ClearStudents();

                await FormService.ClearFormsAsync();
                await FormService.ClearFormResponsesAsync();

                // Clear stored message categories and messages
                await SimpleSettings.RemoveItem("CURRENT_MSG_CATEGORIES");
                await SimpleSettings.RemoveItem("CURRENT_MSGS");

                //clear the just added flag
                await SimpleSettings.RemoveItem("district_just_added");

                //call a login request. WASM only
                if (OperatingSystem.IsBrowser())
                {
#pragma warning disable CS0618 // Type or member is obsolete
                    // In the browser, the user is sent to the interactive sign-in flow, with the
                    // current page as the absolute return URL.
                    NavigationManager.NavigateToLogin($"/authentication/login?returnUrl={NavigationManager.Uri}", new InteractiveRequestOptions
#pragma warning restore CS0618 // Type or member is obsolete
                    {
                        ReturnUrl = NavigationManager.ToAbsoluteUri(NavigationManager.Uri).AbsoluteUri,
                        Interaction = InteractionType.SignIn,
                    });
                }
                //mobile is going to look slightly different to reauth the user.
                //signin with silent auth - request a new token
                else
                {
                    //we have to repeat the attempt to get an access token here as we expect it to fail while the silent auth updates our user information.
                    //this just retries until the value is updated and we are in the new district
                    int attempts = 0;
                    // Up to three token requests, each followed by a five-second delay unless the
                    // loop exits early. The loop exits only when the new token's group list exists
                    // and no longer contains the left district. It then forces a reload to
                    // "/selectdistrict" if the list is empty, and to "/mystudents" otherwise. A
                    // token without a group list, or no token at all, counts as a failed attempt.
                    do
                    {
                        //we need to attempt at least one request for an access token here
                        //this is expected to fail as the current token is no longer valid as the user has left the district.
                        AccessTokenResult accessToken = await TokenProvider.RequestAccessToken(new()
                        {
                            //we need to initialize the scopes with a static value when we do this.
                            //this is a known bug where they xamm build does not get updated with the current scopes at runtime until it hits a navigation manager.
                            Scopes = new List<string>() { "new" }
                        });

                        if (accessToken.TryGetToken(out AccessToken? token))
                        {
                            //if we currently are in one of the districts in the users list when we try to get a new token
                            //something else in the app is wrong, generally SWE is not created correctly for the mobile device.
                            if (token.GetGroupsFromToken()?.Contains(districtGuid) == false)
                            {
                                NavigationManager.NavigateTo(token.GetGroupsFromToken()?.Any() == false ? "/selectdistrict" : "/mystudents", true);
                                break;
                            }
                        }

                        await Task.Delay(ACCESS_TOKEN_ATTEMPTS_DELAY);
                        attempts++;

                    } while (attempts < ACCESS_TOKEN_MAX_ATTEMPTS);

                    // After a break the counter is below three, because the increment is skipped
                    // in the breaking pass; a break on the second pass leaves it at 1. Only three
                    // failed passes reach this branch, which sets the sign-out state and
                    // force-reloads the current URI.
                    if (attempts is ACCESS_TOKEN_MAX_ATTEMPTS)
                    {
                        await SignOutManager.SetSignOutState();
                        NavigationManager.NavigateTo(NavigationManager.Uri, true);
                    }
                }
            }
            else
            {
                // The reason phrase is present only when the error is an ApiException. Otherwise
                // null is logged and formatted into the toast, which gets a display argument of
                // 10000.
                Logger.LogError((apiResult.Error as ApiException)?.ReasonPhrase);
                await RenriraToast.ShowAsync(string.Format(Loc["UnableToLeaveDistrictError"], (apiResult.Error as ApiException)?.ReasonPhrase), "", 10000);
            }

            // Reached after either branch, including the navigation paths, so the busy indicator
            // is hidden whenever the method has not returned earlier or thrown.
            await RenriraBusyIndicator.HideAsync(null);
        }
    }
}
