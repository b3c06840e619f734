/*
 * Runs a Blazor dialog that steps the user through one input view per association rule, searches
 * for a matching student with the answers, and then links that student to the user's account.
 * SetupAsync must run first: it loads the rules, builds one stepper step per rule and resets all
 * answers and results. _stepSelected is the position in the view switcher. Values below the rule
 * count are rule views, the rule count itself is the search view, and one past it is the add view.
 * NextClick advances through these positions, calling FindStudent and then SaveStudent at the last
 * two. HTTP 423 and 429 responses set flags that replace the whole search area. Cancel and
 * back-to-students report completion to the host through OnCompleteCallback.
 */
using System.ComponentModel.DataAnnotations;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;

using Refit;

using Sentry;

using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

/// <summary>
/// A control that allows a user to add a student to their account.
/// </summary>
[Authorize]
public class AddStudentControl : ComponentBase {
   [Inject]
   private ILogger<AddStudentControl> Logger { get; set; } = default!;

   [Inject]
   private IDistrictInformationService DistrictInformationService { get; set; } = default!;

   [Inject]
   private IDeviceSettings DeviceSettings { get; set; } = default!;

   /// <summary>
   /// The RENRIRA Dialog service for opening dialogs.
   /// </summary>
   [Inject]
   private RenriraDialog RenriraDialog { get; set; } = default!;

   [Inject]
   private INetworkService NetworkService { get; set; } = default!;

   [Inject]
   private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

   /// <summary>
   /// The data required to validate that a student can be added to an account.
   /// </summary>
   [Parameter]
   public List<AssociationRule> Rules { get; set; } = [];

   /// <summary>
   /// Invoked when the user leaves the control, telling whether students were added and whether to prompt for a review.
   /// </summary>
   [Parameter]
   public EventCallback<(bool studentsAdded, bool promptForReview)> OnCompleteCallback { get; set; }

   /// <summary>
   /// Internal tracker for the displayed steps
   /// </summary>
   IList<StepConfiguration> _associationRuleSteps = [];

   // Controls the stepper and what will be shown.
   private StepperLayoutMode _stepperLayoutMode;
   /// <summary>
   /// Position in the view switcher and stepper. Positions 0 to Rules.Count-1 are rule inputs,
   /// Rules.Count is the search view, and Rules.Count+1 is the add view. The render and click logic
   /// compare it with _associationRuleSteps.Count, which AddSteps keeps equal to the rule count.
   /// </summary>
   private int _stepSelected;
   private bool _validationFailed { get; set; }
   /// <summary>
   /// (null, null) means no search result yet, and the search view shows a loading state. A true
   /// success means a student was found. Any other value shows the not-found error, using the error
   /// code, which may be null.
   /// </summary>
   private (bool? success, string errorCode) _foundStudent { get; set; } = (null, null);
   /// <summary>
   /// Only success is checked for the loading state. When success is false, errorCode holds a
   /// resource key that the render localizes.
   /// </summary>
   private (bool? success, string errorCode) StudentAdded { get; set; } = (null, null);
   private MyRideStudent? _student;
   private AssociationRule? _currentRule;
   private string _validationMessage { get; set; } = string.Empty;
   /// <summary>
   /// Counts successful saves since the last full reset. Add-another keeps it, so several students
   /// can be added before the dialog closes.
   /// </summary>
   private int _studentsAdded;
   private bool _isTablet = true;
   /// <summary>
   /// Step labels longer than this are replaced by a numbered "Step N" label in AddSteps.
   /// </summary>
   private int MAX_CHARACTER_LENGTH_STEP_DISPLAY = 15;
   /// <summary>
   /// Screens narrower than this get the condensed stepper and are treated as non-tablet, without
   /// asking the device.
   /// </summary>
   private int MAX_MOBILE_VIEWPORT_WIDTH = 768; // Corresponds to https://forge.tylertech.com/v1/sass-api/breakpoint-variables
   /// <summary>
   /// Attribute types 0 and 1 (text and number in the message table below) are the only ones that
   /// get a MaxLength.
   /// </summary>
   private Func<int, bool> IsTextEntry = (x) => new[] { 0, 1 }.Contains(x);

   /// <summary>
   /// Indexed by EntityAttributeTypeId. Empty entries fall back to the text-entry message in
   /// GetValidationMessage. As an expression-bodied property, the array is rebuilt through the
   /// localizer on every read.
   /// </summary>
   private string[] _newValidationMessage =>
      [
         // 0: Text
         // 1: Number
         string.Empty,
         string.Empty,
         // 2: Date
         string.Format(Loc[Strings.ValidationDateEntry], "MM/DD/YYYY"),
         // 3: Phone
         Loc[Strings.ValidationPhoneEntry],
         // 4: Check box
         // 5: dropdown
         string.Empty,
         string.Empty,
         // 6: Email
         Loc[Strings.ValidationEmailEntry],
         // 7: Integer
         Loc[Strings.ValidationIntegerEntry],
         // 8: Age _Hide
         string.Empty,
      ];

   ///<inheritdoc/>
   protected override void BuildRenderTree(RenderTreeBuilder builder) {
      // The sequence numbers below are fixed per call site so the renderer can diff frames. They
      // need to stay constant for each call site when this method is edited.
      builder.OpenElement(0, "div");
      builder.AddAttribute(1, "id", "add-student-control--grid");

      builder.OpenElement(3, "div");
      builder.AddAttribute(4, "id", "add-student-control--identifiying-info-message");
      builder.OpenComponent<AddStudentFindIdentifyingInfoMessage>(6);
      builder.CloseComponent();
      builder.CloseElement();

      // Stepper showing the association rules
      builder.OpenElement(8, "div");
      builder.AddAttribute(9, "id", "add-student-control--stepper-wrapper");
      // The stepper is hidden while locked or throttled. It is also hidden once _stepSelected
      // reaches the search or add view, so it only appears during rule entry.
      if (!_accountLocked && !_tooManyRequests) {
         if ((Rules?.Any() ?? false) && _stepSelected < _associationRuleSteps.Count) {
            builder.OpenComponent<RenriraStepper>(11);
            builder.AddComponentParameter(12, "Steps", _associationRuleSteps);
            builder.AddComponentParameter(13, "LayoutAlign", StepperLayoutAlign.Center);
            builder.AddComponentParameter(14, "SelectedIndex", _stepSelected);
            builder.AddComponentParameter(15, "Alternative", !_isTablet);
            builder.AddComponentParameter(16, "LayoutMode", _stepperLayoutMode);
            builder.CloseComponent();
         }
      }
      builder.CloseElement();

      // Search area
      builder.OpenElement(18, "div");
      builder.AddAttribute(19, "id", "add-student-control--search-wrapper");
      // Precedence is locked, then throttled, then loading (Rules is null), then the rule flow. An
      // empty list, which GetRules returns on any failure, shows the unable-to-get-data state.
      if (_accountLocked) {
         builder.OpenComponent<InformationState>(21);
         builder.AddComponentParameter(22, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/locked-out-error-spot-hero.svg");
         builder.AddComponentParameter(23, "Title", Loc["AddStudentAccountLocked"].Value);
         builder.AddComponentParameter(24, "Message", Loc["AddStudentAccountLockedMsg"].Value);
         builder.AddComponentParameter(25, "Height", 132);
         builder.CloseComponent();
         builder.OpenComponent<DistrictContact>(26);
         builder.CloseComponent();
      } else if (_tooManyRequests) {
         builder.OpenComponent<InformationState>(27);
         builder.AddComponentParameter(28, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/session-timeout-spot-hero.svg");
         builder.AddComponentParameter(29, "Title", Loc["AddStudentTooManyAttempts"].Value);
         builder.AddComponentParameter(30, "Message", Loc["AddStudentTooManyAttemptsMessage"].Value);
         builder.AddComponentParameter(31, "Height", 132);
         builder.CloseComponent();
      } else if (Rules == null) {
         // Rules is null only while SetupAsync is waiting on GetRules, which it does after forcing
         // a render.
         builder.OpenComponent<InformationState>(32);
         builder.AddComponentParameter(33, "GraphicSVGUrl", "images/bus_loading.gif");
         builder.AddComponentParameter(34, "Title", Loc["AddStudentLoading"].Value);
         builder.AddComponentParameter(35, "Message", "");
         builder.AddComponentParameter(36, "Height", 132);
         builder.AddComponentParameter(37, "Width", 132);
         builder.CloseComponent();
      } else if (Rules.Any()) {
         // The switcher shows the view at _stepSelected, so the rule views, the search view and
         // the add view must be added in exactly this order.
         builder.OpenComponent<RenriraViewSwitcher>(38);
         builder.AddComponentParameter(39, "Index", _stepSelected);
         builder.AddComponentParameter(40, "AnimationType", AnimationType.Slide);
         builder.AddAttribute(41, "ChildContent", (RenderFragment)(switcherBuilder => {
            // One view per association rule
            foreach (var rule in Rules) {
               // Each view's fragment captures its own rule, because a foreach variable is a fresh
               // variable on each pass.
               switcherBuilder.OpenComponent<RenriraView>(42);
               switcherBuilder.AddComponentParameter(43, "Role", "tabpanel");
               switcherBuilder.AddAttribute(44, "ChildContent", (RenderFragment)(viewBuilder => {
                  viewBuilder.OpenComponent<AssociationRuleInput>(45);
                  viewBuilder.AddComponentParameter(46, "Rule", rule);
                  viewBuilder.AddComponentParameter(47, "RuleOptionChanged", EventCallback.Factory.Create<SelectValueEventArgs<int>>(this, RuleOptionCallback));
                  viewBuilder.CloseComponent();
                  // The validation message is rendered inside every rule view, but only the view
                  // at _stepSelected is the one displayed.
                  if (_validationFailed) {
                     viewBuilder.OpenComponent<RenriraInlineMessage>(48);
                     viewBuilder.AddComponentParameter(49, "Theme", InlineMessageTheme.Danger);
                     viewBuilder.AddAttribute(50, "ChildContent", (RenderFragment)(messageBuilder => messageBuilder.AddContent(51, _validationMessage)));
                     viewBuilder.CloseComponent();
                  }
                  viewBuilder.OpenComponent<InformationState>(52);
                  viewBuilder.AddComponentParameter(53, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/search-spot-hero.svg");
                  viewBuilder.AddComponentParameter(54, "Title", "");
                  viewBuilder.AddComponentParameter(55, "Message", "");
                  viewBuilder.AddComponentParameter(56, "Height", 132);
                  viewBuilder.CloseComponent();
               }));
               switcherBuilder.CloseComponent();
            }

            // Finding the student
            switcherBuilder.OpenComponent<RenriraView>(57);
            switcherBuilder.AddComponentParameter(58, "Identifier", "add-student--finding-student");
            switcherBuilder.AddComponentParameter(59, "Role", "tabpanel");
            switcherBuilder.AddAttribute(60, "ChildContent", (RenderFragment)(viewBuilder => {
               // This stays true while FindStudent is awaited, because _foundStudent is only
               // assigned after the call returns.
               if (!_foundStudent.success.HasValue && _foundStudent.errorCode == null) {
                  viewBuilder.OpenComponent<AddStudentLoading>(61);
                  viewBuilder.AddComponentParameter(62, "Message", Loc["AddStudentFinding"].Value);
                  viewBuilder.CloseComponent();
               } else if (_foundStudent.success == true) {
                  if (_student != null) {
                     viewBuilder.OpenComponent<AddStudentStudentInformation>(63);
                     viewBuilder.AddComponentParameter(64, "Student", _student);
                     viewBuilder.AddComponentParameter(65, "Title", Loc["AddStudentFound"].Value);
                     viewBuilder.AddComponentParameter(66, "InformationStateImageSrc", "https://cdn.forge.tylertech.com/v1/images/spot/thumbs-up-spot.svg");
                     viewBuilder.CloseComponent();
                  }
               } else {
                  // This covers a missing student and every search failure. After a 429 or 423 the
                  // code is null, but the locked and throttled branches above already take over
                  // the search area.
                  viewBuilder.OpenElement(67, "div");
                  viewBuilder.AddAttribute(68, "id", "add-student-control--info-state-container");
                  viewBuilder.OpenComponent<AddStudentNotFoundError>(70);
                  viewBuilder.AddComponentParameter(71, "ErrorCodeString", _foundStudent.errorCode);
                  viewBuilder.CloseComponent();
                  viewBuilder.CloseElement();
               }
            }));
            switcherBuilder.CloseComponent();

            // Adding the student
            switcherBuilder.OpenComponent<RenriraView>(73);
            switcherBuilder.AddComponentParameter(74, "Role", "tabpanel");
            switcherBuilder.AddAttribute(75, "ChildContent", (RenderFragment)(viewBuilder => {
               // Loading is shown while SaveStudent is awaited, and also if the add view is
               // reached with no student to save.
               if (!StudentAdded.success.HasValue) {
                  viewBuilder.OpenComponent<AddStudentLoading>(76);
                  viewBuilder.AddComponentParameter(77, "Message", Loc["AddStudentAddingStudent"].Value);
                  viewBuilder.CloseComponent();
               } else if (StudentAdded.success == true) {
                  if (_student != null) {
                     viewBuilder.OpenComponent<AddStudentStudentInformation>(78);
                     viewBuilder.AddComponentParameter(79, "Student", _student);
                     viewBuilder.AddComponentParameter(80, "Title", Loc["AddStudentStudentAdded"].Value);
                     viewBuilder.AddComponentParameter(81, "InformationStateImageSrc", "https://cdn.forge.tylertech.com/v1/images/spot-hero/success-empty-state-spot-hero.svg");
                     viewBuilder.CloseComponent();
                  }
               } else {
                  viewBuilder.OpenElement(82, "h3");
                  viewBuilder.AddAttribute(83, "class", "tyl-typography");
                  // StudentAdded.errorCode is a resource key chosen by SaveStudent, such as
                  // AddStudentUnableToAdd.
                  viewBuilder.AddContent(85, Loc[StudentAdded.errorCode].Value);
                  viewBuilder.CloseElement();
               }
            }));
            switcherBuilder.CloseComponent();
         }));
         builder.CloseComponent();
      } else {
         // Reached when Rules is an empty list, either because the server returned no rules or
         // because GetRules failed.
         builder.OpenComponent<InformationState>(86);
         builder.AddComponentParameter(87, "GraphicSVGUrl", "https://cdn.forge.tylertech.com/v1/images/spot-hero/general-error-spot-hero.svg");
         builder.AddComponentParameter(88, "Title", Loc["AddStudentUnableToGetData"].Value);
         builder.AddComponentParameter(89, "Message", Loc["AddStudentUnableToGetDataMsg"].Value);
         builder.CloseComponent();
      }
      builder.CloseElement();

      // Footer buttons
      builder.OpenElement(91, "footer");
      builder.AddAttribute(92, "id", "add-student-control--footer");
      builder.AddAttribute(93, "class", "tyl-dialog__footer");

      builder.OpenElement(95, "div");
      builder.OpenComponent<RenriraButton>(97);
      builder.AddComponentParameter(98, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(CancelClick)));
      builder.AddAttribute(99, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(100, Loc["Cancel"].Value)));
      builder.CloseComponent();
      builder.CloseElement();

      // While locked, only Cancel is rendered in the footer.
      if (!_accountLocked) {
         builder.OpenElement(101, "div");
         // During rule entry, Back appears from the second rule onward and Next always appears.
         if (_stepSelected < _associationRuleSteps.Count) {
            if (_stepSelected > 0) {
               builder.OpenComponent<RenriraButton>(103);
               builder.AddComponentParameter(104, "ButtonType", ButtonType.Outlined);
               builder.AddComponentParameter(105, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(BackClick)));
               builder.AddAttribute(106, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(107, Loc["Back"].Value)));
               builder.CloseComponent();
            }
            builder.AddMarkupContent(108, "<div class=\"button-spacer\"></div>");
            builder.OpenComponent<RenriraButton>(109);
            builder.AddComponentParameter(110, "ButtonType", ButtonType.Outlined);
            builder.AddComponentParameter(111, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(NextClick)));
            builder.AddAttribute(112, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(113, Loc["Next"].Value)));
            builder.CloseComponent();
         } else if (_stepSelected == _associationRuleSteps.Count) {
            builder.OpenComponent<RenriraButton>(114);
            builder.AddComponentParameter(115, "ButtonType", ButtonType.Outlined);
            builder.AddComponentParameter(116, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(BackClick)));
            builder.AddAttribute(117, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(118, Loc["Back"].Value)));
            builder.CloseComponent();
            builder.AddMarkupContent(119, "<div class=\"button-spacer\"></div>");
            if (_foundStudent.success.HasValue || _foundStudent.errorCode != null) {
               if (_foundStudent.success == true) {
                  builder.OpenComponent<RenriraButton>(120);
                  builder.AddComponentParameter(121, "ButtonType", ButtonType.Outlined);
                  builder.AddComponentParameter(122, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Func<MouseEventArgs, Task>(NextClick)));
                  builder.AddAttribute(123, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(124, Loc["AddStudentAddStudent"].Value)));
                  builder.CloseComponent();
               }
            }
         } else {
            // This branch is the add view. Add-another restarts at the first rule, and
            // back-to-students closes the dialog through the callback.
            builder.OpenComponent<RenriraButton>(125);
            builder.AddComponentParameter(126, "ButtonType", ButtonType.Outlined);
            builder.AddComponentParameter(127, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(AddAnotherClick)));
            builder.AddAttribute(128, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(129, Loc["AddStudentAddAnother"].Value)));
            builder.CloseComponent();
            builder.OpenComponent<RenriraButton>(131);
            builder.AddComponentParameter(132, "ButtonType", ButtonType.Raised);
            builder.AddComponentParameter(133, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, new Action<MouseEventArgs>(BackToStudentsClient)));
            builder.AddAttribute(134, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(135, Loc["AddStudentBackToStudents"].Value)));
            builder.CloseComponent();
         }
         builder.CloseElement();
      }
      builder.CloseElement();

      builder.CloseElement();
   }

   ///<inheritdoc/>
   protected override async Task OnInitializedAsync() {
      // Figure out what platform we're on and make Association Rules a column when on a smaller device
      var (screenWidth, _) = await DeviceSettings.GetScreenDimensionsAsync();
      // On a narrow screen the tablet query is skipped entirely. _isTablet becomes false, which
      // also switches the stepper's Alternative parameter on.
      if (screenWidth < MAX_MOBILE_VIEWPORT_WIDTH) {
         this._stepperLayoutMode = StepperLayoutMode.Condense;
         this._isTablet = false;
         return;
      }
      // On wider screens, non-tablets still get the condensed layout. Only tablets get Standard.
      _isTablet = await DeviceSettings.IsTabletAsync();
      this._stepperLayoutMode = this._isTablet ? StepperLayoutMode.Standard : StepperLayoutMode.Condense;
   }

   /// <summary>
   /// Controls what is displayed on the dialog.
   /// </summary>
   public async ValueTask SetupAsync() {
      // Stop displaying anything
      Rules = null;
      // Setting Rules to null and rendering first shows the loading state during the network call.
      // AddSteps depends on the new Rules, and ResetPage then clears the answers and results.
      await InvokeAsync(StateHasChanged);
      Rules = await GetRules();
      AddSteps();
      await ResetPage();
   }

   /// <summary>
   /// Returns null for non-text types. A missing type id counts as 0 (text). For example, a type-1
   /// rule with ColumnName "LastName" gets 50, "MiddleInit" gets 1 and "UniqueId" gets 100.
   /// </summary>
   private int? GetMaxLength(AssociationRule rule) {
      int? maxLength = null;
      if (!IsTextEntry(rule.EntityAttributeTypeId ?? 0)) {
         return maxLength;
      }
      if (rule.ColumnName == "UniqueId") {
         maxLength = 100;
      } else if (rule.ColumnName == "MiddleInit") {
         maxLength = 1;
      } else {
         maxLength = 50;
      }
      return maxLength;
   }

   /// <summary>
   /// Returns the rules with MaxLength filled in. A 423 response sets the locked flag. Any other
   /// failure, or an exception (which is logged), yields an empty list, which the render shows as
   /// the unable-to-get-data state.
   /// </summary>
   private async ValueTask<List<AssociationRule>> GetRules() {
      try {
         // Get association rules.
         var response = await NetworkService.GetRulesAsync(DistrictInformationService.ProxyLocation, CacheFlags.NoCache);
         // A successful load clears both the locked and throttled flags, so reloading restores the
         // normal flow.
         if (response.IsSuccessStatusCode) {
            _tooManyRequests = false;
            _accountLocked = false;
            // Copies the content into a new list, then assigns MaxLength on each rule object.
            List<AssociationRule> rules = [.. response.Content];
            for (var i = 0; i < rules.Count; i++) {
               rules[i].MaxLength = GetMaxLength(rules[i]);
            }
            return rules;
         } else if (response.StatusCode == HttpStatusCode.Locked) {
            // A render is forced here because the caller may still be awaiting other work before
            // it renders.
            this._accountLocked = true;
            await InvokeAsync(StateHasChanged);
         }
      } catch (Exception e) {
         this.Logger.LogCritical(e.Message);
      }
      return [];
   }

   /// <summary>
   /// Immediately clears all data
   /// </summary>
   private void ResetRules() {
      // Clears each answer and dropdown choice, and marks every step incomplete. The rule and step
      // lists themselves are kept.
      if (this.Rules == null) return;
      foreach (var rule in this.Rules) {
         rule.Answer = null;
         rule.SelectedLookupItem = null;
      }
      foreach (var step in this._associationRuleSteps) {
         step.Completed = false;
      }
   }

   /// <summary>
   /// Sets the page back to the first Step so the user can add another student
   /// </summary>
   private async Task ResetPage(bool resetStep = true, bool resetCount = true) {
      // Cancel and back-to-students pass resetStep false so the visible step does not jump while
      // the dialog closes. Add-another passes resetCount false so the added-count carries over.
      if (resetStep) _stepSelected = 0;
      if (resetCount) _studentsAdded = 0;
      ResetRules();
      if (this.Rules == null) {
         Logger.LogWarning("ResetPage: Rules is null");
         return;
      }
      // The first rule becomes current, or null when the list is empty.
      this._currentRule = this.Rules.Count > 0 ? this.Rules[0] : null;
      this._validationFailed = false;
      // Clearing both results makes the search and add views show their loading states on the next
      // pass.
      this._foundStudent = (null, null);
      StudentAdded = (null, null);
      this._student = null;
      await InvokeAsync(StateHasChanged);
   }

   /// <summary>
   /// Rebuilds the steps from scratch so the step count always matches Rules.Count, which the
   /// render and NextClick compare against _stepSelected.
   /// </summary>
   private void AddSteps() {
      this._associationRuleSteps.Clear();
      if (this.Rules == null) {
         Logger.LogWarning("AddSteps: Rules is null");
         return;
      }
      foreach (var rule in this.Rules) {
         // The step number is the list count before the add. For example, a third rule named
         // "Student identification number" (29 characters) is labelled "Step 3", while a rule
         // named "Birth date" keeps its name.
         var label = rule?.DisplayName?.Length > MAX_CHARACTER_LENGTH_STEP_DISPLAY ? $"{Loc[Strings.Step]} {(_associationRuleSteps.Count + 1)}" : rule?.DisplayName;
         this._associationRuleSteps.Add(new StepConfiguration() { Label = label, Editable = true });
      }
   }

   /// <summary>
   /// studentsWereAdded is read before ResetPage, because ResetPage also zeroes _studentsAdded by
   /// default.
   /// </summary>
   private async void CancelClick(EventArgs args) {
      var studentsWereAdded = _studentsAdded > 0;
      Logger.LogInformation($"Students Added: " + studentsWereAdded);
      await ResetPage(resetStep: false);
      await InvokeAsync(StateHasChanged);
      await OnCompleteCallback.InvokeAsync((studentsWereAdded, _allowPromptForReview));
   }

   /// <summary>
   /// On success, increments the added-count and reads the response body as a bool for the review
   /// prompt. A failed parse leaves the flag false. A 409 maps to the already-associated key. Any
   /// other status or exception maps to the unable-to-add key.
   /// </summary>
   private async Task<(bool success, string errorCode)> SaveStudent(MyRideStudent student) {
      try {
         ApiResponse<string> response = await this.NetworkService.AddStudentToUserAsync(student, this.DistrictInformationService.ProxyLocation);
         if (response.IsSuccessStatusCode) {
            _studentsAdded++;
            bool.TryParse(response.Content, out _allowPromptForReview);
            return (true, null);
         } else if (response.StatusCode == HttpStatusCode.Conflict) {
            return (false, "AddStudentAlreadyAssociatedToUser");
         }
      } catch (Exception e) {
         Logger.LogCritical(e.Message);
         return (false, "AddStudentUnableToAdd");
      }
      return (false, "AddStudentUnableToAdd");
   }

   /// <summary>
   /// Sends all rules with their answers. Success returns the student with a null code, 409 returns
   /// the already-associated code, and 400 returns the server's error body as the code. 429 and 423
   /// set their flags and return (null, null), as does an exception, which is logged and sent to
   /// Sentry.
   /// </summary>
   internal async Task<(MyRideStudent Student, string ErrorCode)> FindStudent(List<AssociationRule> rules) {
      MyRideStudent result = null;
      string errorCode = null;
      try {
         ApiResponse<MyRideStudent> response = await this.NetworkService.AnswerRulesAsync(rules: rules, proxyLocation: this.DistrictInformationService.ProxyLocation);
         if (response.IsSuccessStatusCode) {
            result = response.Content;
            this.Logger.LogInformation($"Student found: {result?.FirstName} {result?.LastName}");
            return (result, errorCode);
         } else if (response.StatusCode == HttpStatusCode.Conflict) {
            errorCode = ErrorCodes.AddStudentAlreadyAssociatedToUser.ToString();
            this.Logger.LogInformation("Student found but already associated.");
            return (result, errorCode);
         } else if (response.StatusCode == HttpStatusCode.BadRequest) {
            // The error body comes from the Refit ApiException content. It becomes an empty string
            // when there is none.
            errorCode = (response?.Error as ApiException)?.Content ?? string.Empty;
            this.Logger.LogWarning($"Find student error: {errorCode}.");
            return (result, errorCode);
         } else if (response.StatusCode == HttpStatusCode.TooManyRequests) {
            // The throttled state takes over the search area until BackClick or a successful
            // GetRules clears it.
            _tooManyRequests = true;
            await InvokeAsync(StateHasChanged);
         } else if (response.StatusCode == HttpStatusCode.Locked) {
            this._accountLocked = true;
            await InvokeAsync(StateHasChanged);
         }
      } catch (Exception e) {
         this.Logger.LogError(e.Message);
         SentrySdk.CaptureException(e);
      }
      return (result, errorCode);
   }

   /// <summary>
   /// For example, type 6 gives the email message, while types 0, 1, 4, 5 and 8 have empty entries
   /// and fall back to the text-entry message.
   /// </summary>
   private string GetValidationMessage(int entityAttributeType) {
      string message = _newValidationMessage[entityAttributeType];
      if (string.IsNullOrEmpty(message)) {
         message = Loc[Strings.ValidationTextEntry];
      }
      return message;
   }

   /// <summary>
   /// Validate fields before leaving the step.
   /// </summary>
   /// <returns>True if fields on the current step are ok and can move on.</returns>
   private bool ValidateCurrentStep(AssociationRule rule) {
      // A missing type id is treated as 1. That is not a case label, so it falls to the default
      // non-empty check.
      var success = true;
      string answer = string.Empty;
      var entityAttrType = rule.EntityAttributeTypeId ?? 1;

      // trim the text
      if (rule.Answer != null) {
         // Answers are trimmed before validation. A null answer is validated as an empty string.
         answer = rule.Answer.Trim();
      }

      switch (entityAttrType) {
         // Dates are accepted without a check here. Only the trimmed answer is stored.
         case (int)MyRideLookup.EntityAttributeType.Date:
            // Don't have to validate here
            rule.Answer = answer;
            break;
         // Phone runs even when the answer is empty, and empty fails because it has zero digits.
         // On success the stored answer is the formatted number, such as "(555) 123-4567".
         case (int)MyRideLookup.EntityAttributeType.Telephone:
            // Validate even if it is not required.
            success = IsValidPhoneNumber(answer, out answer);
            if (success) {
               rule.Answer = answer;
            }
            break;
         // Email is checked after spaces are removed, and on success the answer is stored without
         // spaces.
         case (int)MyRideLookup.EntityAttributeType.Email:
            // Validate even if it is not required.
            success = IsValidEmail(answer);
            if (success) {
               rule.Answer = FormatEmail(answer);
            }
            break;
         case 4: // Check box
            success = true;
            break;
         case 5: // Dropdown
            // A dropdown passes only after RuleOptionCallback has matched an option.
            success = rule.SelectedLookupItem != null;
            break;
         // For example, " 42 " is trimmed to "42" and passes, while "4.2" and an empty answer
         // fail.
         case 7: // Integer
            // Clean up value before setting it
            success = answer != string.Empty && int.TryParse(answer, out _);
            if (success) {
               rule.Answer = answer;
            }
            break;
         default:
            // Text, number and every other unlisted type require only a non-empty trimmed answer.
            success = answer != string.Empty;
            if (success) {
               // Answer has already been set
               rule.Answer = answer;
            }
            break;
      }
      // The message is cleared on success so a stale error does not linger after the user corrects
      // the answer.
      _validationMessage = success ? string.Empty : GetValidationMessage(rule.EntityAttributeTypeId ?? 1);
      return success;
   }

   /// <summary>
   /// Serves both Next during rule entry and Add Student on the search view. On the search view
   /// validation is skipped and valid stays true, so the step advances to the add view.
   /// </summary>
   private async Task NextClick(EventArgs args) {
      var valid = true;
      if (this.Rules == null) {
         Logger.LogWarning("NextClick: Rules is null");
         return;
      }
      try {
         if (_stepSelected < _associationRuleSteps.Count) {
            _associationRuleSteps[_stepSelected].Completed = true;

            // Set the next association rule
            if (_stepSelected < Rules.Count) {
               // The rule at the current position is the one being validated, not the one after
               // it.
               _currentRule = Rules[_stepSelected];
            }

            // Validate the current association rule.
            if (_currentRule != null) {
               // Validation may also rewrite the rule's Answer, for example into a formatted phone
               // number or an email without spaces.
               valid = ValidateCurrentStep(_currentRule);
            }
         }
      } catch (ArgumentOutOfRangeException e) {
         // A step index out of range is logged and treated as valid, so the flow still advances.
         Logger.LogWarning(e, "Unable to validate current step.");
      }

      _validationFailed = !valid;
      if (valid) {
         _stepSelected++;

         // Attempt to find the student
         if (_stepSelected == _associationRuleSteps.Count) {
            // Example with three rules: a valid answer on rule index 2 moves to 3, which equals
            // the step count, so the search runs. Clicking Add Student there moves to 4 and saves.
            var findResult = await FindStudent(Rules);
            _student = findResult.Student;
            // Success depends only on whether a student came back. For locked, throttled or
            // exception results the error code stays null.
            _foundStudent = (_student != null, findResult.ErrorCode);
         }

         // Attempt to save the student
         if (_stepSelected == _associationRuleSteps.Count + 1 && _student != null) {
            // The Add Student button is rendered only after a successful search, so _student is
            // normally set here.
            var addResult = await SaveStudent(_student);
            StudentAdded = (addResult.success, addResult.errorCode);
         }
      }

      // Update UI
      await InvokeAsync(StateHasChanged);
   }

   /// <summary>
   /// Clears the throttled flag and the search result, and un-completes the step being left. It
   /// moves back one position, never below zero, and restores the rule for that position.
   /// </summary>
   private void BackClick(EventArgs args) {
      _tooManyRequests = false;
      if (_stepSelected < _associationRuleSteps.Count) {
         this._associationRuleSteps[_stepSelected].Completed = false;
      }
      _validationFailed = false;
      _foundStudent = (null, null);
      _student = null;
      if (_stepSelected > 0) _stepSelected--;
      if (_stepSelected < _associationRuleSteps.Count) {
         // From the search view this steps back to the last rule, which becomes current again.
         _currentRule = Rules[_stepSelected];
      }
   }

   /// <summary>
   /// Returns to the first rule with answers and results cleared, keeping the count of students
   /// already added.
   /// </summary>
   private async void AddAnotherClick(EventArgs args) => await ResetPage(resetStep: true, resetCount: false);

   /// <summary>
   /// Reports studentsAdded as true without checking the count. The state is reset first, then the
   /// host is notified, then a render is requested.
   /// </summary>
   private async void BackToStudentsClient(EventArgs args) {
      await ResetPage(resetStep: false);
      await OnCompleteCallback.InvokeAsync((true, _allowPromptForReview));
      await InvokeAsync(StateHasChanged);
   }

   /// <summary>
   /// Set from the save response body and passed to the host on completion. It keeps the value from
   /// the most recent save.
   /// </summary>
   private bool _allowPromptForReview;
   /// <summary>
   /// Set by a 423 from either GetRules or FindStudent. Only a successful GetRules clears it.
   /// </summary>
   private bool _accountLocked;
   /// <summary>
   /// Set by a 429 from FindStudent, and cleared by BackClick or a successful GetRules.
   /// </summary>
   private bool _tooManyRequests;

   /// <summary>
   /// Callback when the dropdown changes value. Sets the proper info
   /// </summary>
   /// <param name="args">info about the selection such as the id</param>
   public void RuleOptionCallback(SelectValueEventArgs<int> args) {
      if (this.Rules == null) {
         Logger.LogWarning("RuleOptionCallback: Rules is null");
         return;
      }
      // Find the lookup id in options and set it to the answer
      AssociationRule rule = Rules[_stepSelected];
      // Matches args.Value against the option ids of the rule at the current step, and the last
      // match wins. With no match, SelectedLookupItem stays null and the previous Answer is kept.
      if (rule.Options != null) {
         rule.SelectedLookupItem = null;
         foreach (var option in rule.Options) {
            if (option.Id == args.Value) {
               rule.SelectedLookupItem = option;
            }
         }
         if (rule.SelectedLookupItem != null) {
            // The answer sent to the server is the matched option's value, not its id.
            rule.Answer = rule.SelectedLookupItem.Value.Value;
         }
      }
   }

   public bool IsValidDate(string input) {
      // Parses with the current culture's date formats.
      return DateTime.TryParse(input, out _);
   }

   public bool IsValidEmail(string email) {
      const string pattern = @"^[a-zA-Z0-9_.+-]+@[a-zA-Z0-9-]+\.([a-zA-Z0-9-.]{2,})+$";
      return Regex.IsMatch(FormatEmail(email), pattern);
   }

   public string FormatEmail(string email) {
      // Only plain spaces are removed, and other whitespace is left in place.
      return email.Replace(" ", string.Empty);
   }

   /// <summary>
   /// Keeps only the digits, then formats ten or more of them as a North American number.
   /// </summary>
   private string FormatPhoneNumber(string input) {
      // Remove non-digit characters
      Regex nonDigits = new("[^\\d]");
      string digits = nonDigits.Replace(input, "");

      // With fewer than 10 digits the bare digits are returned, so "555-1234" becomes "5551234".
      if (digits.Length < 10) {
         // Return unformatted if less than 10 digits
         return digits;
      }

      // Format as (###) ###-####
      string formatted = $"({digits.Substring(0, 3)}) {digits.Substring(3, 3)}-{digits.Substring(6, 4)}";

      // Handle extension for more than 10 digits
      if (digits.Length > 10) {
         // The extension takes digits 11 onward, at most 10 of them. For example, "555123456789"
         // becomes "(555) 123-4567 ext. 89".
         formatted += $" ext. {digits.Substring(10, Math.Min(digits.Length - 10, 10))}";
      }

      return formatted;
   }

   /// <summary>
   /// Valid only with 10 to 20 digits. The formatted output is produced whether or not the number
   /// is valid, but ValidateCurrentStep only stores it on success.
   /// </summary>
   private bool IsValidPhoneNumber(string input, out string output) {
      // Remove non-digit characters
      Regex nonDigits = new("[^\\d]");
      string digits = nonDigits.Replace(input, "");
      output = FormatPhoneNumber(input);
      return digits.Length >= 10 && digits.Length <= 20;
   }
}
