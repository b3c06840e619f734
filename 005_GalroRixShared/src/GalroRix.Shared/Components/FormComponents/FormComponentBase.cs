/*
 * A generic Blazor base for form inputs that exposes two-way bindable Value and Valid parameters
 * with change callbacks, plus shared localization, styling, required, disabled and density
 * settings.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using GalroRix.Shared.Models.Forms;
using System.Threading.Tasks;
using AlreMex;
using GalroRix.Resources;

namespace GalroRix.Shared.Components.FormComponents
{
    public class FormComponentBase<T> : ComponentBase
    {
        #region --- Properties ---
        [Inject] public IStringLocalizer<AppStrings> Loc { get; set; } = default!;
        [Parameter, EditorRequired] public FormControl FormControl { get; set; } = default!;
        [Parameter] public T? Value { get; set; } = default;
        [Parameter] public EventCallback<T?> ValueChanged { get; set; }
        [Parameter] public string? Class { get; set; } = default;
        [Parameter] public bool Required { get; set; } = false;
        private bool _valid = true;
        [Parameter]
        public bool Valid
        {
            get
            {
                return _valid;
            }
            set
            {
                if (_valid != value)
                {
                    _valid = value;
                    // A setter cannot await, so the callback is discarded unawaited; it fires only
                    // on a real change, including when a parent passes a new value as a parameter.
                    _ = ValidChanged.InvokeAsync(value);
                }
            }
        }
        [Parameter] public EventCallback<bool> ValidChanged { get; set; } = default!;
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public TextFieldDensityType Density { get; set; } = TextFieldDensityType.Dense;
        #endregion

        #region --- Methods and Events ---
        protected async ValueTask StateHasChangedAsync()
        {
            // InvokeAsync runs the rerender on the component's dispatcher, so derived components
            // can call this from outside the renderer's context.
            await InvokeAsync(() => StateHasChanged());
        }
        #endregion
    }
}
