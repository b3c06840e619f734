/*
 * Renders a renrira-backdrop element and connects it to window.alreMexInterop.renriraBackdrop by
 * Identifier. After the first render it registers a DotNetObjectReference so that JS can call
 * JSCallback, which raises OnClickCallback. FadeInAsync and FadeOutAsync ask JS to animate the
 * element. DisposeAsync removes the JS callback and then releases the reference.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    public class RenriraBackdrop : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        [Parameter]
        public int Delay { get; set; } = 0;

        [Parameter]
        public double MaxOpacity { get; set; } = 0.54;

        [Parameter]
        public BackdropAppearance? Appearance { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<EventArgs> OnClickCallback { get; set; }

        DotNetObjectReference<RenriraBackdrop> dotnetObjectReference;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-backdrop");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // Added before delay, max-opacity and appearance, so entries here can replace id,
            // class and style, but those three later attributes win over keys with the same name.
            builder.AddMultipleAttributes(4, Attributes);
            builder.AddAttribute(5, "delay", Delay);
            builder.AddAttribute(6, "max-opacity", MaxOpacity);
            // A null Appearance leaves the attribute out; otherwise the enum's Description text,
            // or its member name, is sent.
            builder.AddAttribute(7, "appearance", Appearance.HasValue ? Appearance.Value.ToDescString() : null);
            builder.AddMarkupContent(8, "\n    ");
            builder.AddContent(9, ChildContent);
            builder.AddMarkupContent(10, "\n");
            builder.CloseElement();
        }

        protected override void OnInitialized()
        {
            dotnetObjectReference = DotNetObjectReference.Create(this);
        }

        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            if (firstRender)
            {
                // Runs once, after the element exists, and gives JS the reference created in
                // OnInitialized.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBackdrop.addCallback", Identifier, dotnetObjectReference);
            }
        }

        public async ValueTask FadeInAsync()
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBackdrop.fadeIn", Identifier);
        }

        public async ValueTask FadeOutAsync()
        {
            await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBackdrop.fadeOut", Identifier);
        }

        [JSInvokable]
        public async void JSCallback()
        {
            await OnClickCallback.InvokeAsync(new System.EventArgs());
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                // Unregisters before the reference is disposed so that JS stops calling into it;
                // an InvalidOperationException, thrown when interop cannot run, is ignored.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBackdrop.removeCallback", Identifier);
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
            dotnetObjectReference?.Dispose();
        }
    }
}
