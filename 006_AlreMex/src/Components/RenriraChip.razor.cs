/*
 * Renders a chip element whose dense, disabled, type, selected and value settings are passed as
 * attributes, and relays select and delete events from the browser back to the parent.
 * OnInitialized creates a DotNetObjectReference. After the first render it is handed, together
 * with Identifier, to the page's interop script, which uses it to call JSSelectCallback and
 * JSDeleteCallback; these forward to OnSelectCallback and OnDeleteCallback. DisposeAsync
 * unregisters the id first and then releases the reference.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System;
using System.Threading.Tasks;

namespace AlreMex.Components
{
    public class RenriraChip : RenriraComponentBase, IAsyncDisposable
    {

        [Inject] private IJSRuntime JSRuntime { get; set; }
        [Parameter] public bool Dense { get; set; } = false;
        [Parameter] public bool Disabled { get; set; } = false;
        [Parameter] public ChipType Type { get; set; } = ChipType.Action;
        [Parameter] public bool Selected { get; set; } = false;
        [Parameter] public string Value { get; set; }
        [Parameter] public RenderFragment ChildContent { get; set; }
        [Parameter] public EventCallback<EventArgs> OnSelectCallback { get; set; }
        [Parameter] public EventCallback<EventArgs> OnDeleteCallback { get; set; }
        /// <summary>
        /// OnInitialized runs before the first render, so this already exists when
        /// OnAfterRenderAsync passes it to script.
        /// </summary>
        private DotNetObjectReference<RenriraChip> dotNetObjectReference;


        /* ================================================================================*/
        /* ========================= Rendering ================================*/
        /* ================================================================================*/

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-chip");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            // A true boolean value renders as a bare attribute, and a false one leaves the
            // attribute out.
            builder.AddAttribute(4, "dense", Dense);
            builder.AddAttribute(5, "disabled", Disabled);
            // The enum value is written as the string EnumHelper.ToDescString returns for it.
            builder.AddAttribute(6, "type", EnumHelper.ToDescString(Type));
            builder.AddAttribute(7, "selected", Selected);
            builder.AddAttribute(8, "value", Value);
            builder.AddMultipleAttributes(9, Attributes);
            builder.AddMarkupContent(10, "\r\n    ");
            builder.AddContent(11, ChildContent);
            builder.AddMarkupContent(12, "\r\n");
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
            // Registration happens once, after the element with this Identifier exists in the DOM.
            // Later renders keep using that same registration.
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraChip.addCallbacks", 
                    Identifier, dotNetObjectReference);
            }
        }


        /* ================================================================================*/
        /* =================================  CALLBACKS ================================*/
        /* ================================================================================*/

        [JSInvokable]
        public async void JSSelectCallback()
        {
            // Each call from JS raises the callback with a new empty EventArgs, so the parent gets
            // no detail about the event.
            await OnSelectCallback.InvokeAsync(new EventArgs());
        }

        [JSInvokable]
        public async void JSDeleteCallback()
        {
            await OnDeleteCallback.InvokeAsync(new EventArgs());
        }

        public async ValueTask DisposeAsync()
        {
            // The script is told to drop the callbacks before the reference is disposed below, so
            // it is not left holding a released handle.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraChip.removeCallbacks", 
                    Identifier);
            }
            catch (InvalidOperationException)
            {
                // For pre-rendered case
            }
            // Only InvalidOperationException is swallowed, which is the prerendering case where JS
            // interop cannot run. The reference is disposed either way, and the null check covers
            // disposal before OnInitialized ran.
            dotNetObjectReference?.Dispose();
        }
    }
}
