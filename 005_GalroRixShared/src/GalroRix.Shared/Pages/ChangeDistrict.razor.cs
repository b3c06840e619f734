/*
 * Switches the active district to the one named in the route, on a page that requires
 * authorization. The first render shows an information panel with a determinate progress bar.
 * After that render, OnAfterRenderAsync checks the access token. On success it stores the
 * district, clears cached data and reloads district information and students, raising
 * ProgressAmount through UpdateProgress at each step, then forces a full navigation to mystudents.
 * If the token lacks the district or any step throws, HasAccess turns false and the page shows a
 * no-access panel whose button leads to district selection.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Authentication;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Components;
using GalroRix.Shared.Interfaces;
using System;
using System.Linq;
using System.Threading.Tasks;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    [Route("/changedistrict/{DistrictId}")]
    [Authorize]
    public class ChangeDistrict : ComponentBase
    {
        [Inject] private ILogger<ChangeDistrict> Logger { get; set; }
        [Inject] private IAccessTokenProvider TokenProvider { get; set; }
        [Inject] private IFormService FormService { get; set; }
        [Inject] private IStudentService StudentService { get; set; }
        [Inject] private IDistrictInformationService DistrictInformationService { get; set; }
        [Inject] private ISimpleSettings SimpleSettings { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; }
        [Parameter] public string DistrictId { get; set; }

        /// <summary>
        /// Starts true so the first render shows the progress view before the token check has run.
        /// OnAfterRenderAsync sets it false when the token lacks the district or a step fails,
        /// which selects the no-access branch.
        /// </summary>
        private bool HasAccess { get; set; } = true;

        /// <summary>
        /// A fraction from 0 to 1 handed to the progress bar. It is set only through
        /// UpdateProgress, moving 0.1, 0.2, 0.4, 0.6, 0.9 and then 1 during a successful switch.
        /// </summary>
        private float ProgressAmount { get; set; }

        /// <summary>
        /// Builds the markup by hand with fixed sequence numbers. Each Open call must be matched by
        /// a Close, and the three CloseElement calls at the end close the container, the content
        /// div and the outer body div in that order.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "id", "changedistrict--body");
            builder.AddAttribute(2, "slot", "body");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "tyl-content h-85");

            builder.OpenComponent<PageTitle>(5);
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(titleBuilder =>
            {
                titleBuilder.AddContent(7, Loc["ChangeDistrictTitle"].Value);
            }));
            builder.CloseComponent();

            builder.OpenComponent<RenriraToolbar>(8);
            builder.AddComponentParameter(9, "Slot", "body-header");
            builder.AddAttribute(10, "StartContent", (RenderFragment)(toolbarBuilder =>
            {
                toolbarBuilder.OpenElement(11, "h1");
                toolbarBuilder.AddAttribute(12, "id", "changedistrict-title-lbl");
                toolbarBuilder.AddAttribute(13, "class", "tyl-typography--headline5");
                toolbarBuilder.AddContent(14, Loc["ChangeDistrictTitle"].Value);
                toolbarBuilder.CloseElement();
            }));
            builder.CloseComponent();

            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "tyl-content-container__v1 h-100");

            // The three branches are exclusive and checked in this order. A district with access,
            // including before the check completes, shows progress. Lost access shows the
            // no-access panel. Otherwise the last branch runs. With an empty DistrictId and
            // HasAccess false, the no-access branch wins.
            if (!string.IsNullOrEmpty(DistrictId) && HasAccess)
            {
                builder.OpenComponent<InformationState>(17);
                builder.AddComponentParameter(18, "Title", Loc["ChangeDistrictInfoTitle"].Value);
                builder.AddComponentParameter(19, "Message", Loc["ChangeDistrictInfoMsg"].Value);
                builder.AddComponentParameter(20, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/team-picker-spot-hero-desktop.svg");
                builder.CloseComponent();

                builder.OpenComponent<RenriraLinearProgress>(21);
                builder.AddComponentParameter(22, "Identifier", "change-district--progress-bar");
                builder.AddComponentParameter(23, "Determinate", true);
                // Read again on every render, so each UpdateProgress call moves the bar.
                builder.AddComponentParameter(24, "Progress", ProgressAmount);
                builder.AddComponentParameter(25, "Style", "");
                builder.AddComponentParameter(26, "Buffer", 1f);
                builder.CloseComponent();
            }
            else if (!HasAccess)
            {
                builder.OpenComponent<InformationState>(27);
                builder.AddComponentParameter(28, "Title", Loc["ChangeDistrictNoAccessTitle"].Value);
                builder.AddComponentParameter(29, "Message", Loc["ChangeDistrictNoAccessMsg"].Value);
                builder.AddComponentParameter(30, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/403-error-spot-hero.svg");
                builder.CloseComponent();

                builder.OpenElement(31, "div");
                builder.AddAttribute(32, "class", "change-district--button-container");

                builder.OpenComponent<RenriraButton>(33);
                // default(ButtonType) is the enum's zero value, passed here as a nullable
                // parameter.
                ButtonType? buttonType = default(ButtonType);
                builder.AddComponentParameter(34, "ButtonType", buttonType);
                // Clicking goes through JoinDistrict to the district selection page.
                builder.AddComponentParameter(35, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, JoinDistrict));
                builder.AddAttribute(36, "ChildContent", (RenderFragment)(buttonBuilder =>
                {
                    buttonBuilder.AddContent(37, Loc["ChangeDistrictFindDistrictBtn"].Value);
                }));
                builder.CloseComponent();

                builder.CloseElement();
            }
            else
            {
                // Reached only when DistrictId is null or empty and HasAccess is still true.
                builder.OpenComponent<InformationState>(38);
                builder.AddComponentParameter(39, "Title", Loc["ChangeDistrictNoDistrictTitle"].Value);
                builder.AddComponentParameter(40, "Message", Loc["ChangeDistrictNoDistrictMsg"].Value);
                builder.AddComponentParameter(41, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/mapping-spot-hero.svg");
                builder.CloseComponent();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // After rendering, check that the auth token includes the district that is being selected
            // If true, save the selected district as a setting and navigate back to the main students page (after deleting any cached entries from the previously selected district)
            // If false, update the state and render a message that indicates the current user doesn't have access to the specified district
            if (firstRender && !string.IsNullOrEmpty(DistrictId))
            {
                // Runs once, on the first render, so the progress view is already on screen while
                // the work proceeds. An exception from the token request or any service call lands
                // in the catch.
                try
                {
                    var accessTokenResult = await TokenProvider.RequestAccessToken();

                    // Check that the access token includes the district that is being requested
                    HasAccess = accessTokenResult.TryGetToken(out var accessToken) && accessToken.HasAccessToDistrict(DistrictId);
                    // Re-renders right away so that a denied token swaps the view before anything
                    // else runs. A failed TryGetToken also counts as no access.
                    await this.InvokeAsync(StateHasChanged);

                    if (HasAccess)
                    {
                        await UpdateProgress(0.1f);
                        // Saved under "selected_district" with a seven-day TimeSpan, before the
                        // clear and reload steps below.
                        await SimpleSettings.SaveItem("selected_district", DistrictId, TimeSpan.FromDays(7));
                        await DistrictInformationService.ClearDistrictInformationAsync();
                        await UpdateProgress(0.2f);
                        await StudentService.ClearStudents();
                        // Removes both message-category keys and the message key, then clears
                        // forms and form responses, so none of them survive the switch.
                        await SimpleSettings.RemoveItem("CURRENT_MSG_CATEGORIES");
                        await SimpleSettings.RemoveItem("CURRENT_MSG_CATEGORIES_V2");
                        await SimpleSettings.RemoveItem("CURRENT_MSGS");
                        await FormService.ClearFormsAsync();
                        await FormService.ClearFormResponsesAsync();
                        await UpdateProgress(0.4f);

                        // Reloads district information using the token provider, then the student
                        // list with true passed to GetMyStudentsAsync.
                        await DistrictInformationService.GetCurrentDistrictInformationAsync(TokenProvider);
                        await UpdateProgress(0.6f);
                        await StudentService.GetMyStudentsAsync(true);
                        await UpdateProgress(0.9f);
                        await Task.Delay(500); // This is only so we can stretch the progress bar out
                        await UpdateProgress(1);

                        // The true argument forces a full page load rather than client-side
                        // routing, so the app is loaded afresh.
                        NavigationManager.NavigateTo("mystudents", true);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex, "Error changing district");
                    // Any failure, including one after the district was already saved, is shown as
                    // the no-access state.
                    HasAccess = false;
                    await this.InvokeAsync(StateHasChanged);
                }
            }
        }
        private void JoinDistrict(MouseEventArgs args)
        {
            // Plain client-side navigation, unlike the forced reload after a successful change.
            NavigationManager.NavigateTo("/selectdistrict");
        }

        /// <summary>
        /// Sets the bar's value and requests a render through InvokeAsync. Because each step in
        /// OnAfterRenderAsync awaits this call, the render request is queued before the next step
        /// starts.
        /// </summary>
        private async Task UpdateProgress(float amount)
        {
            ProgressAmount = amount;
            await this.InvokeAsync(StateHasChanged);
        }
    }
}
