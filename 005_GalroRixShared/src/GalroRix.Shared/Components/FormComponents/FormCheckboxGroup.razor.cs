/*
 * Renders a labelled group of checkboxes, one per entry in FormControl.Values, where each box
 * writes its own entry's Selected flag. The heading label gets a required marker when Required is
 * set. Toggling a box updates that entry and copies its value into FormControl.Value. It then sets
 * Valid to whether any entry is selected and passes that state to every box through one shared
 * attribute dictionary. Initialization clears the Selected flag on entries passed in through
 * SelectedValues. Reset clears both the entries' flags and that list.
 */
using Microsoft.AspNetCore.Components;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Models.Forms;
using GalroRix.Shared.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public class FormCheckboxGroup: FormComponentBase<List<FormControlValue>>
{
    [Parameter] public List<FormControlValue>? SelectedValues { get; set; }
    [Parameter] public EventCallback<List<FormControlValue>?> SelectedValuesChanged { get; set; }
    /// <summary>
    /// One dictionary is handed to every rendered checkbox, so a single "invalid" entry marks the
    /// whole group; it stays empty until the first toggle.
    /// </summary>
    private Dictionary<string, object> _attributes = new();
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
    __builder.OpenElement(0, "label");
    __builder.AddAttribute(1, "class", "tyl-typography");
    __builder.AddContent(2, FormControl?.Label?.SanitizeHtmlString());
    __builder.AddMarkupContent(3, ";\n");
    if (Required)
    {
        // The asterisk takes its error colour from the form--checkbox-invalid rule in the style
        // block rendered at the end.
        __builder.AddMarkupContent(4, "<span class=\"form--checkbox-invalid\"> *</span>");
    }

    __builder.CloseElement();

    // With no FormControl or no Values, only the heading label is rendered.
    foreach (var ctrl in FormControl?.Values ?? new List<FormControlValue>())
    {
        __builder.OpenComponent<AlreMex.Components.RenriraCheckbox>(5);
        __builder.AddComponentParameter(6, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(Class));
        __builder.AddComponentParameter(7, "Style", "display:block;");
        __builder.AddComponentParameter(8, "Value", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(ctrl.Selected.ToString()));
        __builder.AddComponentParameter(9, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(ctrl.Label?.SanitizeHtmlString()));
        // The lambda captures ctrl, so each box's callback updates its own entry rather than the
        // last one in the loop.
        __builder.AddComponentParameter(10, "CheckedChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<bool>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<bool>(this, async (bool e) => await OnCheckedChanged(ctrl, e))));
        // Boxes are dense whenever Density is anything other than Regular.
        __builder.AddComponentParameter(11, "Dense", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(!(Density == AlreMex.TextFieldDensityType.Regular)));
        __builder.AddComponentParameter(12, "Attributes", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.Dictionary<string, object>>(_attributes));
        __builder.CloseComponent();
    }
    __builder.AddMarkupContent(13, "<style>\n    .form--checkbox-invalid{\n        color: var(--mdc-theme-error);\n    }\n</style>");
}
    
    protected override async Task OnInitializedAsync()
    {
        // Only the Selected flags are cleared; the SelectedValues list keeps its entries.
        SelectedValues?.ForEach(sv =>
        {
            sv.Selected = false;
        });
        await base.OnInitializedAsync();
    }
    
    private async ValueTask OnCheckedChanged(FormControlValue ctrlValue, bool value)
    {
        ctrlValue.Selected = value;
        // FormControl.Value holds the value of whichever box was toggled last, whether it was
        // checked or unchecked.
        FormControl!.Value = ctrlValue.Value;
        // Example: with three entries and one checked, unchecking it makes Valid false; checking
        // any box makes it true again.
        Valid = FormControl?.Values?.Any(x => x.Selected) ?? false;
        // bool.ToString gives "True" or "False", so the shared attribute holds one of those two
        // strings.
        _attributes["invalid"] = (!Valid).ToString();
        await StateHasChangedAsync();
        await ValidChanged.InvokeAsync(Valid);
        // The list passed back is the same SelectedValues instance that was received; this method
        // adds nothing to it and removes nothing from it.
        await SelectedValuesChanged.InvokeAsync(SelectedValues);
    }

    public void Reset()
    {
        // Reset leaves Valid, FormControl.Value and the shared invalid attribute as they were, and
        // it does not trigger a re-render.
        FormControl?.Values?.ForEach(ctrl =>
        {
            ctrl.Selected = false;
        });
        SelectedValues?.Clear();
    }
}
