/*
 * Blazor page listing the forms a user can fill in and the responses they have already sent, both
 * fetched from the form service after the first render. Picking a form either goes to a separate
 * response page by its public id, when the district allows public forms, or opens a dialog on this
 * page with a success message chosen beforehand. Submitting shows a success state, and confirming
 * it closes the dialog and reloads both lists without the cache. Cancelling closes the dialog,
 * clears student selections and drops the current selection.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Services;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Pages
{
    [Authorize]
    [Route("/forms")]
    public partial class Forms : RefreshablePageBase
    {
        #region Properties

        [Inject]
        private ILogger<Forms>? Logger { get; set; }

        [Inject]
        private IDistrictInformationService? DistrictInformationService { get; set; }

        [Inject]
        private RenriraDialog? RenriraDialog { get; set; }

        [Inject]
        private IDeviceSettings? DeviceSettings { get; set; }

        [Inject]
        private IFormService? FormService { get; set; }

        [Inject]
        private IStringLocalizer<AppStrings>? Loc { get; set; }

        [Parameter, SupplyParameterFromQuery]
        public bool ForceRefresh { get; set; }

        [Parameter, SupplyParameterFromQuery]
        public int ActiveTab { get; set; }

        private bool _formsLoaded;
        private bool _isTablet;
        private int _activeTab { get; set; }
        private IList<Form> _forms { get; set; } = new List<Form>();
        private IList<FormResponse> _formResponses { get; set; } = new List<FormResponse>();
        private Form? _selectedForm { get; set; }
        private FormResponse? _selectedFormResponse { get; set; }
        private bool _respondedSuccessfully;
        private string? _successMessage;

        #endregion

        /// <summary>
        /// The tablet flag is read once here and later passed to the dialog when a form is opened.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            _isTablet = await DeviceSettings!.IsTabletAsync();
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Loading waits for the first render; the ForceRefresh query value decides whether
                // the cache is bypassed.
                await RefreshFormsCallbackAsync(ForceRefresh);
            }
        }

        private void TabBarActivateCallback(int index)
        {
            ActiveTab = index;
        }

        async ValueTask SelectForm(Form form)
        {
            if (DistrictInformationService?.DistrictConfiguration?.AllowPublicForms == true)
            {
                Logger!.LogInformation("Public forms is allowed, use new form response page.");
                NavigationManager?.NavigateTo($"/form/{form.PublicId}");
            }
            else
            {
                // The form must be stored before the next line, because the custom-message check
                // reads the selected form and returns false while it is null.
                _selectedForm = form;
                _successMessage = this.CanShowCustomSuccessMessageForForm() ? form.CustomSuccessMessage : Loc!["FormPageControlYourFormSubmitteddSuccessfully"];

                // Re-rendering before the dialog opens lets its content show the newly selected
                // form.
                await InvokeAsync(() => StateHasChanged());
                await RenriraDialog!.OpenDialogAsync("forms--new-form", false, false, !_isTablet);
            }
        }

        private void SelectedResponse(FormResponse formResponse)
        {
            NavigationManager?.NavigateTo($"/formresponse/{formResponse.FormResponseId}");
        }

        private void OnSubmit()
        {
            // The selection is cleared but the dialog stays open until the success confirmation
            // closes it.
            _respondedSuccessfully = true;
            _selectedForm = null;
        }

        async ValueTask OnSubmissionSuccessDialogOkay()
        {
            await RenriraDialog!.CloseDialogAsync();
            _respondedSuccessfully = false;
            // Always skips the cache so the new response appears in the list.
            await RefreshFormsCallbackAsync(true);
            await InvokeAsync(() => StateHasChanged());
        }

        async ValueTask OnCancelAsync()
        {
            await RenriraDialog!.CloseDialogAsync();
            // Must run before the selected form is cleared, since it reads that form's students.
            DeselectStudents();

            _selectedForm = null;
            _selectedFormResponse = null;
            await InvokeAsync(() => StateHasChanged());
        }

        private void DeselectStudents()
        {
            // With no selected form this falls back to an empty list, so nothing changes.
            var form = _selectedForm?.Students ?? new List<MyRideStudent>();
            foreach (var student in form)
            {
                student.Selected = false;
            }

        }

        async ValueTask RefreshFormsCallbackAsync(bool skipCache = false)
        {
            // Lists are fetched one after the other, and the loaded flag stays false until both
            // have arrived.
            _formsLoaded = false;
            _forms = await FormService!.GetFormsAsync(skipCache);
            _formResponses = await FormService!.GetFormResponsesAsync(skipCache);
            _formsLoaded = true;

            await InvokeAsync(() => StateHasChanged());
        }

        private string GetFormDueDate(Form form)
        {
            DateTime? effectiveEndDate = form.EffectiveEnd?.Date;

            // Both checks compare to the same date, so this is true only for an end date of
            // 9999-12-31. For example, an end of 9999-12-31 23:59 gives "unset", a null end also
            // gives "unset", and any other date is formatted as a short date in the current
            // culture.
            bool isInDistantFuture = effectiveEndDate == DateTime.MaxValue.Date;
            bool isInFarFuture = effectiveEndDate == new DateTime(9999, 12, 31).Date;
            bool isFormUnset = isInDistantFuture && isInFarFuture;

            if (isFormUnset) { return "unset"; }

            return effectiveEndDate?.ToShortDateString() ?? "unset";
        }

        private bool CanShowCustomSuccessMessageForForm()
        {
            if (_selectedForm == null)
            {
                return false;
            }

            // A custom message is used only when the form has a non-empty one and the district
            // configuration exists and allows custom success messages.
            return !string.IsNullOrEmpty(_selectedForm?.CustomSuccessMessage) && DistrictInformationService?.DistrictConfiguration != null &&
                   DistrictInformationService?.DistrictConfiguration.AllowFormsCustomSuccessMessage == true;
        }
    }
}
