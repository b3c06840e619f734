/*
 * Renders an outlined card for one student: the header shows the student's name and the body
 * explains why no bus runs are shown. HasRunsToday and HasRunsAssigned choose between three body
 * texts. The first two texts also come with a button that reports StudentId back through
 * ViewStudentScheduleCallback, so the parent can act on that student. The third text tells the
 * user to contact transportation instead. The card keeps no state of its own; all content comes
 * from parameters and localized strings.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using GalroRix.Resources;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components;

[Authorize]
public class BusLocationNoRunsCard : ComponentBase
{
	#region Dependency Injection
	[Inject]
	private IStringLocalizer<AppStrings> Loc { get; set; } = null!;
	#endregion

	#region Parameters

	/// <summary>
	/// StudentId is never displayed; it is only the value passed to ViewStudentScheduleCallback
	/// when a button is clicked.
	/// </summary>
	[Parameter, EditorRequired]
	public int StudentId { get; set; }
	[Parameter, EditorRequired]
	public string StudentName { get; set; } = string.Empty;
	/// <summary>
	/// When both flags are true, HasRunsToday wins, because it is checked first.
	/// </summary>
	[Parameter]
	public bool HasRunsToday { get; set; }
	[Parameter]
	public bool HasRunsAssigned { get; set; }
	/// <summary>
	/// If the parent leaves this unset, the button still renders, but clicking it does nothing.
	/// </summary>
	[Parameter]
	public EventCallback<int> ViewStudentScheduleCallback { get; set; }

	#endregion

	/// <summary>
	/// Renders the card shown when the student has no runs left or assigned.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<RenriraCard>(0);
		builder.AddComponentParameter(1, "Outlined", true);
		builder.AddComponentParameter(2, "HasPadding", true);
		builder.AddComponentParameter(3, "Class", "buslocation-run-card");
		builder.AddAttribute(4, "HeaderContent", (RenderFragment)(headerBuilder =>
		{
			headerBuilder.OpenElement(5, "div");
			headerBuilder.AddAttribute(6, "class", "buslocation-run-header-container");
			headerBuilder.OpenComponent<RenriraLabelValue>(7);
			headerBuilder.AddComponentParameter(8, "Class", "buslocation-studentname-lbl");
			headerBuilder.AddComponentParameter(9, "Label", Loc["buslocStudentName"].Value);
			headerBuilder.AddComponentParameter(10, "Value", StudentName);
			headerBuilder.CloseComponent();
			headerBuilder.CloseElement();
		}));
		builder.AddAttribute(11, "BodyContent", (RenderFragment)(bodyBuilder =>
		{
			bodyBuilder.OpenElement(12, "div");
			bodyBuilder.AddAttribute(13, "class", "text-center");
			bodyBuilder.AddAttribute(14, "style", "min-height: 135px;");
			// The calendar image renders in all three cases, before the text for the chosen case.
			bodyBuilder.AddMarkupContent(15, "<img class=\"buslocation-no-schedule-icon\" src=\"https://cdn.forge.tylertech.com/v1/images/spot/calendar-5-spot.svg\" style=\"height: 70px;\" alt=\"empty-calendar\">");
			// Cases: HasRunsToday true gives "no runs left today" plus the button; only
			// HasRunsAssigned true gives "no runs today" plus the button; both false give "no runs
			// assigned" plus contact text and no button.
			if (HasRunsToday)
			{
				bodyBuilder.OpenElement(16, "p");
				bodyBuilder.AddAttribute(17, "class", "buslocation-no-schedule-text");
				bodyBuilder.AddContent(18, Loc["buslocNoRunsLeftToday"].Value);
				bodyBuilder.CloseElement();
				bodyBuilder.AddMarkupContent(19, "\n                ");
				bodyBuilder.OpenComponent<RenriraButton>(20);
				bodyBuilder.AddComponentParameter(21, "ButtonType", ButtonType.Outlined);
				bodyBuilder.AddComponentParameter(22, "Style", "margin-top: 10px;");
				// The mouse event is discarded; only StudentId is sent to the parent.
				bodyBuilder.AddComponentParameter(23, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, async (MouseEventArgs _) => await ViewStudentScheduleCallback.InvokeAsync(StudentId)));
				bodyBuilder.AddAttribute(24, "ChildContent", (RenderFragment)(buttonBuilder =>
				{
					buttonBuilder.AddContent(25, Loc["buslocViewStudentSchedule"].Value);
				}));
				bodyBuilder.CloseComponent();
			}
			else if (HasRunsAssigned)
			{
				// Each branch uses its own range of sequence numbers (16–25, 26–35, 36–42).
				// Because of this, the renderer treats a switch between branches as replacing the
				// content rather than patching it.
				bodyBuilder.OpenElement(26, "p");
				bodyBuilder.AddAttribute(27, "class", "buslocation-no-schedule-text");
				bodyBuilder.AddContent(28, Loc["buslocNoRunsToday"].Value);
				bodyBuilder.CloseElement();
				bodyBuilder.AddMarkupContent(29, "\n                ");
				bodyBuilder.OpenComponent<RenriraButton>(30);
				bodyBuilder.AddComponentParameter(31, "ButtonType", ButtonType.Outlined);
				bodyBuilder.AddComponentParameter(32, "Style", "margin-top: 10px;");
				bodyBuilder.AddComponentParameter(33, "OnClickCallback", EventCallback.Factory.Create<MouseEventArgs>(this, async (MouseEventArgs _) => await ViewStudentScheduleCallback.InvokeAsync(StudentId)));
				bodyBuilder.AddAttribute(34, "ChildContent", (RenderFragment)(buttonBuilder =>
				{
					buttonBuilder.AddContent(35, Loc["buslocViewStudentSchedule"].Value);
				}));
				bodyBuilder.CloseComponent();
			}
			else
			{
				bodyBuilder.OpenElement(36, "p");
				bodyBuilder.AddAttribute(37, "class", "buslocation-no-schedule-text");
				bodyBuilder.AddContent(38, Loc["buslocNoRunsAssigned"].Value);
				bodyBuilder.CloseElement();
				bodyBuilder.AddMarkupContent(39, "\n                ");
				// The contact text is a second paragraph with a smaller inline font size.
				bodyBuilder.OpenElement(40, "p");
				bodyBuilder.AddAttribute(41, "style", "font-size: 14px;");
				bodyBuilder.AddContent(42, Loc["buslocContactTransportation"].Value);
				bodyBuilder.CloseElement();
			}
			bodyBuilder.CloseElement();
		}));
		builder.CloseComponent();
	}
}
