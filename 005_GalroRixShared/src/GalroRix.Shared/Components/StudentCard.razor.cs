/*
 * Renders a clickable card for one student, showing grade, program and address, with footer
 * actions. It also renders two dialog templates keyed by the student's id: one hosts a share
 * control and the other hosts the student details. Clicking the card or its details button opens
 * the details dialog on tablets and navigates to a details page otherwise. The share button first
 * asks the share control to load and opens its dialog only when that load returns true. On
 * initialization the component subscribes to the district information service's change event,
 * re-rendering on each change so the map button follows the service. Dispose removes that
 * subscription.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components
{
    [Authorize]
    public class StudentCard : ComponentBase, IDisposable
    {
        /// <summary>
        /// Added as a value-less attribute to each element this component renders. The close-button
        /// markup and the style block repeat the same text literally, so changing it here alone
        /// would leave those two out of step.
        /// </summary>
        private const string ScopeAttribute = "b-73sgz0j0fa";

        /// <summary>
        /// Every dialog identifier and navigation route is built from Student.StudentId, so a
        /// student must be supplied before the first render.
        /// </summary>
        [Parameter]
        public required MyRideStudent Student { get; set; }

        /// <summary>
        /// Invoked only after a share completes with a true success flag, before the toast is
        /// shown.
        /// </summary>
        [Parameter]
        public EventCallback OnRefreshStudentCallback { get; set; }

        [Inject]
        private IDistrictInformationService DistrictInformationService { get; set; } = default!;

        [Inject]
        private IDeviceSettings deviceSettings { get; set; } = default!;

        [Inject]
        private RenriraToast RenriraToast { get; set; } = default!;

        [Inject]
        private RenriraDialog RenriraDialog { get; set; } = default!;

        [Inject]
        private NavigationManager NavigationManager { get; set; } = default!;

        [Inject]
        private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

        /// <summary>
        /// Stays false until the awaited check in OnInitializedAsync finishes, so an earlier render
        /// omits the share button. ShareStudent reads the value again and passes its negation to
        /// the dialog open call.
        /// </summary>
        private bool IsTablet { get; set; } = false;
        /// <summary>
        /// Set by the reference capture inside the share dialog's body and null until that body has
        /// rendered. ShareStudent does nothing while it is null.
        /// </summary>
        private ShareStudentControl? _shareStudentControl;

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed literals that stay unique across the conditional
            // branches. This lets the renderer match elements between renders when a label or
            // button appears or disappears.
            builder.OpenElement(0, "div");
            // A click anywhere on the card outside the footer runs the same handler as the
            // footer's details button.
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, StudentInfo));
            builder.AddAttribute(2, ScopeAttribute);
            builder.OpenComponent<RenriraCard>(3);
            builder.AddComponentParameter(4, "Outlined", true);
            builder.AddAttribute(5, "HeaderContent", (RenderFragment)(header =>
            {
                header.OpenComponent<StudentCardHeader>(6);
                header.AddComponentParameter(7, "Student", Student);
                header.AddComponentParameter(8, "ShowAvatar", true);
                header.CloseComponent();
                header.AddMarkupContent(9, "\n            ");
                header.OpenComponent<StudentScanInformation>(10);
                header.AddComponentParameter(11, "Student", Student);
                header.CloseComponent();
            }));
            builder.AddAttribute(12, "BodyContent", (RenderFragment)(body =>
            {
                body.OpenElement(13, "div");
                body.AddAttribute(14, "class", "studentcard--body-content");
                body.AddAttribute(15, ScopeAttribute);
                body.OpenElement(16, "div");
                body.AddAttribute(17, "class", "studentcard--info-container");
                body.AddAttribute(18, ScopeAttribute);
                // A null grade skips the label entirely. An empty string still renders it with
                // Empty set to true. For example, GradeName "" gives an empty-flagged label, while
                // null gives no label at all.
                if (Student.GradeName != null)
                {
                    body.OpenComponent<RenriraLabelValue>(19);
                    body.AddComponentParameter(20, "Empty", string.IsNullOrEmpty(Student.GradeName));
                    body.AddComponentParameter(21, "Class", "studentcard-grade-lbl");
                    body.AddComponentParameter(22, "Label", Loc["Grade"].Value);
                    body.AddComponentParameter(23, "Value", Student.GradeName.ToAvailableString());
                    body.CloseComponent();
                }
                if (Student.ProgramName != null)
                {
                    body.OpenComponent<RenriraLabelValue>(24);
                    body.AddComponentParameter(25, "Empty", string.IsNullOrEmpty(Student.ProgramName));
                    body.AddComponentParameter(26, "Class", "studentcard-program-lbl");
                    body.AddComponentParameter(27, "Label", Loc["Program"].Value);
                    body.AddComponentParameter(28, "Value", Student.ProgramName.ToAvailableString());
                    body.CloseComponent();
                }
                body.CloseElement();
                body.AddMarkupContent(29, "\n                ");
                body.OpenElement(30, "div");
                body.AddAttribute(31, "class", "studentcard--full-address-container");
                body.AddAttribute(32, ScopeAttribute);
                if (Student.FullAddress != null)
                {
                    body.OpenComponent<RenriraLabelValue>(33);
                    body.AddComponentParameter(34, "Empty", string.IsNullOrEmpty(Student.FullAddress));
                    body.AddComponentParameter(35, "Class", "studentcard-address-lbl");
                    body.AddComponentParameter(36, "Label", Loc["Address"].Value);
                    body.AddComponentParameter(37, "Value", Student.FullAddress.ToAvailableString());
                    body.CloseComponent();
                }
                body.CloseElement();
                body.CloseElement();
            }));
            builder.AddAttribute(38, "FooterContent", (RenderFragment)(footer =>
            {
                footer.OpenElement(39, "div");
                footer.AddAttribute(40, "class", "studentcard--footer");
                // Stops footer clicks from bubbling to the card's own click handler. Without it,
                // the share or map buttons would also open the student details.
                footer.AddEventStopPropagationAttribute(41, "onclick", true);
                footer.AddAttribute(42, ScopeAttribute);
                // The share button is rendered only when the device was reported as a tablet.
                if (IsTablet)
                {
                    footer.OpenComponent<RenriraButton>(43);
                    footer.AddComponentParameter(44, "Class", "studentcard-share-btn");
                    footer.AddComponentParameter(45, "ButtonType", ButtonType.Flat);
                    footer.AddComponentParameter(46, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, ShareStudent));
                    footer.AddComponentParameter(47, "StartIcon", "share");
                    footer.AddAttribute(48, "ChildContent", (RenderFragment)(content => content.AddContent(49, Loc["Share"].Value)));
                    footer.CloseComponent();
                }
                // This is evaluated on each render, which is why changes from the district
                // information service trigger a re-render.
                if (DistrictInformationService.IsMapFeaturesEnabled())
                {
                    footer.OpenComponent<RenriraButton>(50);
                    footer.AddComponentParameter(51, "Class", "studentcard-buslocation-btn");
                    footer.AddComponentParameter(52, "ButtonType", ButtonType.Flat);
                    footer.AddComponentParameter(53, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, StudentLocation));
                    footer.AddComponentParameter(54, "StartIcon", "map");
                    footer.AddAttribute(55, "ChildContent", (RenderFragment)(content => content.AddContent(56, Loc["stucardBusLocation"].Value)));
                    footer.CloseComponent();
                }
                footer.OpenComponent<RenriraButton>(57);
                footer.AddComponentParameter(58, "Class", "studentcard-info-btn");
                footer.AddComponentParameter(59, "ButtonType", ButtonType.Flat);
                footer.AddComponentParameter(60, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, StudentInfo));
                footer.AddComponentParameter(61, "StartIcon", "info");
                footer.AddAttribute(62, "ChildContent", (RenderFragment)(content => content.AddContent(63, Loc["stucardDetails"].Value)));
                footer.CloseComponent();
                footer.CloseElement();
            }));
            builder.CloseComponent();
            builder.CloseElement();
            builder.AddMarkupContent(64, "\n\n");

            builder.OpenComponent<RenriraDialogTemplate>(65);
            // This identifier must match the one ShareStudent passes to OpenDialogAsync.
            builder.AddComponentParameter(66, "Identifier", $"share-student-{Student.StudentId}");
            builder.AddAttribute(67, "BodyContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<RenriraToolbar>(68);
                dialog.AddComponentParameter(69, "Slot", "body-header");
                dialog.AddAttribute(70, "StartContent", (RenderFragment)(title =>
                {
                    title.OpenElement(71, "h1");
                    title.AddAttribute(72, "class", "tyl-typography--title");
                    title.AddAttribute(73, ScopeAttribute);
                    title.AddContent(74, Loc["mystuShareStudent"].Value);
                    title.CloseElement();
                }));
                dialog.CloseComponent();
                dialog.AddMarkupContent(75, "\n        ");
                dialog.OpenElement(76, "div");
                dialog.AddAttribute(77, "class", "tyl-content-container__v1 studentcard--share-student-dialog");
                dialog.AddAttribute(78, ScopeAttribute);
                dialog.OpenComponent<ShareStudentControl>(79);
                // A new single-item list is created on each render, so the control always receives
                // just this card's student.
                dialog.AddComponentParameter(80, "Students", new List<MyRideStudent> { Student });
                dialog.AddComponentParameter(81, "OnCompleteCallback", EventCallback.Factory.Create<(bool, string)>(this, ShareStudentCompleteCallback));
                // Stores the rendered ShareStudentControl instance so ShareStudent can call
                // LoadControl on it.
                dialog.AddComponentReferenceCapture(82, control => _shareStudentControl = (ShareStudentControl)control);
                dialog.CloseComponent();
                dialog.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(83, "\n\n");

            builder.OpenComponent<RenriraDialogTemplate>(84);
            // This identifier must match the one StudentInfo passes to OpenDialogAsync.
            builder.AddComponentParameter(85, "Identifier", $"student-detail-{Student.StudentId}");
            builder.AddAttribute(86, "BodyContent", (RenderFragment)(dialog =>
            {
                dialog.OpenElement(87, "div");
                dialog.AddAttribute(88, "class", "student-card--student-detail-dialog--close-container");
                dialog.AddAttribute(89, ScopeAttribute);
                dialog.OpenElement(90, "renrira-icon-button");
                // The close icon and StudentDetails' leaving callback both route to
                // LeavingStudentDetailsCallback, which closes the open dialog.
                dialog.AddAttribute(91, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, LeavingStudentDetailsCallback));
                dialog.AddAttribute(92, "class", "tyl-typography");
                dialog.AddAttribute(93, "aria-label", "Close Student Details");
                dialog.AddAttribute(94, ScopeAttribute);
                // The inline button repeats the scope attribute text by hand because it is raw
                // markup and is not built through ScopeAttribute.
                dialog.AddMarkupContent(95, "<button type=\"button\" aria-label=\"Close Student Details\" class=\"ixrolia-icons\" b-73sgz0j0fa>close</button>");
                dialog.CloseElement();
                dialog.CloseElement();
                dialog.AddMarkupContent(96, "\n        ");
                dialog.OpenElement(97, "div");
                dialog.AddAttribute(98, "class", "student-card--student-detail-dialog--body-container");
                dialog.AddAttribute(99, ScopeAttribute);
                dialog.OpenComponent<StudentDetails>(100);
                dialog.AddComponentParameter(101, "Student", Student);
                dialog.AddComponentParameter(102, "OnLeavingDetailsCallback", EventCallback.Factory.Create(this, LeavingStudentDetailsCallback));
                dialog.CloseComponent();
                dialog.CloseElement();
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(103, "\n\n");
            // The style rules size the details dialog body at 450px by 500px. They also
            // right-align its close button.
            builder.AddMarkupContent(104, "<style b-73sgz0j0fa>\n    .student-card--student-detail-dialog--close-container{\n        display: flex;\n        justify-content: end;\n        align-items: center;\n        margin-top: 16px;\n    }\n\n    .student-card--student-detail-dialog--body-container{\n        margin-top:8px;\n        width: 450px;\n        height:500px;\n        max-height:500px;\n    }\n</style>");
        }

        /// <inheritdoc />
        protected override async Task OnInitializedAsync()
        {
            // The subscription below is added only after the tablet check completes.
            IsTablet = await deviceSettings.IsTabletAsync();

            DistrictInformationService.DistrictInformationChanged += DistrictInformationChanged;
        }

        private void DistrictInformationChanged(object? sender, EventArgs args)
        {
            // The event may be raised outside the renderer's context. InvokeAsync schedules
            // StateHasChanged there, and the returned task is discarded instead of awaited.
            _ = InvokeAsync(StateHasChanged);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // Removing the handler stops the service from holding a reference to this component
            // and calling into it after disposal.
            DistrictInformationService.DistrictInformationChanged -= DistrictInformationChanged;
        }

        /// <summary>
        /// Re-reads the tablet state on each click. LoadControl's boolean chooses between opening
        /// the share dialog and simply re-rendering. The open call receives !IsTablet as its last
        /// argument, so that flag differs between tablets and other devices.
        /// </summary>
        private async void ShareStudent(EventArgs args)
        {
            IsTablet = await deviceSettings.IsTabletAsync();

            if (_shareStudentControl != null)
            {
                var modalDialog = await _shareStudentControl.LoadControl();

                if (modalDialog)
                    await RenriraDialog.OpenDialogAsync($"share-student-{Student.StudentId}", false, true, !IsTablet);
                else
                    await InvokeAsync(StateHasChanged);
            }
        }

        private async void StudentInfo(EventArgs args)
        {
            // The device check runs on each click rather than reusing IsTablet. On a tablet the
            // details dialog opens; otherwise the browser navigates to the student info route.
            var IsTab = await deviceSettings.IsTabletAsync();
            if (IsTab)
                await RenriraDialog.OpenDialogAsync($"student-detail-{Student.StudentId}", false);
            else
                NavigationManager.NavigateTo($"/studentinfo/{Student.StudentId}");
        }

        /// <summary>
        /// Reached only from the map button, which renders only while map features are enabled.
        /// </summary>
        private void StudentLocation(EventArgs args)
        {
            NavigationManager.NavigateTo($"/buslocation/student/{Student.StudentId}");
        }

        /// <summary>
        /// Item1 is a success flag and Item2 is the message shown in the toast, passed with a
        /// duration value of 5000. The dialog is closed first whatever the outcome. The refresh
        /// callback and toast run only when Item1 is true.
        /// </summary>
        private async void ShareStudentCompleteCallback((bool, string) args)
        {
            await RenriraDialog.CloseDialogAsync();

            if (args.Item1)
            {
                await OnRefreshStudentCallback.InvokeAsync();
                await RenriraToast.ShowAsync(args.Item2, string.Empty, 5000);
            }
        }

        /// <summary>
        /// Shared by the close icon and StudentDetails, so both close the currently open dialog the
        /// same way.
        /// </summary>
        private async void LeavingStudentDetailsCallback()
        {
            await RenriraDialog.CloseDialogAsync();
        }
    }
}
