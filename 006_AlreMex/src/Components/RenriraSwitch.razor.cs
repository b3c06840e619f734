/*
 * Renders a `renrira-switch` element that wraps a checkbox input with the id `Identifier +
 * "-input"`, plus an optional label for that input and the child content. `Value` is updated along
 * two paths. Blazor's `onchange` binder writes it directly, and the script registered on the input
 * after the first render calls `JSChangeCallback`, which sets it, raises `ValueChanged` and
 * re-renders. `DisposeAsync` removes the script callback and then disposes the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraSwitch : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private DotNetObjectReference<RenriraSwitch> dotNetObjectReference;

        [Parameter]
        public bool Dense { get; set; }

        [Parameter]
        public bool Value { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<bool> ValueChanged { get; set; }

        /// <summary>
        /// Defaults to an empty string, so no label element is rendered unless a label is given.
        /// </summary>
        [Parameter]
        public string Label { get; set; } = string.Empty;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-switch");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "dense", Dense);
            builder.AddMultipleAttributes(5, Attributes);
            builder.AddMarkupContent(6, "\n    ");
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "type", "checkbox");
            // The same `-input` suffixed id is used by the label's `for`, by `addCallback` and by
            // `removeCallback`. All of them must agree for the label and the script to target this
            // input.
            builder.AddAttribute(9, "id", Identifier + "-input");
            builder.AddAttribute(10, "checked", BindConverter.FormatValue(Value));
            // This follows Blazor's standard checkbox binding: the binder only assigns `Value` and
            // does not raise `ValueChanged`. `SetUpdatesAttributeName("checked")` tells the
            // renderer that this event updates the `checked` attribute.
            builder.AddAttribute(11, "onchange", EventCallback.Factory.CreateBinder(this, new Action<bool>(value => Value = value), Value));
            builder.SetUpdatesAttributeName("checked");
            builder.CloseElement();
            builder.AddMarkupContent(12, "\n");
            if (!string.IsNullOrEmpty(Label))
            {
                builder.AddContent(13, "        ");
                builder.OpenElement(14, "label");
                builder.AddAttribute(15, "for", Identifier + "-input");
                builder.AddContent(16, Label);
                builder.CloseElement();
                builder.AddMarkupContent(17, "\n");
            }
            builder.AddContent(18, "    ");
            builder.AddContent(19, ChildContent);
            builder.AddMarkupContent(20, "\n");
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
                // The callback is attached to the inner input's id, not to the outer element's id.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSwitch.addCallback", Identifier + "-input", dotNetObjectReference);
            }
        }

        [JSInvokable]
        public async Task JSChangeCallback(bool checkedValue)
        {
            Value = checkedValue;
            await ValueChanged.InvokeAsync(Value);
            await InvokeAsync(() => StateHasChanged());
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                // Exceptions from removing the callback are discarded so the reference is always
                // disposed afterwards.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraSwitch.removeCallback", Identifier + "-input");
            }
            catch (Exception)
            {
                // Ignore 
            }

            dotNetObjectReference?.Dispose();
        }
    }
}
