/*
 * Shows an informational message with an add-student button, plus a dialog template that hosts an
 * AddStudentControl. Clicking the button opens that dialog by its identifier and then prepares the
 * captured control. When the control reports completion, the dialog closes, and on success the
 * parent learns through OnStudentAddedCallback whether onboarding should follow.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class FindStudentWarning : ComponentBase
{
    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = default!;

    [Inject]
    private RenriraDialog RenriraDialog { get; set; } = default!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = default!;

    [Parameter, EditorRequired]
    public EventCallback<bool> OnStudentAddedCallback { get; set; }

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    /// <summary>
    /// The reference capture sets this when the dialog body renders; until then it is null, and
    /// AddStudent skips the setup call.
    /// </summary>
    private AddStudentControl? _addStudentControlRef;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "mystudents--fswarning-container");
        builder.AddAttribute(2, "style", "width:100%");
        builder.AddAttribute(3, "b-7k6aklnoni");

        builder.OpenComponent<RenriraInlineMessage>(4);
        builder.AddComponentParameter(5, "Identifier", "mystudents--fswarning-info-message");
        builder.AddComponentParameter(6, "Theme", InlineMessageTheme.Info);
        builder.AddComponentParameter(7, "Message", (string)Loc["fswarningMessage"]);
        builder.AddComponentParameter(8, "Icon", "info");
        builder.CloseComponent();

        builder.AddMarkupContent(9, "\n\n    ");
        builder.OpenElement(10, "div");
        builder.AddAttribute(11, "b-7k6aklnoni");

        builder.OpenComponent<RenriraButton>(12);
        builder.AddComponentParameter(13, "Identifier", "mystudents--fswarning-addstudent-btn");
        builder.AddComponentParameter(14, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, AddStudent));
        builder.AddComponentParameter(15, "ButtonType", ButtonType.Raised);
        builder.AddComponentParameter(16, "Class", "full-width");
        builder.AddAttribute(17, "ChildContent", (RenderFragment)(content =>
        {
            content.AddContent(18, (string)Loc["fswarningAddStudent"]);
        }));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.AddMarkupContent(19, "\n\n");
        // This Identifier matches the name AddStudent passes to OpenDialogAsync, so change both
        // together.
        builder.OpenComponent<RenriraDialogTemplate>(20);
        builder.AddComponentParameter(21, "Identifier", "add-student-warning");
        builder.AddComponentParameter(22, "Title", (string)Loc["mystuAddStudent"]);
        builder.AddAttribute(23, "BodyContent", (RenderFragment)(body =>
        {
            body.OpenElement(24, "div");
            body.AddAttribute(25, "id", "mystudents--add-student-warning-dialog");
            body.AddAttribute(26, "b-7k6aklnoni");
            body.OpenComponent<AddStudentControl>(27);
            // The callback carries a (success, gotoOnboarding) tuple from the control to
            // AddStudentCompleteCallback.
            body.AddComponentParameter(28, "OnCompleteCallback", EventCallback.Factory.Create<(bool, bool)>(this, AddStudentCompleteCallback));
            body.AddComponentReferenceCapture(29, value => _addStudentControlRef = (AddStudentControl)value);
            body.CloseComponent();
            body.CloseElement();
        }));
        builder.CloseComponent();
    }

    private async void AddStudent()
    {
        var isTablet = await DeviceSettings.IsTabletAsync();
        // Outside clicks and Escape are turned off, so the dialog is closed from
        // AddStudentCompleteCallback, and the backdrop is blurred only when the device is not a
        // tablet.
        await RenriraDialog.OpenDialogAsync(
            "add-student-warning",
            closeOnOutsideClick: false,
            closeOnEscape: false,
            blurBackdrop: isTablet == false,
            stickyDialog: false,
            draggableTargetID: "renrira-dialog-move-target");

        // Setup runs after the dialog opens, so the control is prepared again each time the button
        // shows the dialog.
        if (_addStudentControlRef != null)
        {
            await _addStudentControlRef.SetupAsync();
        }
    }

    #region Messaging between AddStudentControl and this class

    private async void AddStudentCompleteCallback((bool success, bool gotoOnboarding) args)
    {
        // The dialog closes for both outcomes, but the parent is notified only on success and
        // receives the gotoOnboarding flag as its bool argument.
        await RenriraDialog.CloseDialogAsync();

        if (args.success)
        {
            await OnStudentAddedCallback.InvokeAsync(args.gotoOnboarding);
        }
    }

    #endregion
}
