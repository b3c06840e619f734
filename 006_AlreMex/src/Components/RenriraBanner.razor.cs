/*
 * Renders a renrira-banner custom element and links it to browser script so the parent hears when
 * the banner is dismissed or undismissed. The order matters. OnInitialized creates an object
 * reference to this component. After the first render, when the element is in the DOM, that
 * reference is registered with the script under Identifier. The script then calls the JSInvokable
 * methods, which forward to the parent's callbacks. DisposeAsync unregisters by Identifier before
 * it releases the reference.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;

namespace AlreMex.Components
{
    public class RenriraBanner : RenriraComponentBase, IAsyncDisposable
    {
        [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

        /// <summary>
        /// Created once in OnInitialized and held for the component's life; it is what lets script
        /// call JSDismissedCallback and JSUndismissedCallback.
        /// </summary>
        private DotNetObjectReference<RenriraBanner>? dotnetObjectReference;

        [Parameter] 
        public string? Text { get; set; }

        [Parameter]
        public BannerTheme Theme { get; set; }
        
        [Parameter]
        public bool CanDismiss { get; set; } = true;
        
        [Parameter] 
        public bool Dismissed { get; set; }

        [Parameter]
        public string? Icon { get; set; }

        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <summary>
        /// Invoked when the Banner is dismissed
        /// </summary>
        [Parameter]
        public EventCallback<EventArgs> OnDismissedCallback { get; set; }
        
        /// <summary>
        /// Invoked when the Banner is un-dismissed
        /// </summary>
        [Parameter]
        public EventCallback<EventArgs> OnUndismissedCallback { get; set; }


        protected override void OnInitialized()
        {
           this.dotnetObjectReference = DotNetObjectReference.Create(this);
        }
        
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            // Registration runs only after the first render because the element with this
            // Identifier has to exist in the page before the script can find it; later renders
            // reuse the same registration.
            if (firstRender)
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBanner.addCallback", this.Identifier, this.dotnetObjectReference);
            }
        }

        /// <summary>
        /// Called from script. It passes a new, empty EventArgs to OnDismissedCallback and does not
        /// change the Dismissed parameter itself.
        /// </summary>
        [JSInvokable]
        public async void JSDismissedCallback()
        {
            await OnDismissedCallback.InvokeAsync(new EventArgs());
        }
        
        [JSInvokable]
        public async void JSUndismissedCallback()
        {
            await OnUndismissedCallback.InvokeAsync(new EventArgs());
        }
        
        public async ValueTask DisposeAsync()
        {
            // Unregistering can throw, for example when the JS runtime can no longer be reached
            // during teardown. The error is swallowed so the reference below is still disposed.
            try
            {
                await JSRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBanner.removeCallback", Identifier);
            }
            catch (Exception)
            {
                //ignore
            }

            // The reference is disposed after removeCallback, so script stops calling into a
            // component that is going away.
            dotnetObjectReference?.Dispose();
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "renrira-banner");
            builder.AddAttribute(1, "id", Identifier);
            builder.AddAttribute(2, "class", Class);
            builder.AddAttribute(3, "style", Style);
            builder.AddMultipleAttributes(4, Attributes);
            // theme, dismissed and can-dismiss come after the splatted Attributes, so these values
            // win over any entries with the same names.
            builder.AddAttribute(5, "theme", EnumHelper.ToDescString(Theme));
            builder.AddAttribute(6, "dismissed", Dismissed);
            builder.AddAttribute(7, "can-dismiss", CanDismiss);
            builder.AddMarkupContent(8, "\n");
            // The icon element is added only for a non-empty Icon. Its fixed sequence numbers let
            // the diff match frames when the icon appears or disappears.
            if (!string.IsNullOrEmpty(Icon))
            {
                builder.AddContent(9, "        ");
                builder.OpenElement(10, "i");
                builder.AddAttribute(11, "class", "ixrolia-icons");
                builder.AddAttribute(12, "slot", "icon");
                builder.AddContent(13, Icon);
                builder.CloseElement();
                builder.AddMarkupContent(14, "\n");
            }
            builder.AddContent(15, "    ");
            builder.OpenElement(16, "span");
            builder.AddContent(17, Text);
            builder.CloseElement();
            builder.AddMarkupContent(18, "\n    ");
            builder.AddContent(19, ChildContent);
            builder.AddMarkupContent(20, "\n");
            builder.CloseElement();
        }
    }
}
