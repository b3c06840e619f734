/*
 * Renders a `renrira-select` custom element and drives its options, value and change notification
 * through the script functions under `window.alreMexInterop.renriraSelect`, each call keyed by the
 * element's id (`Identifier`). After the first render it sends the options, sends the default
 * value and registers a .NET object reference, so the script can call `JSChangeCallback`, which
 * raises `ValueSelected`. Once `renderedOnce` is set, every later parameter update sends the
 * options and the value again. `DisposeAsync` unregisters the callback before it releases the
 * reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraSelect<T> : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// Created in `OnInitialized` and handed to the script so it can call back into this
        /// instance. `DisposeAsync` disposes it and sets it to null.
        /// </summary>
        private DotNetObjectReference<RenriraSelect<T>> dotNetObjectReference;
        /// <summary>
        /// Gates `OnParametersSetAsync`. That method also runs before the first render, when no
        /// element with this id exists yet in the DOM.
        /// </summary>
        private bool renderedOnce;

        [Parameter]
        public T DefaultValue { get; set; }

        [Parameter]
        public string Label { get; set; }

        [Parameter]
        public string LeadingIcon { get; set; }

        [Parameter]
        public bool Multiple { get; set; }

        [Parameter]
        public bool Required { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool Invalid { get; set; }

        [Parameter]
        public SelectDensityType Density { get; set; }
        [Parameter]
        public SelectFloatLabelType FloatLabelType { get; set; }

        [Parameter]
        public string Placeholder { get; set; }

        [Parameter]
        public OptionGroup<T> OptionGroup { get; set; }

        [Parameter]
        public List<Option<T>> Options { get; set; }

        [Parameter]
        public EventCallback<SelectValueEventArgs<T>> ValueSelected { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-select");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "label", Label);
            builder.AddAttribute(5, "multiple", Multiple);
            builder.AddAttribute(6, "required", Required);
            builder.AddAttribute(7, "disabled", Disabled);
            builder.AddAttribute(8, "invalid", Invalid);
            builder.AddAttribute(9, "density", EnumHelper.ToDescString(Density));
            builder.AddAttribute(10, "float-label-type", EnumHelper.ToDescString(FloatLabelType));
            builder.AddAttribute(11, "placeholder", Placeholder);
            // Sequence numbers are fixed literals, one for each source position, and the
            // conditional icon block keeps its own numbers. This lets the renderer match frames
            // between renders whether or not the icon is present.
            builder.AddMultipleAttributes(12, Attributes);
            builder.AddMarkupContent(13, "\n");
            // The icon is emitted only for a non-empty `LeadingIcon`, as the text of an `i`
            // element placed in the element's `leading` slot.
            if (!string.IsNullOrEmpty(LeadingIcon))
            {
                builder.AddContent(14, "        ");
                builder.OpenElement(15, "i");
                builder.AddAttribute(16, "class", "ixrolia-icons");
                builder.AddAttribute(17, "slot", "leading");
                builder.AddContent(18, LeadingIcon);
                builder.CloseElement();
                builder.AddMarkupContent(19, "\n");
            }
            builder.AddContent(20, "    ");
            builder.AddContent(21, ChildContent);
            builder.AddMarkupContent(22, "\n");
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // `OptionGroup` takes precedence over `Options`. `Options` is sent only when it is
                // non-null and has at least one item, so with both unset no options are sent at
                // all.
                if (OptionGroup != null)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setOptions", Identifier, OptionGroup);
                }
                else if (Options?.Any() == true)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setOptions", Identifier, Options);
                }

                // For a value type `T` such as `int`, the comparison with null is always false.
                // The value is therefore always sent, so an unset `int` sends `0`.
                if (DefaultValue != null)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setValue", Identifier, DefaultValue);
                }

                // The reference is non-null here unless the component was already disposed.
                // Registration comes after options and value are sent, so those initial pushes do
                // not go through the callback.
                if (dotNetObjectReference != null)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.addSelectCallback", Identifier, dotNetObjectReference);                        
                }

                // The flag is set only after every interop call has completed. If one of them
                // throws, the flag stays false and later parameter updates are not pushed.
                renderedOnce = true;
            }
            
        }

        /// <summary>
        /// Repeats the option and value pushes from the first render, with the same precedence and
        /// null rules, but does not register the callback a second time.
        /// </summary>
        protected override async Task OnParametersSetAsync()
        {
            if (renderedOnce)
            {
                if (OptionGroup != null)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setOptions", Identifier, OptionGroup);
                }
                else if (Options?.Any() == true)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setOptions", Identifier, Options);
                }

                if (DefaultValue != null)
                {
                    await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.setValue", Identifier, DefaultValue);
                }
            }
        }

        [JSInvokable]
        public async void JSChangeCallback(T value)
        {
            await ValueSelected.InvokeAsync(new SelectValueEventArgs<T>(value));
        }

        public async ValueTask DisposeAsync()
        {
            // Any exception from unregistering is discarded, so disposal still goes on to release
            // the reference.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSelect.removeSelectCallback", Identifier);
            } 
            catch (Exception)
            {
                // Ignore
            }

            dotNetObjectReference?.Dispose();
            // Cleared so a second `DisposeAsync` call does not dispose the reference again, though
            // it still calls the script.
            dotNetObjectReference = null;
        }

    }
}
