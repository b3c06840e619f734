/*
 * Renders a color picker element with value and opacity attributes and forwards change events from
 * the browser to the parent. OnInitialized creates a DotNetObjectReference, and the first
 * OnAfterRenderAsync registers it with the interop script under Identifier. The script then calls
 * JSChangeCallback with a ColorPickerChangeEventData. DisposeAsync unregisters the id before
 * releasing the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraColorPicker : RenriraComponentBase, IAsyncDisposable
    {

        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public string Value { get; set; }
        [Parameter] public bool AllowOpacity { get; set; } = true;
        /// <summary>
        /// This is nullable with a default of 1. It is rendered independently of AllowOpacity,
        /// which is sent as its own attribute.
        /// </summary>
        [Parameter] public int? Opacity { get; set; } = 1;
        [Parameter] public EventCallback<ColorPickerChangeEventData> OnChangeCallback { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        private DotNetObjectReference<RenriraColorPicker> dotNetObjectReference;


        /* ================================================================================*/
        /* ========================= Rendering ================================*/
        /* ================================================================================*/

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-color-picker");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // Here the extra attributes are added before value, allow-opacity and opacity, so
            // those three take precedence over same-named entries in Attributes.
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "value", Value);
            builder.AddAttribute(6, "allow-opacity", AllowOpacity);
            builder.AddAttribute(7, "opacity", Opacity);
            builder.AddMarkupContent(8, "\n    ");
            builder.AddContent(9, ChildContent);
            builder.AddMarkupContent(10, "\n");
            builder.CloseElement();
        }


        /* ================================================================================*/
        /* ========================= Lifecycle events ================================*/
        /* ================================================================================*/

        protected override void OnInitialized()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // This runs only after the first render, once the element with Identifier exists,
                // and it needs the reference created in OnInitialized.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraColorPicker.addCallback", 
                    Identifier, dotNetObjectReference);
            }
        }


        /* ================================================================================*/
        /* =================================  CALLBACKS ================================*/
        /* ================================================================================*/

        [JSInvokable]
        public async void JSChangeCallback(ColorPickerChangeEventData data)
        {
            // The event data is passed through unchanged and Value is not touched here. The parent
            // must supply a new Value if the rendered attribute should follow the change.
            await OnChangeCallback.InvokeAsync(data);
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraColorPicker.removeCallback", 
                    Identifier);
            }
            catch (Exception)
            {
                // For pre-rendered case
            }
            // Any exception from the removal call is swallowed above, not only the prerendering
            // case, and the reference is disposed afterwards in every case.
            dotNetObjectReference?.Dispose();
        }
    }
}
