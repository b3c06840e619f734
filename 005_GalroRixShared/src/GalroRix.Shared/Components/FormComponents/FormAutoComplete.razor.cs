/*
 * Wraps an autocomplete around a text field so that one value can be picked from a form control's
 * fixed list. Options are copied from FormControl.Values once at initialization. Every filter
 * request returns that same list unchanged, so any narrowing by typed text is left to the
 * autocomplete component. A selection writes the chosen value into both FormControl.Value and
 * Value, marks the matching entries as Selected, recomputes validity, then raises ValidChanged and
 * ValueChanged before re-rendering.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using GalroRix.Shared.Extensions;
using GalroRix.Shared.Models.Forms;
using GalroRix.Shared.Services;
using AlreMex;
using AlreMex.Components;
using Microsoft.AspNetCore.Authorization;

namespace GalroRix.Shared.Components.FormComponents;

[Authorize]
public class FormAutoComplete : FormComponentBase<string?>
{
    /// <summary>
    /// Filled once in OnInitialized and not rebuilt afterwards, so entries added to
    /// FormControl.Values later never appear as options.
    /// </summary>
    private List<Option<string?>> _options = new();
    
    protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
{
    __builder.OpenComponent<AlreMex.Components.RenriraAutoComplete<string?>>(0);
    // FilterData ignores the filter data it is given, so every query yields the full option list.
    __builder.AddComponentParameter(1, "FilterFunc", new Func<AutoCompleteFilterData, Task<List<Option<string?>>>>(FilterData));
    __builder.AddComponentParameter(2, "OnChangeCallback", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<AlreMex.AutoCompleteChangeEventArgs<string?>>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<AlreMex.AutoCompleteChangeEventArgs<string?>>(this, async (AlreMex.AutoCompleteChangeEventArgs<string?> e) => await OnChange(e))));
    // The text field is the autocomplete's child content; its Invalid flag is the inverse of
    // Valid, so it reflects the outcome of the last selection.
    __builder.AddAttribute(3, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder2) => {
        __builder2.OpenComponent<AlreMex.Components.RenriraTextField>(4);
        __builder2.AddComponentParameter(5, "Class", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(Class));
        __builder2.AddComponentParameter(6, "Label", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(FormControl?.Label?.SanitizeHtmlString()));
        __builder2.AddComponentParameter(7, "HasTrailing", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true));
        __builder2.AddComponentParameter(8, "TrailingIcon", "arrow_drop_down");
        __builder2.AddComponentParameter(9, "Required", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(Required));
        __builder2.AddComponentParameter(10, "Density", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<AlreMex.TextFieldDensityType>(Density));
        __builder2.AddComponentParameter(11, "Invalid", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(!Valid));
        __builder2.CloseComponent();
    }));
    __builder.CloseComponent();
}
    
    /// <summary>
    /// Returns the same list instance on every call, whatever the query text.
    /// </summary>
    private Task<List<Option<string?>>> FilterData(AutoCompleteFilterData data)
    {
        return Task.FromResult(_options);
    }

    protected override void OnInitialized()
    {
        // A null FormControl or a null Values list yields no options rather than an exception.
        foreach (var v in FormControl?.Values ?? new List<FormControlValue>())
        {
            // A null entry value becomes an empty string; if that option is chosen, OnChange
            // stores "" and, being non-null, counts it as valid.
            _options.Add(new Option<string?>{Value = v.Value ?? string.Empty, Label = v.Label});
        }
    }

    private async ValueTask OnChange(AutoCompleteChangeEventArgs<string?> args)
    {
        Console.WriteLine(args.Value);
        // Precondition: FormControl must be set, because a selection dereferences it without a
        // null check.
        FormControl!.Value = args.Value;
        Value = args.Value;
        foreach (var v in FormControl.Values ?? new List<FormControlValue>())
        {
            // Every entry whose Value equals the selection becomes Selected and all others are
            // cleared, so duplicate values are all marked together.
            v.Selected = v.Value == args.Value;
        }
        // Only a null selection counts as invalid; any string, including an empty one, passes.
        Valid = args.Value != null;    
        // Validity is raised before the value, so a parent already has the new Valid when
        // ValueChanged arrives.
        await ValidChanged.InvokeAsync(Valid);
        await ValueChanged.InvokeAsync(Value);
        await StateHasChangedAsync();
    }
}
