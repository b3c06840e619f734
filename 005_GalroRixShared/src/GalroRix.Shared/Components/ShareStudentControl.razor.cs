/*
 * Lets the signed-in user share students with other email addresses and remove existing shares.
 * LoadControl must run first: it reads the user's email, fetches each student's current shares,
 * sets CanShare from whether that request succeeded, and seeds the pending list with those shares
 * marked as already shared. AddEmailClick and RemoveEmailClick then edit two in-memory lists, one
 * of shares to keep or add and one of existing shares to delete. ShareClick sends the deletions
 * and then the shares for each student, reports through OnCompleteCallback and calls ResetPage,
 * which clears Students so LoadControl has to run again.
 */
using System.Security.Claims;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using Refit;
using AlreMex;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public partial class ShareStudentControl : ComponentBase
    {
        /// <summary>
        /// LoadControl and the click handlers set Selected and CanShare on these items, and
        /// ResetPage sets the whole list to null.
        /// </summary>
        [Parameter]
        public IList<MyRideStudent> Students { get; set; }

        /// <summary>
        /// Receives (false, empty string) on cancel and (true, a localized success message) after a
        /// completed share.
        /// </summary>
        [Parameter]
        public EventCallback<(bool Success, string Message)> OnCompleteCallback { get; set; }

        [Inject]
        private ILogger<ShareStudentControl> Logger { get; set; }

        [Inject]
        private IDistrictInformationService DistrictInformationService { get; set; }

        [Inject]
        private RenriraToast RenriraToast { get; set; }

        [Inject]
        private RenriraBusyIndicator RenriraBusyIndicator { get; set; }

        [Inject]
        private INetworkService NetworkService { get; set; }

        [Inject]
        private AuthenticationStateProvider AuthenticationStateProvider { get; set; }

        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; }

        internal string _emailInput = "";
        /// <summary>
        /// Filled by GetCurrentUserEmail and used by IsValidEmail to stop users from sharing with
        /// themselves.
        /// </summary>
        internal string _userEmail = "";
        internal string _validationMessage = null;
        /// <summary>
        /// Holds existing server shares (AlreadyShared true) together with pending additions
        /// (false). ShareClick sends every email listed for a student, not only the new ones.
        /// </summary>
        internal List<(string Email, int StudentId, bool AlreadyShared)> _emailsToShareWith = new List<(string Email, int StudentId, bool AlreadyShared)>();
        /// <summary>
        /// Existing shares the user removed. ShareClick deletes them before it sends any new shares
        /// for the same student.
        /// </summary>
        internal List<(string Email, int StudentId)> _emailsToRemove = new List<(string Email, int StudentId)>();

        public async Task<bool> LoadControl()
        {
            await GetCurrentUserEmail();

            // Shares are only fetched when there are students. A failed request does not stop the
            // load; it leaves that student with CanShare false.
            if (Students?.Any() ?? false)
            {
                await RenriraBusyIndicator.ShowAsync(Loc["ShareStudentLoading"], Loc["ShareStudentLoadingMessage"]);

                _emailsToShareWith = new List<(string Email, int StudentId, bool AlreadyShared)>();
                _emailsToRemove.Clear();
                foreach (var student in Students)
                {
                    student.Selected = false;

                    var canShare = await NetworkService.GetAllSharesForStudentAsync(student.StudentId, DistrictInformationService.ProxyLocation);
                    if (canShare.IsSuccessStatusCode)
                    {
                        if (canShare.Content?.Any() ?? false)
                        {
                            _emailsToShareWith.AddRange(canShare.Content.Select(c => (c, student.StudentId, true)).ToList());
                        }
                    }

                    // The response object is named canShare, and its success status alone decides
                    // whether the student can be shared.
                    student.CanShare = canShare.IsSuccessStatusCode;
                }

                await RenriraBusyIndicator.HideAsync();
            }

            // HideAsync also runs here when the busy indicator was never shown, which happens when
            // Students is null or empty.
            if (Students == null || !Students.Any(s => s.CanShare))
            {
                await RenriraToast.ShowAsync(Loc["shareStudentNotAllowedWarning"], "", 2750);
                ResetPage();
                await RenriraBusyIndicator.HideAsync();
                return false;
            }

            // If a single student was passed in, it is selected automatically so the user can add
            // emails straight away.
            if (Students?.Count() == 1)
            {
                // if there is only 1 student then this is a new share student as standalone, ensure it's selected...
                Students.First().Selected = true;
            }

            // Runs the re-render through the component's dispatcher, because callers may invoke
            // LoadControl from outside the component's own event handling.
            await InvokeAsync(StateHasChanged);

            return true;
        }

        private void CancelClick(EventArgs args)
        {
            // The callback is started but not awaited, so ResetPage runs right after it begins.
            OnCompleteCallback.InvokeAsync((false, string.Empty));
            ResetPage();
        }

        private void AddEmailClick(EventArgs args)
        {
            _emailInput = _emailInput?.Trim();
            var (isValidEmail, message) = IsValidEmail(_emailInput ?? "");

            if (!isValidEmail)
            {
                _validationMessage = message;
                return;
            }

            var userAlreadyEntered = UserAlreadyEnteredForStudentValidationMessage();
            if (!string.IsNullOrEmpty(userAlreadyEntered))
            {
                _validationMessage = userAlreadyEntered;
                return;
            }

            if (Students?.Any() ?? false)
            {
                var validStudentSelection = ValidateStudentSelection();
                if (!validStudentSelection.IsValid)
                {
                    _validationMessage = validStudentSelection.ValidationMessage;
                    return;
                }

                foreach (var student in validStudentSelection.SelectedStudents)
                {
                    _emailsToShareWith.Add((_emailInput, student.StudentId, _emailsToRemove.Any(e => e.Email.Equals(_emailInput, StringComparison.InvariantCultureIgnoreCase) && e.StudentId == student.StudentId)));
                    if (_emailsToRemove.Any(e => e.Email.Equals(_emailInput, StringComparison.InvariantCultureIgnoreCase) && e.StudentId == student.StudentId))
                    {
                        _emailsToRemove.Remove(_emailsToRemove.First(e => e.Email.Equals(_emailInput, StringComparison.InvariantCultureIgnoreCase) && e.StudentId == student.StudentId));
                    }
                }
            }

            _emailInput = string.Empty;
            _validationMessage = null;
        }

        private void RemoveEmailClick(string email, int studentId)
        {
            // Only entries that came from the server are queued for deletion. Entries added in
            // this session are just dropped from the list. This comparison is case-sensitive.
            if (_emailsToShareWith.Any(e => e.Email == email && e.StudentId == studentId && e.AlreadyShared))
            {
                _emailsToRemove.Add((email, studentId));
            }
            _emailsToShareWith.Remove(_emailsToShareWith.FirstOrDefault(e => e.Email == email && e.StudentId == studentId));
        }

        /// <summary>
        /// Returns true only when removals are queued and every remaining entry was already shared.
        /// ShareClick uses it to pick the success message.
        /// </summary>
        internal bool OnlyRemovingEmails()
        {
            if (Students?.Any() == true && _emailsToRemove.Any())
            {
                return !_emailsToShareWith.Any(x => !x.AlreadyShared);
            }
            return false;
        }

        private async void ShareClick(EventArgs args)
        {
            var validateShareForm = ValidateShareStudentForm();
            if (!validateShareForm.IsValid)
            {
                _validationMessage = validateShareForm.ValidationMessage;
                return;
            }

            // The count in the message covers all listed entries, including existing shares.
            await RenriraBusyIndicator.ShowAsync(Loc["sharestudentBusyTitle"], string.Format(Loc["sharestudentBusyMessage"], _emailsToShareWith.Count));

            foreach (var student in (Students?.Where(s=> s.CanShare) ?? new List<MyRideStudent>()))
            {
                // Deletions run per student, before any sharing. On the first failure the method
                // logs, shows a toast and returns, and changes already sent for earlier students
                // are not rolled back.
                if (_emailsToRemove.Any(e => e.StudentId == student.StudentId))
                {
                    // delete...
                    var result = await NetworkService.DeleteSharesFromStudentAsync(student.StudentId, _emailsToRemove.Where(e => e.StudentId == student.StudentId).Select(e => e.Email).ToList(), DistrictInformationService.ProxyLocation);
                    if (!result.IsSuccessStatusCode)
                    {
                        Logger.LogError($"Error deleting shares from student {student.StudentId} with emails {string.Join(",", _emailsToRemove.Where(e => e.StudentId == student.StudentId))}");
                        await RenriraToast.ShowAsync(result.Error?.Message ?? result.ReasonPhrase, "", 2750);
                        await RenriraBusyIndicator.HideAsync();
                        return;
                    }
                }
                if (student.Selected)
                {
                    // share...
                    ApiResponse<string> result = null;
                    // When no entry exists for the student, result stays null. Both checks below
                    // then evaluate to false and the student is skipped.
                    if (_emailsToShareWith.Any(e => e.StudentId == student.StudentId))
                    {
                        result = await NetworkService.ShareStudentAsync(student.StudentId, _emailsToShareWith.Where(e => e.StudentId == student.StudentId).Select(e => e.Email).ToList(), DistrictInformationService.ProxyLocation);
                    }

                    const string tooManyEmailsText = "You cannot share the student with that many emails";
                    // The server's limit error is detected by searching the exception content for
                    // this exact text. The toast then shows the district's configured maximum.
                    if (result?.IsSuccessStatusCode == false && (result?.Error as ApiException)?.Content?.Contains(tooManyEmailsText) == true)
                    {
                        await RenriraToast.ShowAsync(string.Format(Loc["ShareStudentTooManyEmails"], DistrictInformationService?.DistrictConfiguration?.MaxShareEmails), "", 2750);
                        await RenriraBusyIndicator.HideAsync();
                        return;
                    }
                    if (result?.IsSuccessStatusCode == false)
                    {
                        await RenriraToast.ShowAsync(result.Error?.Message ?? result.ReasonPhrase, "", 2750);
                        await RenriraBusyIndicator.HideAsync();
                        return;
                    }
                }
            }

            await RenriraBusyIndicator.HideAsync();

            var message = OnlyRemovingEmails() ? Loc["studentShareRemoveSuccess"] : Loc["studentShareSuccess"];
            await OnCompleteCallback.InvokeAsync((true, message));
            ResetPage();
        }

        internal (bool IsValid, string ValidationMessage) IsValidEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                // An empty input is handled first, so the regex never runs on it.
                return (false, Loc["sharestudentEnterEmailPrompt"]);
            }

            // Comparing against the user's own email ignores case.
            if (email.Equals(_userEmail, StringComparison.InvariantCultureIgnoreCase))
            {
                return (false, Loc[AppStrings.ValidationEmailEntrySameEmail]);
            }

            var r = new Regex(RegexConstants.Email, RegexOptions.Compiled);
            // The regex message is returned even on a match. Callers read it only when IsValid is
            // false.
            return (r.IsMatch(email), Loc["ValidationEmailEntry"]);
        }

        internal (bool IsValid, string ValidationMessage) ValidateShareStudentForm()
        {
            bool isValid = true;
            string validationMessage = string.Empty;

            // if there are no new emails to share with, but there are removals then it's valid to click share for the removals..
            if (_emailsToShareWith.All(e=> e.AlreadyShared) && !_emailsToRemove.Any())
            {
                isValid = false;
                validationMessage = Loc["sharestudentEnterNewEmailAddress"];
            }

            return (isValid, validationMessage);
        }

        internal (bool IsValid, string ValidationMessage, IList<MyRideStudent> SelectedStudents) ValidateStudentSelection()
        {
            // Only students that are both selected and shareable count. A selected student whose
            // share lookup failed is ignored.
            var selectedStudents = Students?.Where(s => s.Selected && s.CanShare).ToList() ?? new List<MyRideStudent>();

            bool isValid = true;
            string validationMessage = string.Empty;

            if (!selectedStudents.Any())
            {
                isValid = false;
                validationMessage = Loc["sharestudentSelectStudentPrompt"];
            }

            return (isValid, validationMessage, selectedStudents);
        }

        private void ResetPage()
        {
            Students = null;
            _emailsToShareWith.Clear();
            _emailsToRemove.Clear();
            // Clearing the email makes the next LoadControl read it again from the authentication
            // state.
            _userEmail = string.Empty;
            _validationMessage = null;
        }

        private async Task GetCurrentUserEmail()
        {
            var state = await AuthenticationStateProvider.GetAuthenticationStateAsync();
            var user = state.User;
            if (user.Identity?.IsAuthenticated == true)
            {
                // Reads the claim of type "email". An unauthenticated user leaves _userEmail with
                // its previous value.
                _userEmail = user.Claims.FirstOrDefault(c => c.Type == "email")?.Value ?? string.Empty;
            }
        }

        internal string UserAlreadyEnteredForStudentValidationMessage()
        {
            // get a list of emails that were added and are for the selected students...
            var emails = _emailsToShareWith.Where(e => e.Email == _emailInput && (Students?.Any(s => s.Selected && s.StudentId == e.StudentId) ?? false)).ToList();

            // we only need to warn about students that the user already added this email to in the select list...
            var studentFirstNames = (Students?.Where(s=> s.Selected) ?? new List<MyRideStudent>()).Where(student => emails.Any(e => e.StudentId == student.StudentId)).Aggregate(string.Empty, (current, student) => current + (student.FirstName + ", "));

            if (emails.Any() && !string.IsNullOrEmpty(studentFirstNames))
            {
                // Also sets _validationMessage directly, besides returning the message for
                // AddEmailClick to use.
                _validationMessage = string.Format(Loc["ShareStudentEmailAlreadyShared"], studentFirstNames.Substring(0, studentFirstNames.Length-2));
                return _validationMessage;
            }

            return string.Empty;
        }
    }
}
