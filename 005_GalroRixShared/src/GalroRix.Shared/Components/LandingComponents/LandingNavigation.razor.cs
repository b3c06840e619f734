/*
 * Renders landing page navigation for authorized users, with an IsLoggedIn flag and a parent
 * callback for open-state changes. Its handlers send work to the navigation manager, the dialog
 * service for the language picker, and the device settings service for in-page scrolling.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using System.Threading.Tasks;
using AlreMex;

namespace GalroRix.Shared.Components.LandingComponents
{
    [Authorize]
    public partial class LandingNavigation : ComponentBase
    {
        #region --- Properties ---
        [Parameter]
        public EventCallback OpenChangedCallback { get; set; } = default!;
        [Parameter]
        public bool IsLoggedIn { get; set; } = false;

        [Inject] private IDeviceSettings DeviceSettings { get; set; } = default!;
        [Inject] private RenriraDialog RenriraDialog { get; set; } = default!;
        [Inject] private NavigationManager NavigationManager { get; set; } = default!;
        [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = default!;
        #endregion

        #region --- Methods and Events ---
        private void NavigateTo(string page, bool force = false)
        {
            NavigationManager.NavigateTo(page, force);
        }

        private void HandleOpenChangedCallback()
        {
            // The parent's callback is started without awaiting it, so this handler returns before
            // the parent finishes handling it.
            _ = OpenChangedCallback.InvokeAsync();
        }

        private void HandleOpenLanguageChangeDialog()
        {
            // Opens the dialog registered as language-dialog full screen, closable by a backdrop
            // click, with a header but no footer; the call's result is not awaited.
            RenriraDialog.OpenDialogAsync("language-dialog", backdropdismissible: true, isheader: true, isfooter: false, isBottom: false, advancedconfigid: "renrira-dialog-move-target", resizeable: false, height: default, width: default, dialogpositiontype: DialogPositionType.Default, isfullscreen: true, advancedconfigclass: "landing--main-content--container");
        }

        private async ValueTask ScrollTo(string identifier, int offset = -10)
        {
            // A null or empty identifier skips scrolling; otherwise the identifier and the offset,
            // -10 unless the caller gives one, go to ScrollToAsync unchanged.
            if (!string.IsNullOrEmpty(identifier))
                await DeviceSettings.ScrollToAsync(identifier, offset);
        }
        #endregion
    }
}
