/*
 * Renders a `renrira-tab-bar` element whose layout and behaviour attributes mirror the parameters,
 * with the child tabs placed inside. After the first render it registers a .NET object reference
 * via `addCallback`. Through that reference the script calls `JSActivateCallback` with the index
 * of an activated tab, which stores it in `ActiveTab` and raises `ActivateCallback`.
 * `DisposeAsync` removes the callback and then disposes the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraTabBar : RenriraComponentBase, IAsyncDisposable
    {
        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        private DotNetObjectReference<RenriraTabBar> dotNetObjectReference;

        [Parameter]
        public TabLayoutMode LayoutMode { get; set; }

        [Parameter]
        public TabBarLayoutAlign LayoutAlign { get; set; }

        /// <summary>
        /// The default of -1 is sent as is in the `active-tab` attribute until the parent or the
        /// script sets another index.
        /// </summary>
        [Parameter]
        public int ActiveTab { get; set; } = -1;

        [Parameter]
        public bool Underline { get; set; }

        [Parameter]
        public bool FocusOnActivate { get; set; } = true;

        [Parameter] 
        public bool AutoActivate { get; set; }

        [Parameter]
        public bool Stacked { get; set; }

        /// <summary>
        /// Defaults to true, while `ForceScrollButtons` defaults to false; both are emitted as
        /// plain boolean attributes.
        /// </summary>
        [Parameter]
        public bool ScrollButtons { get; set; } = true;

        [Parameter]
        public bool ForceScrollButtons { get; set; }

        [Parameter]
        public RenderFragment ChildContent { get; set; }

        [Parameter]
        public EventCallback<int> ActivateCallback { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-tab-bar");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddAttribute(4, "active-tab", ActiveTab);
            builder.AddAttribute(5, "layout-mode", EnumHelper.ToDescString(LayoutMode));
            builder.AddAttribute(6, "layout-align", EnumHelper.ToDescString(LayoutAlign));
            builder.AddAttribute(7, "underline", Underline);
            builder.AddAttribute(8, "focus-on-activate", FocusOnActivate);
            builder.AddAttribute(9, "auto-activate", AutoActivate);
            builder.AddAttribute(10, "stacked", Stacked);
            builder.AddAttribute(11, "scroll-buttons", ScrollButtons);
            builder.AddAttribute(12, "force-scroll-buttons", ForceScrollButtons);
            builder.AddMultipleAttributes(13, Attributes);
            builder.AddMarkupContent(14, "\n    ");
            builder.AddContent(15, ChildContent);
            builder.AddMarkupContent(16, "\n");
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
                // Registered once, on the first render, against the outer element's id.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraTabBar.addCallback", Identifier, dotNetObjectReference);
            }
        }

        [JSInvokable]
        public async void JSActivateCallback(int tab)
        {
            // Storing the index keeps the next render's `active-tab` attribute matching the
            // script's choice. No re-render is requested here, and a later parameter set from the
            // parent replaces the value.
            ActiveTab = tab;
            await ActivateCallback.InvokeAsync(tab);
        }

        public async ValueTask DisposeAsync()
        {
            try
            {
                // Any failure here is ignored so disposal continues to the reference below.
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraTabBar.removeCallback", Identifier);
            }
            catch (Exception)
            {
                // Ignore
            }

            dotNetObjectReference?.Dispose();
        }
    }
}
