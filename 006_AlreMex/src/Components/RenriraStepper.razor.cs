/*
 * Renders a `renrira-stepper` custom element whose attributes mirror the parameters, with the
 * child content placed inside. After the first render it registers a .NET object reference via
 * `addSelectCallback`. After every render it sends `Steps` to the script. The script reports a
 * chosen step by calling `JSSelectCallback`, which raises `StepSelected` with the index.
 * `DisposeAsync` unregisters the callback and then disposes the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraStepper : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private DotNetObjectReference<RenriraStepper> dotNetObjectReference;

        [Parameter]
        public IList<StepConfiguration> Steps { get; set; }

        [Parameter]
        public int SelectedIndex { get; set; }

        [Parameter]
        public bool Linear { get; set; }

        [Parameter]
        public bool Disabled { get; set; }

        [Parameter]
        public bool Alternative { get; set; }

        /// <summary>
        /// Unlike the other enum parameters, both layout values have explicit defaults, so
        /// `Stretched` and `Center` are emitted unless the parent overrides them.
        /// </summary>
        [Parameter]
        public StepperLayoutMode LayoutMode { get; set; } = StepperLayoutMode.Stretched;

        [Parameter]
        public StepperLayoutAlign LayoutAlign { get; set; } = StepperLayoutAlign.Center;

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<StepSelectedEventArgs> StepSelected { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-stepper");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "style", Style);
            builder.AddAttribute(3, "class", Class);
            // Sent only as an attribute. A selection made in the script does not write back to
            // this property; it only raises `StepSelected`.
            builder.AddAttribute(4, "selected-index", SelectedIndex);
            builder.AddAttribute(5, "linear", Linear);
            builder.AddAttribute(6, "alternative", Alternative);
            builder.AddAttribute(7, "layout-mode", EnumHelper.ToDescString(LayoutMode));
            builder.AddAttribute(8, "layout-align", EnumHelper.ToDescString(LayoutAlign));
            builder.AddAttribute(9, "disabled", Disabled);
            builder.AddMultipleAttributes(10, Attributes);
            builder.AddMarkupContent(11, "\n    ");
            builder.AddContent(12, ChildContent);
            builder.AddMarkupContent(13, "\n");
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
                // Registration happens only on the first render, so the script receives a single
                // reference for this id.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraStepper.addSelectCallback", Identifier, dotNetObjectReference);
            }

            // This check sits outside the `firstRender` block, so the full step list is sent again
            // after every re-render. A null `Steps` sends nothing.
            if (Steps != null)
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraStepper.setSteps", Identifier, Steps);
            }
        }

        [JSInvokable]
        public async void JSSelectCallback(int index)
        {
            await StepSelected.InvokeAsync(new StepSelectedEventArgs(index));
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                // Any failure here is ignored, so the reference below is still disposed.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraStepper.removeSelectCallback", Identifier);
            }
            catch (Exception)
            {
                // Ignore
            }

            dotNetObjectReference?.Dispose();
        }
    }
}
