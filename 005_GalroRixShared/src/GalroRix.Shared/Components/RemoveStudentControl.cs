/*
 * Renders the body of a dialog for removing students, followed by a Cancel and Remove footer. The
 * body depends on Students: a warning when there are none, a message naming the only student when
 * there is one, or a checklist when there are several. Checkbox changes are written straight onto
 * each student's Selected flag, and the Remove button stays disabled until some flag is set. The
 * single-student view has no checkbox, so Remove is enabled there only after LoadControl has
 * marked that student selected. Remove deletes the selected students one at a time behind a busy
 * indicator and reports success through OnCompleteCallback. Cancel reports false, and both buttons
 * then clear Students.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Interfaces;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class RemoveStudentControl : ComponentBase
{
    [Inject] private IDistrictInformationService DistrictInformationService { get; set; } = default!;
    [Inject] private RenriraBusyIndicator RenriraBusyIndicator { get; set; } = default!;
    [Inject] private INetworkService NetworkService { get; set; } = default!;
    [Inject] private IStringLocalizer<AppStrings> Loc { get; set; } = default!;

    [Parameter] public IList<MyRideStudent>? Students { get; set; }
    [Parameter] public EventCallback<bool> OnCompleteCallback { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // A null list and an empty list both take the warning branch.
        if (!(Students?.Any() ?? false))
        {
            builder.OpenComponent<RenriraInlineMessage>(1);
            builder.AddComponentParameter(2, "Theme", InlineMessageTheme.Warn);
            builder.AddComponentParameter(3, "Message", Loc["removestudentWarning"].Value);
            builder.CloseComponent();
        }
        else if (Students!.Count() == 1)
        {
            builder.OpenComponent<RenriraInlineMessage>(4);
            builder.AddComponentParameter(5, "Theme", InlineMessageTheme.Info);
            builder.AddComponentParameter(6, "Message", Loc["removestudentRemoving"].Value + " " + Students.First().FirstName + " " + Students.First().LastName);
            builder.CloseComponent();
        }
        else
        {
            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "id", "remove-student-control--list-container");
            builder.OpenElement(9, "p");
            builder.AddAttribute(10, "class", "tyl-typography");
            builder.AddContent(11, Loc["removestudentSelect"].Value);
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n                ");
            builder.OpenComponent<RenriraList>(13);
            builder.AddComponentParameter(14, "Identifier", "removestudent-control--student-list");
            // Nested render fragments build their own sequences, so their sequence numbers only
            // need to be stable within each builder.
            builder.AddAttribute(15, "ChildContent", (RenderFragment)(listBuilder =>
            {
                foreach (var student in Students)
                {
                    listBuilder.OpenComponent<RenriraListItem>(16);
                    listBuilder.AddComponentParameter(17, "Identifier", $"removestudent--${student.StudentId}-list-item");
                    listBuilder.AddAttribute(18, "ChildContent", (RenderFragment)(itemBuilder =>
                    {
                        itemBuilder.OpenElement(19, "span");
                        itemBuilder.AddAttribute(20, "class", "tyl-list-item__text");
                        itemBuilder.AddContent(21, student.FirstName + " " + student.LastName);
                        itemBuilder.CloseElement();
                        itemBuilder.AddMarkupContent(22, "\n                            ");
                        itemBuilder.OpenComponent<RenriraCheckbox>(23);
                        itemBuilder.AddComponentParameter(24, "Identifier", $"removestudent--{student.StudentId}--checkbox");
                        itemBuilder.AddComponentParameter(25, "Slot", "trailing");
                        itemBuilder.AddComponentParameter(26, "Attributes", new Dictionary<string, object> { { "aria-label", $"remove student {student.StudentId}" } });
                        itemBuilder.AddComponentParameter(27, "Checked", student.Selected);
                        // The callback targets this component, so each toggle re-renders it and
                        // the Remove button's Disabled value is computed again from the updated
                        // flags.
                        itemBuilder.AddComponentParameter(28, "CheckedChanged", EventCallback.Factory.Create<bool>(this, (bool value) => { student.Selected = value; }));
                        itemBuilder.CloseComponent();
                    }));
                    listBuilder.CloseComponent();
                }
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        builder.OpenElement(29, "footer");
        builder.AddAttribute(30, "class", "tyl-dialog__footer dialog--button-footer");
        builder.OpenElement(31, "div");
        builder.OpenComponent<RenriraButton>(32);
        builder.AddComponentParameter(33, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, CancelClick));
        builder.AddAttribute(34, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(35, Loc["Cancel"].Value)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.AddMarkupContent(36, "\n        ");
        builder.OpenElement(37, "div");
        builder.OpenComponent<RenriraButton>(38);
        builder.AddComponentParameter(39, "ButtonType", ButtonType.Danger);
        builder.AddComponentParameter(40, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, RemoveClick));
        // True when Students is null or no student is selected, because the null-conditional
        // yields null, which is not equal to true.
        builder.AddComponentParameter(41, "Disabled", Students?.Where(s => s.Selected).Any() != true);
        builder.AddAttribute(42, "ChildContent", (RenderFragment)(childBuilder => childBuilder.AddContent(43, Loc["Remove"].Value)));
        builder.CloseComponent();
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    private void CancelClick(EventArgs args)
    {
        // The callback is not awaited, so ResetPage runs immediately afterwards.
        OnCompleteCallback.InvokeAsync(false);
        ResetPage();
    }

    public void LoadControl()
    {
        if (Students?.Any() ?? false)
        {
            // Only the first student is changed. With one student it becomes selected; with
            // several, the first student's flag is cleared and the others keep theirs.
            Students.First().Selected = Students?.Count == 1;
        }
    }

    private async void RemoveClick(EventArgs args)
    {
        // The selected students are captured before any await, so ResetPage and later toggles do
        // not alter the set being removed.
        var studentsToRemove = Students?.Where(s => s.Selected).ToList();
        if (studentsToRemove?.Any() == true)
        {
            var removed = true;
            try
            {
                await RenriraBusyIndicator.ShowAsync(AppStrings.removestudentRemoving, AppStrings.removeStudentRemovingMessage);
                // Removals run one after another. If one throws, the rest are skipped and the
                // earlier removals remain in effect.
                foreach (var student in studentsToRemove)
                {
                    await NetworkService.RemoveStudentsAsync(student.StudentId, DistrictInformationService.ProxyLocation);
                }
            }
            catch (Exception)
            {
                // Any exception from showing the indicator or from a removal call turns the
                // reported result into false.
                removed = false;
            }
            finally
            {
                // The indicator is hidden whether the removals succeeded or failed.
                await RenriraBusyIndicator.HideAsync();
            }
            // Reports true only when every removal call completed without an exception.
            await OnCompleteCallback.InvokeAsync(removed);
        }
        // Runs even when nothing was selected, in which case OnCompleteCallback is never invoked.
        ResetPage();
    }

    private void ResetPage()
    {
        // With Students null, the next render shows the warning view and a disabled Remove button
        // until the parent supplies a list again.
        Students = null;
    }
}
