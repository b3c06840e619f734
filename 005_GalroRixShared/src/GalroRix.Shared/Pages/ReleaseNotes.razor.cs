/*
 * Renders an authorized page listing release notes fetched from a network service, each shown as
 * an expansion panel whose header holds the version and whose body holds the note's Markdown
 * converted to HTML. OnInitializedAsync reads the running app's version code and then awaits the
 * service call. Until that call finishes, _releaseNotes is null and BuildRenderTree shows only a
 * loading component. A failed response yields an empty list, which shows an empty-state message
 * instead of panels. The panel whose version string equals the current version gets a
 * success-themed badge.
 */
using Markdig;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using Refit;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    [Authorize]
    [Route("/releasenotes")]
    public class ReleaseNotes : ComponentBase
    {
        /// <summary>
        /// Added as a valueless attribute to every element this component emits, so that scoped
        /// style rules selecting on this attribute apply to them.
        /// </summary>
        private const string CssScope = "b-ggxnoq1o0p";
        private const string EmptyStateGraphicUrl = "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-empty-state-spot-hero.svg";

        [Inject] private IDeviceSettings DeviceSettings { get; set; } = null!;
        [Inject] private IDistrictInformationService DistrictInformationService { get; set; } = null!;
        [Inject] private INetworkService NetworkService { get; set; } = null!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

        /// <summary>
        /// Drives three render states: null means still loading, empty means loaded with nothing to
        /// show (including a failed request), and non-empty renders one panel per note.
        /// </summary>
        private List<ReleaseNote> _releaseNotes;
        /// <summary>
        /// Filled before the fetch starts, so it is set by the time any panel is built and compared
        /// against each note's Version.
        /// </summary>
        private string currentVersion;

        /// <summary>
        /// Sequence numbers are constants tied to positions in the code rather than to loop
        /// iterations, so every panel in the foreach reuses 24 through 58 and the diff matches
        /// frames by position.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "releasenotes--body");
            builder.AddAttribute(2, "slot", "body");
            builder.AddAttribute(3, CssScope);

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "tyl-content h-85");
            builder.AddAttribute(6, CssScope);

            // The browser title and the toolbar heading both come from the same localized key,
            // relnotesTitle.
            builder.OpenComponent<PageTitle>(7);
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(9, Loc["relnotesTitle"].Value);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(10, "\n        \n        ");

            builder.OpenComponent<RenriraToolbar>(11);
            builder.AddComponentParameter(12, "Slot", "body-header");
            builder.AddAttribute(13, "StartContent", (RenderFragment)(toolbarBuilder =>
            {
                toolbarBuilder.OpenElement(14, "h1");
                toolbarBuilder.AddAttribute(15, "id", "releasenotes-title-lbl");
                toolbarBuilder.AddAttribute(16, "class", "tyl-typography--headline5");
                toolbarBuilder.AddAttribute(17, CssScope);
                toolbarBuilder.AddContent(18, Loc["relnotesTitle"].Value);
                toolbarBuilder.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(19, "\n\n        ");

            builder.OpenElement(20, "div");
            builder.AddAttribute(21, "class", "tyl-content-container__v1 h-100");
            builder.AddAttribute(22, CssScope);

            // Both fields are also null during the first render, because rendering can happen
            // before OnInitializedAsync finishes.
            if (_releaseNotes == null)
            {
                builder.OpenComponent<LoadingBus>(23);
                builder.CloseComponent();
            }
            else if (_releaseNotes.Any())
            {
                // Panels appear in the order the service returned the notes; no sorting is applied
                // here.
                foreach (ReleaseNote releaseNote in _releaseNotes)
                {
                    builder.OpenComponent<RenriraExpansionPanel>(24);
                    builder.AddComponentParameter(25, "Class", "releasenotes--notes-expanel");
                    builder.AddAttribute(26, "ChildContent", (RenderFragment)(panelBuilder =>
                    {
                        panelBuilder.OpenElement(27, "button");
                        panelBuilder.AddAttribute(28, "slot", "header");
                        panelBuilder.AddAttribute(29, "class", "releasenotes-notes-btn tyl-task-card__header");
                        panelBuilder.AddAttribute(30, CssScope);

                        panelBuilder.OpenElement(31, "div");
                        panelBuilder.AddAttribute(32, "class", "tyl-task-card__header-content");
                        panelBuilder.AddAttribute(33, CssScope);

                        panelBuilder.OpenElement(34, "div");
                        panelBuilder.AddAttribute(35, "class", "releasenotes--notes-header-lbl tyl-task-card__header-label");
                        panelBuilder.AddAttribute(36, CssScope);

                        panelBuilder.OpenElement(37, "div");
                        panelBuilder.AddAttribute(38, "class", "releasenotes--notes-header-version-lbl");
                        panelBuilder.AddAttribute(39, CssScope);
                        panelBuilder.OpenElement(40, "h3");
                        panelBuilder.AddAttribute(41, "class", "tyl-typography");
                        panelBuilder.AddAttribute(42, CssScope);
                        panelBuilder.AddContent(43, releaseNote.Version);
                        panelBuilder.CloseElement();
                        panelBuilder.CloseElement();

                        // Plain string equality, so a note versioned "2.1" does not match a
                        // current code of "2.1.0" and gets no badge.
                        if (releaseNote.Version == currentVersion)
                        {
                            panelBuilder.OpenElement(44, "div");
                            panelBuilder.AddAttribute(45, "class", "releasenotes--notes-header-version-badge");
                            panelBuilder.AddAttribute(46, CssScope);
                            panelBuilder.OpenComponent<RenriraBadge>(47);
                            panelBuilder.AddComponentParameter(48, "Theme", Theme.Success);
                            panelBuilder.AddAttribute(49, "ChildContent", (RenderFragment)(badgeBuilder =>
                            {
                                badgeBuilder.AddContent(50, Loc["releaseNotesMyVersion"].Value);
                            }));
                            panelBuilder.CloseComponent();
                            panelBuilder.CloseElement();
                        }

                        // Closes the header-label div and then the header-content div; the open
                        // icon sits after them, still inside the button.
                        panelBuilder.CloseElement();
                        panelBuilder.CloseElement();
                        panelBuilder.AddMarkupContent(51, "\n                            ");

                        panelBuilder.OpenComponent<RenriraOpenIcon>(52);
                        panelBuilder.AddComponentParameter(53, "Class", "releasenotes--notes-openicon");
                        panelBuilder.CloseComponent();
                        // Closes the header button that opened with slot "header"; the content div
                        // below becomes the panel body.
                        panelBuilder.CloseElement();
                        panelBuilder.AddMarkupContent(54, "\n                        ");

                        panelBuilder.OpenElement(55, "div");
                        panelBuilder.AddAttribute(56, "class", "releasenotes--notes-content-div tyl-task-card__content tyl-typography");
                        panelBuilder.AddAttribute(57, CssScope);
                        // Markig's default pipeline converts the Markdown to HTML, and wrapping it
                        // in MarkupString inserts the result as live markup rather than encoded
                        // text.
                        panelBuilder.AddContent(58, new MarkupString(Markdown.ToHtml(releaseNote.Description)));
                        panelBuilder.CloseElement();
                    }));
                    builder.CloseComponent();
                }
            }
            else
            {
                // Reached only once loading has finished with zero notes, whether the service
                // returned none or the request failed.
                builder.OpenComponent<InformationState>(59);
                builder.AddComponentParameter(60, "GraphicSVGUrl", EmptyStateGraphicUrl);
                builder.AddComponentParameter(61, "Title", Loc["NotFoundTitle"].Value);
                builder.AddComponentParameter(62, "Message", Loc["releaseNotesNoneFound"].Value);
                builder.CloseComponent();
            }

            // Closes the content container, the content div and the outer body div, in reverse
            // order of opening.
            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnInitializedAsync()
        {
            // The boolean argument is passed through to the device settings, and the result is
            // converted to the code form that is compared against each note's Version.
            currentVersion = DeviceSettings.GetVersion(true).GetVersionCode();

            // Get release notes from webservice
            ApiResponse<IEnumerable<ReleaseNote>> response = await NetworkService.GetReleaseNotesAsync(DistrictInformationService?.ProxyLocation, CacheFlags.OfflineProxy);
            // On a non-success status an empty list replaces the null, so the page moves from
            // loading to the empty state instead of spinning indefinitely; on success the content
            // is materialized into a list.
            _releaseNotes = response.IsSuccessStatusCode ? response.Content.ToList() : new List<ReleaseNote>();
        }
    }
}
