/*
 * Renders a dynamic form from the JSON in Form.FormStructure and submits the user's answers.
 * OnInitializedAsync parses the structure into a queue of FormControl objects and builds one
 * RenderFragment from it; each rendered field writes its edits back into the same FormControl
 * instance through its callbacks. SubmitClick checks the required controls and serializes the
 * whole queue to JSON. For private forms that include students, it also requires at least one
 * selected student. It then sends the response through the public or the private FormService call
 * and raises OnSubmitClick only when the send reports success.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using GalroRix.Models;
using GalroRix.Resources;
using GalroRix.Shared.Enums;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Interfaces;
using GalroRix.Shared.Models.Forms;
using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;
using AlreMex;
using AlreMex.Components;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public partial class FormPageControl : ComponentBase
{
    #region Parameters

    [Parameter, EditorRequired]
    public Form? Form { get; set; }

    /// <summary>
    /// Bound from the query string; the public submit path uses it in the not-found URL when the
    /// form has no PublicId.
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public Guid Id { get; set; }

    /// <summary>
    /// Bound from the query string and passed unchanged to the public-form send call.
    /// </summary>
    [Parameter, SupplyParameterFromQuery]
    public string? DistrictId { get; set; }

    [Parameter]
    public EventCallback<FormResponse> OnSubmitClick { get; set; }

    [Parameter]
    public EventCallback OnCancelClick { get; set; }

    /// <summary>
    /// Consulted only on the public submit path to decide whether the response is sent as an
    /// authenticated one.
    /// </summary>
    [Parameter]
    public ClaimsPrincipal? User { get; set; }

    #endregion

    #region Injected Properties

    [Inject]
    private ISimpleSettings SimpleSettings { get; set; } = null!;

    [Inject]
    private NavigationManager NavigationManager { get; set; } = null!;

    [Inject]
    private IDeviceSettings DeviceSettings { get; set; } = null!;

    [Inject]
    private RenriraDialog RenriraDialog { get; set; } = null!;

    [Inject]
    private IFormService FormService { get; set; } = null!;

    [Inject]
    private INetworkService NetworkService { get; set; } = null!;

    [Inject]
    private RenriraToast Toast { get; set; } = null!;

    [Inject]
    private IStringLocalizer<AppStrings> Loc { get; set; } = null!;

    [Inject]
    private ILogger<FormPageControl> Logger { get; set; } = null!;

    #endregion


    #region Fields

    /// <summary>
    /// Holds one option per student, labelled with FullName, and is filled only when the form
    /// carries two or more students.
    /// </summary>
    private List<Option<MyRideStudent>> _options = [];
    /// <summary>
    /// Shared state for rendering, validation and submission: the controls are reference objects,
    /// so edits made through the rendered fields are what ValidateControls inspects and SubmitClick
    /// serializes.
    /// </summary>
    private Queue<FormControl> _formControlsQueue = new Queue<FormControl>();
    private List<RenriraComponentBase> _components = [];

    private RenderFragment? _renderedForm { get; set; }
    private bool _submitting { get; set; }
    private bool _submitted { get; set; }
    private bool _selectAll { get; set; }
    private string? _successMessage { get; set; }
    private bool _isTablet { get; set; }

    #endregion

    #region Methods
    protected override async Task OnInitializedAsync()
    {
        // A null Form also lands here, because Form?.FormStructure is then null, so a missing form
        // fails initialization with an exception rather than rendering blank.
        if (string.IsNullOrEmpty(Form?.FormStructure))
        {
            throw new NullReferenceException("Form structure is null or empty");
        }

        _isTablet = await DeviceSettings.IsTabletAsync();

        // Runs before parsing, so student preselection happens even if the structure turns out to
        // hold no controls.
        SetupStudentOptions();

        _formControlsQueue = Form?.FormStructure?.CreateFormControlsFromJson() ?? new Queue<FormControl>();
        // On an empty queue the method returns early, leaving _renderedForm and _successMessage
        // null.
        if (!_formControlsQueue.Any())
        {
            Logger.LogError($"Form list is empty.");
            return;
        }

        _renderedForm = CreateForm();

        // Falls back to the localized default message when the form has no custom one, whether it
        // is null or empty.
        _successMessage = string.IsNullOrEmpty(Form?.CustomSuccessMessage) ?
            Loc["FormPageControlYourFormSubmitteddSuccessfully"] :
            Form?.CustomSuccessMessage;

        await InvokeAsync(StateHasChanged);
    }

    private void SetupStudentOptions()
    {
        // With no students, nothing is preselected and no options are built.
        if (Form?.Students == null || Form.Value.Students.Count == 0)
        {
            return;
        }

        // A single student is selected automatically and no option list is built, so a lone
        // student never has to be picked by hand.
        if (Form.Value.Students.Count == 1)
        {
            Form.Value.Students[0].Selected = true;
            return;
        }

        foreach (var student in Form?.Students ?? [])
        {
            _options.Add(new Option<MyRideStudent>()
            {
                Label = student.FullName,
                Value = student,
            });
        }
    }

    /// <summary>
    /// The fragment iterates the queue on every render, emitting one component or element per
    /// control in queue order; unrecognized types are logged and skipped.
    /// </summary>
    private RenderFragment CreateForm() => builder =>
    {
        foreach (var control in _formControlsQueue)
        {
            switch (control.Type)
            {
                // AutoComplete callbacks only store the new value and validity; unlike the other
                // field types they neither record OldValue nor request a re-render.
                case FormControlType.AutoComplete:
                    builder.OpenComponent<FormAutoComplete>(0);
                    builder.AddAttribute(1, "Value", control.Value);
                    builder.AddAttribute(2, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        control.Value = value;
                    }));
                    builder.AddAttribute(3, "FormControl", control);
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(6, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                    }));
                    builder.CloseComponent();
                    break;
                case FormControlType.Text:
                case FormControlType.Number:
                case FormControlType.TextArea:
                    var textfield = new RenriraTextField();
                    builder.OpenComponent<FormTextField>(0);
                    builder.AddAttribute(1, "FormControl", control);
                    builder.AddAttribute(2, "Value", control.Value);
                    builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        // OldValue keeps the previous text before the new value replaces it; the
                        // Date, RadioGroup and Select branches do the same.
                        control.OldValue = control.Value;
                        control.Value = value;
                        StateHasChanged();
                    }));
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(7, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                        StateHasChanged();
                    }));

                    var attributeStep = 7;

                    if (control.Type == FormControlType.TextArea)
                    {
                        builder.AddAttribute(7, "IsTextArea", true);
                        attributeStep = 8;
                    }

                    // Numeric bounds are passed only when positive: Max 10 with Min 0 sends
                    // MaxNumber only, and a bound of 0 or below is treated as not set.
                    if (control.Type == FormControlType.Number)
                    {
                        builder.AddAttribute(attributeStep, "IsNumeric", true);
                        if (control.Max > 0)
                        {
                            attributeStep++;
                            builder.AddAttribute(attributeStep, "MaxNumber", control.Max);
                        }
                        if (control.Min > 0)
                        {
                            builder.AddAttribute(attributeStep, "MinNumber", control.Min);
                        }
                    }

                    builder.CloseComponent();
                    break;

                case FormControlType.Date:
                    builder.OpenComponent<FormDateField>(0);
                    builder.AddAttribute(1, "FormControl", control);
                    builder.AddAttribute(2, "Value", control.Value);
                    builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        control.OldValue = control.Value;
                        control.Value = value;
                        StateHasChanged();
                    }));
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(6, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case FormControlType.RadioGroup:
                    builder.OpenComponent<FormRadioGroup>(0);
                    builder.AddAttribute(1, "FormControl", control);
                    builder.AddAttribute(2, "Value", control.Value);
                    builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        control.OldValue = control.Value;
                        control.Value = value;
                        StateHasChanged();
                    }));
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(6, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case FormControlType.CheckboxGroup:
                    builder.OpenComponent<FormCheckboxGroup>(0);
                    builder.AddAttribute(1, "FormControl", control);
                    // Checkbox groups bind the whole Values list rather than a single string, and
                    // ValidateControls reads the Selected flags on that list.
                    builder.AddAttribute(2, "SelectedValues", control.Values);
                    builder.AddAttribute(3, "SelectedValuesChanged", EventCallback.Factory.Create<List<FormControlValue>>(this, value =>
                    {
                        control.Values = value;
                        StateHasChanged();
                    }));
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(6, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case FormControlType.Select:
                    builder.OpenComponent<FormSelect>(0);
                    builder.AddAttribute(1, "FormControl", control);
                    builder.AddAttribute(2, "Value", control.Value);
                    builder.AddAttribute(3, "ValueChanged", EventCallback.Factory.Create<string>(this, value =>
                    {
                        control.OldValue = control.Value;
                        control.Value = value;
                        StateHasChanged();
                    }));
                    builder.AddAttribute(4, "Required", control.Required);
                    builder.AddAttribute(5, "Valid", control.Valid);
                    builder.AddAttribute(6, "ValidChanged", EventCallback.Factory.Create<bool>(this, value =>
                    {
                        control.Valid = value;
                        StateHasChanged();
                    }));
                    builder.CloseComponent();
                    break;

                case FormControlType.Header:
                    builder.OpenElement(0, "h1");
                    // SubType "h1" to "h6" picks the matching headline class; any other value,
                    // including null, falls back to headline4, so "h7" renders as headline4.
                    var _class = control.SubType == "h1" ? "tyl-typography--headline1" :
                                 control.SubType == "h2" ? "tyl-typography--headline2" :
                                 control.SubType == "h3" ? "tyl-typography--headline3" :
                                 control.SubType == "h4" ? "tyl-typography--headline4" :
                                 control.SubType == "h5" ? "tyl-typography--headline5" :
                                 control.SubType == "h6" ? "tyl-typography--headline6" : "tyl-typography--headline4";
                    builder.AddAttribute(1, "class", $"tyl-typography {_class} ");
                    // The sanitized label is added as plain content, so any remaining markup is
                    // shown as text rather than interpreted.
                    builder.AddContent(2, control.Label?.SanitizeHtmlString());
                    builder.CloseElement();
                    break;
                case FormControlType.Paragraph:
                    // The element name comes straight from SubType, so the paragraph's tag is
                    // whatever the form structure specifies.
                    builder.OpenElement(0, control.SubType);
                    builder.AddAttribute(1, "class", $"tyl-typography tyl-typography--paragraph");
                    // Entity-encoded labels are decoded first, for example "&lt;b&gt;Hi&lt;/b&gt;"
                    // becomes "<b>Hi</b>". Script tags are then removed and the result is
                    // sanitized before it is emitted as raw markup, so the tags render as HTML.
                    var labelParagraph = System.Net.WebUtility.HtmlDecode(control.Label ?? "");
                    builder.AddContent(2, (MarkupString)labelParagraph.RemoveScriptTags().SanitizeHtmlString());
                    builder.CloseElement();
                    break;
                default:
                    Logger.LogError($"Unknown form control type: {control.Type}");
                    break;
            }
        }
    };

    /// <summary>
    /// Order matters: field validation runs first, then the response is built, then student
    /// validation, then the send. A failure at any stage returns without invoking OnSubmitClick.
    /// </summary>
    public async ValueTask SubmitClick()
    {
        if (Form == null)
        {
            Logger.LogError("Form is null");
            throw new ArgumentNullException("Form is null");
        }

        Logger.LogInformation("Validating form fields...");

        if (ValidateControls())
        {

            Logger.LogInformation("Form fields validated.");
            // The enum converter writes enum values as kebab-case lower strings and, with its
            // second argument true, also accepts integer values.
            var responseString = JsonSerializer.Serialize(_formControlsQueue.ToList(),
                new JsonSerializerOptions() { Converters = { new JsonStringEnumConverter(JsonNamingPolicy.KebabCaseLower, true) } }
            );
            ArgumentException.ThrowIfNullOrEmpty(responseString);
            var newResponse = new FormResponse()
            {
                FormId = Form?.FormId ?? 0,
                Form = Form.Value,
                Response = responseString
            };

            // Students are required and attached only for forms that are not public and not
            // anonymous; a null IsPublic or IsAnonymous counts as not set, so a private form with
            // those flags unset still requires students.
            if (Form?.ShouldStudentBeIncluded == true && Form?.IsPublic != true && Form?.IsAnonymous != true)
            {
                Logger.LogInformation("Validating students...");

                var isValid = await ValidateStudentSelect();
                if (!isValid) return;

                Logger.LogInformation("Students validated.");

                // Only students whose Selected flag is true are attached, whether set by
                // preselection, the option list or select-all.
                newResponse.Students = Form?.Students?.Where(student => student.Selected).ToList();
            }

            bool sent;
            if (Form?.IsPublic == true)
            {
                Logger.LogInformation("Sending public form response...");

                // A public form without a PublicId redirects to the not-found page for the query
                // Id instead of sending.
                if (Form?.PublicId == null)
                {
                    NavigationManager.NavigateTo($"/form/notfound/{Id}", false, false);
                    return;
                }

                // IsAnonymous must be explicitly false; an authenticated user on a form whose
                // IsAnonymous is null is sent as unauthenticated.
                var userAuthenticated = (User?.Identity?.IsAuthenticated == true && Form?.IsAnonymous == false);

                sent = await FormService.SendPublicFormResponseAsync(Form.Value.PublicId.Value, newResponse, userAuthenticated, DistrictId);
            }
            else
            {
                Logger.LogInformation("Sending form response...");

                sent = await FormService.SendFormResponseAsync(newResponse);
            }

            // A failed send shows an error toast for 2750 ms at the bottom centre and leaves the
            // form as it is so the user can retry.
            if (!sent)
            {
                await Toast.ShowAsync(Loc["FormSubmissionSubmissionError"], "", 2750, PopupPlacement.BottomCenter, true);
                return;
            }

            Logger.LogInformation("Form response sent.");

            await OnSubmitClick.InvokeAsync(newResponse);
        }
        else
        {
            Logger.LogInformation("Form fields are not valid.");

            await Toast.ShowAsync(Loc["FormPageControlPleaseFillRequiredFields"], "", 2750, PopupPlacement.BottomCenter, true);
        }
    }

    private async ValueTask<bool> ValidateStudentSelect()
    {
        // Passes when at least one student is selected; a null student list counts as none
        // selected.
        if (Form?.Students?.Any(student => student.Selected) == true)
        {
            return true;
        }

        await Toast.ShowAsync(Loc["FormPageControlPleaseSelectAtleastOneStudent"], "", 2750, PopupPlacement.BottomCenter, true);
        return false;
    }

    private bool _isFormValid = false;

    /// <summary>
    /// Only controls marked Required are checked; the Valid flags of optional controls are left
    /// untouched. For example, with required text "abc", required text "" and a required checkbox
    /// group with nothing selected, the result is false. The empty text and the checkbox group are
    /// marked invalid and the first text is marked valid.
    /// </summary>
    private bool ValidateControls()
    {
        _isFormValid = true;

        foreach (var control in _formControlsQueue.Where(x => x.Required))
        {
            if (control.Type == FormControlType.CheckboxGroup)
            {
                // A checkbox group is valid when any of its values is selected; a null Values list
                // counts as invalid.
                control.Valid = control.Values?.Any(x => x.Selected) ?? false;
                _isFormValid = _isFormValid && (control.Valid ?? false);
                continue;
            }
            else if (string.IsNullOrEmpty(control.Value))
            {
                _isFormValid = false;
                // The expression is always false here because the branch is only reached for an
                // empty value, which marks the control invalid.
                control.Valid = !string.IsNullOrEmpty(control.Value);
                continue;
            }
            control.Valid = true;
        }
        return _isFormValid;
    }
    /// <summary>
    /// Sets every student's Selected flag to the new checkbox state, so unchecking clears
    /// selections made individually as well.
    /// </summary>
    private void OnSelectAllChange(bool e)
    {
        _selectAll = e;
        foreach (var student in Form?.Students ?? [])
        {
            student.Selected = _selectAll;
        }

        StateHasChanged();
    }
    #endregion
}
