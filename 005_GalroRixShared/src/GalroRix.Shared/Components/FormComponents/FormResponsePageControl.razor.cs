/*
 * Shows a submitted form response as read-only label and value pairs inside a scaffold. On
 * initialization the response's stored JSON is turned into a queue of form controls and wrapped in
 * a RenderFragment. The render tree then places a header with the student or students, an optional
 * district and the submission date above that fragment. While FormResponse is null the body shows
 * skeleton placeholders instead. The OK button in the footer does not depend on the loading state
 * and forwards clicks to OnCancelClick.
 */
namespace GalroRix.Shared.Components.FormComponents;

using System.Collections.Concurrent;

using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;

using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Enums;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Models.Forms;

using AlreMex;
using AlreMex.Components;

/// <summary>
/// Form page for displaying form responses.
/// This component is used to display the form response in a read-only format.
/// </summary>
[Authorize]
public class FormResponsePageControl : ComponentBase {
    /// <summary>
    /// Gets or sets the form response to display. Required when using this component.
    /// </summary>
    [Parameter]
    [EditorRequired]
    public FormResponse FormResponse { get; set; } = null!;

    /// <summary>
    /// Gets or sets the callback invoked when the OK button is clicked.
    /// </summary>
    [Parameter]
    public EventCallback OnCancelClick { get; set; }

    /// <summary>
    /// Gets or sets the district name shown in the header.
    /// </summary>
    [Parameter]
    public string DistrictName { get; set; } = null!;

    [Inject]
    private ILogger<FormResponsePageControl> Logger { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    /// <summary>
    /// Setting this to false drops the whole footer slot, in both the loading and loaded states.
    /// </summary>
    [Parameter]
    public bool ShowOkButton { get; set; } = true;

    /// <summary>
    /// Built once in OnInitialized and inserted into the body on every render; it is not rebuilt
    /// when parameters change later.
    /// </summary>
    private RenderFragment _renderedForm { get; set; } = null!;

    /// <summary>
    /// Holds the controls in their order from the response JSON; it is only enumerated, never
    /// dequeued, so repeated renders list the same controls.
    /// </summary>
    private Queue<FormControl> _formControlsQueue { get; set; } = null!;

    /// <inheritdoc />
    protected override void OnInitialized () {
        // A null FormResponse or a null Response yields an empty queue, so the body renders no
        // controls rather than failing.
        _formControlsQueue = FormResponse?.Response?.CreateFormControlsFromJson() ?? new Queue<FormControl>();
        // StudentId is null in the message when there is no Student.
        Logger.LogInformation("Do Student exists? " + FormResponse?.Student?.StudentId);
        // The fragment reads _formControlsQueue when it runs, not here, so it renders whatever
        // that field holds at render time.
        _renderedForm = CreateForm();
        base.OnInitialized();
    }


    /// <summary>
    /// Returns a local function as a RenderFragment; each control maps to one output element or
    /// component chosen by its Type, and Hidden controls produce nothing.
    /// </summary>
    private RenderFragment CreateForm () {
        void CreateBuilder (RenderTreeBuilder builder) {
            foreach ( var ctrl in _formControlsQueue ?? new Queue<FormControl>() ) {
                switch ( ctrl.Type ) {
                case FormControlType.Header:
                    builder.OpenElement(0, "h3");
                    builder.AddAttribute(1, "class", "tyl-typography tyl-typography--title");
                    builder.AddContent(2, ctrl.Label);
                    builder.CloseElement();
                    break;
                case FormControlType.Paragraph:
                    builder.OpenElement(0, "p");
                    builder.AddAttribute(1, "class", "tyl-typography tyl-typography--body");
                    // Unlike the header, the paragraph label is cast to MarkupString, so any HTML
                    // in it is rendered as markup rather than as escaped text.
                    builder.AddContent(2, (MarkupString)ctrl.Label);
                    builder.CloseElement();
                    break;
                // These three types share a RenriraLabelValue; only the way the selected entries
                // become the displayed Value differs.
                case FormControlType.RadioGroup:
                case FormControlType.CheckboxGroup:
                case FormControlType.AutoComplete:
                    builder.OpenComponent<RenriraLabelValue>(0);
                    builder.AddAttribute(1, "Label", ctrl?.Label);
                    switch ( ctrl?.Type ) {
                    case FormControlType.CheckboxGroup:
                        // Selected labels are joined with commas: values A (selected), B and C
                        // (selected) give "A,B". The localized "na" text appears when the chain is
                        // null, such as when Values is null.
                        builder.AddAttribute(2, "Value", ctrl?.Values?.Where(ctrl => ctrl.Selected).Select(x => x.Label).JoinString(',') ?? Loc["na"]);
                        break;
                    case FormControlType.RadioGroup:
                    case FormControlType.AutoComplete:
                        // Only the first selected entry is shown; if none is selected or Values is
                        // null, FirstOrDefault leads to the localized "na" text.
                        builder.AddAttribute(2, "Value", ctrl?.Values?.FirstOrDefault(x => x.Selected)?.Label ?? Loc["na"]);
                        break;
                    default:
                        builder.AddAttribute(2, "Value", ctrl?.Values?.Where(ctrl => ctrl.Selected).Select(x => x.Label).JoinString(',') ?? Loc["na"]);
                        break;
                    }

                    builder.AddAttribute(3, "class", "tyl-typography");
                    builder.CloseComponent();
                    break;
                case FormControlType.Select:
                    builder.OpenComponent<RenriraLabelValue>(0);
                    builder.AddAttribute(1, "Label", ctrl?.Label);
                    // Select shows just the first selected option, the same rule as RadioGroup.
                    builder.AddAttribute(2, "Value", ctrl?.Values?.FirstOrDefault(x => x.Selected)?.Label ?? Loc["na"]);
                    builder.AddAttribute(3, "class", "tyl-typography");
                    builder.CloseComponent();
                    break;
                case FormControlType.Date:
                    // dt is used only when Value is non-empty; a null or empty Value shows the
                    // localized "na" text instead of a date. Parsing and the short date format
                    // both follow the current culture.
                    DateTime.TryParse(ctrl?.Value, out DateTime dt);
                    builder.OpenComponent<RenriraLabelValue>(0);
                    builder.AddAttribute(1, "Label", ctrl?.Label);
                    builder.AddAttribute(2, "Value", string.IsNullOrEmpty(ctrl?.Value) ? Loc["na"] : dt.ToShortDateString());
                    builder.AddAttribute(3, "class", "tyl-typography");
                    builder.CloseComponent();
                    break;
                case FormControlType.Hidden:
                    break;
                default:
                    // Every other type, such as Text, Number or TextArea, shows the raw Value;
                    // only a null Value falls back to "na", so an empty string shows as blank.
                    builder.OpenComponent<RenriraLabelValue>(0);
                    builder.AddAttribute(1, "Label", ctrl?.Label);
                    builder.AddAttribute(2, "Value", ctrl?.Value ?? Loc["na"]);
                    builder.AddAttribute(3, "class", "tyl-typography");
                    builder.CloseComponent();
                    break;
                }
            }
        }
        return CreateBuilder;
    }

    /// <inheritdoc />
    protected override void BuildRenderTree (RenderTreeBuilder __builder) {
        __builder.OpenComponent<RenriraScaffold>(0);
        // All sections go into the scaffold's ChildContent and are routed to its regions by their
        // slot attributes: body-header, body and footer.
        __builder.AddAttribute(1, "ChildContent", (RenderFragment)((__builder2) => {
            // A null FormResponse shows skeleton placeholders in the body slot; the header and
            // form are skipped, but the footer below can still render.
            if ( FormResponse is null ) {
                __builder2.AddMarkupContent(2, "<div id=\"form-container--body\" slot=\"body\" b-6zu77uu5jp><renrira-skeleton form-field b-6zu77uu5jp></renrira-skeleton>\n            <renrira-skeleton form-field b-6zu77uu5jp></renrira-skeleton>\n            <renrira-skeleton form-field b-6zu77uu5jp></renrira-skeleton>\n            <renrira-skeleton form-field b-6zu77uu5jp></renrira-skeleton>\n            <renrira-skeleton button b-6zu77uu5jp></renrira-skeleton></div>");
            }
            else {
                __builder2.OpenElement(3, "div");
                __builder2.AddAttribute(4, "id", "form-container--body-header");
                __builder2.AddAttribute(5, "slot", "body-header");
                __builder2.AddAttribute(6, "b-6zu77uu5jp");
                __builder2.OpenElement(7, "div");
                __builder2.AddAttribute(8, "class", "form-container--body-header--inner");
                __builder2.AddAttribute(9, "b-6zu77uu5jp");
                // A single Student with a positive StudentId takes precedence; the Students chips
                // are shown only when that check fails and the list has at least one entry.
                if ( FormResponse?.Student is not null && FormResponse.Student.StudentId > 0 ) {
                    __builder2.OpenElement(10, "div");
                    __builder2.AddAttribute(11, "b-6zu77uu5jp");
                    __builder2.OpenComponent<RenriraLabelValue>(12);
                    __builder2.AddComponentParameter(13, "Class", "tyl-typography");
                    __builder2.AddComponentParameter(14, "Label", (string)(Loc["buslocStudentName"]));
                    __builder2.AddComponentParameter(15, "Value", (string)(FormResponse?.Student?.FullName));
                    __builder2.CloseComponent();
                    __builder2.CloseElement();
                }
                else if ( FormResponse?.Students?.Count > 0 ) {
                    __builder2.OpenElement(16, "div");
                    __builder2.AddAttribute(17, "b-6zu77uu5jp");
                    __builder2.AddMarkupContent(18, "<label class=\"tyl-label-value\" b-6zu77uu5jp>Submitted for:</label>");
                    // One chip per student, each with an 8px right margin to separate them.
                    foreach ( var student in FormResponse.Students ) {
                        __builder2.OpenComponent<RenriraChip>(19);
                        __builder2.AddComponentParameter(20, "Style", (string)("margin-right:8px;"));
                        __builder2.AddAttribute(21, "ChildContent", (RenderFragment)((__builder3) => {
                            __builder3.AddContent(22, student.FullName);
                        }
                        ));
                        __builder2.CloseComponent();
                    }
                    __builder2.CloseElement();
                }
                // The district row is omitted when DistrictName is null or empty.
                if ( !string.IsNullOrEmpty(DistrictName) ) {
                    __builder2.OpenComponent<RenriraLabelValue>(23);
                    __builder2.AddComponentParameter(24, "Label", "District");
                    __builder2.AddComponentParameter(25, "Value", (string)(DistrictName));
                    __builder2.CloseComponent();
                }
                __builder2.OpenElement(26, "div");
                __builder2.AddAttribute(27, "b-6zu77uu5jp");
                __builder2.OpenComponent<RenriraLabelValue>(28);
                __builder2.AddComponentParameter(29, "Class", "tyl-typography");
                __builder2.AddComponentParameter(30, "Label", (string)(Loc["Submitted"]));
                // Submitted is formatted with the current culture's short date pattern.
                __builder2.AddComponentParameter(31, "Value", (string)(FormResponse?.Submitted.ToShortDateString()));
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(32, "\n            ");
                __builder2.OpenElement(33, "div");
                __builder2.AddAttribute(34, "style", "width:100%;margin-top: 8px;");
                __builder2.AddAttribute(35, "b-6zu77uu5jp");
                __builder2.OpenComponent<RenriraDivider>(36);
                __builder2.CloseComponent();
                __builder2.CloseElement();
                __builder2.CloseElement();
                __builder2.AddMarkupContent(37, "\n        ");
                __builder2.OpenElement(38, "div");
                __builder2.AddAttribute(39, "id", "form-container--body");
                __builder2.AddAttribute(40, "slot", "body");
                __builder2.AddAttribute(41, "b-6zu77uu5jp");
                __builder2.OpenElement(42, "div");
                __builder2.AddAttribute(43, "b-6zu77uu5jp");
                // The fragment built in OnInitialized is inserted here, so the list of controls
                // reflects the response as it was at initialization.
                __builder2.AddContent(44, _renderedForm);
                __builder2.CloseElement();
                __builder2.CloseElement();
            }
            if ( ShowOkButton ) {
                __builder2.OpenElement(45, "div");
                __builder2.AddAttribute(46, "id", "form-container--footer");
                __builder2.AddAttribute(47, "slot", "footer");
                __builder2.AddAttribute(48, "b-6zu77uu5jp");
                __builder2.OpenComponent<RenriraButton>(49);
                __builder2.AddComponentParameter(50, "Class", "button-full-width");
                __builder2.AddComponentParameter(51, "ButtonType", ButtonType.Primary);
                // Wraps OnCancelClick so that the button's mouse-click callback invokes it.
                __builder2.AddComponentParameter(52, "OnClickCallback", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, OnCancelClick));
                __builder2.AddAttribute(53, "ChildContent", (RenderFragment)((__builder3) => {
                    __builder3.AddContent(54, (string)(Loc["Ok"]));
                }
                ));
                __builder2.CloseComponent();
                __builder2.CloseElement();
            }
        }
        ));
        __builder.CloseComponent();
    }
}
