/*
 * Shows and hides a JS toast through alreMexInterop.renriraToast. Each show passes the
 * DotNetObjectReference created in the constructor, so that JS can report close and action clicks;
 * these raise CloseCallback and ActionCallback. Dispose releases the reference.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace AlreMex
{
    public class RenriraToast : IDisposable
    {
        private readonly IJSRuntime _jsRuntime;
        private readonly DotNetObjectReference<RenriraToast> dotNetObjectReference;

        public EventHandler<EventArgs> CloseCallback = (sender, args) => { };
        public EventHandler<EventArgs> ActionCallback = (sender, args) => { };

        public RenriraToast(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
            dotNetObjectReference = DotNetObjectReference.Create(this);
        }

        public async ValueTask ShowAsync(string message, string actionText = "", int duration = 2750, PopupPlacement placement = PopupPlacement.Bottom, bool showClose = true, string title = null)
        {
            // A title is put in front of the message, so title "Saved" with message "Done" sends
            // "Saved: Done"; a null or empty title sends the message alone. Placement is sent as
            // its Description text.
            await _jsRuntime.InvokeVoidAsync("alreMexInterop.renriraToast.show", dotNetObjectReference, string.IsNullOrEmpty(title) ? message : $"{title}: {message}", actionText, duration, placement.ToDescString(), showClose);
        }

        public async ValueTask HideAsync()
        {
            await _jsRuntime.InvokeVoidAsync("alreMexInterop.renriraToast.hide");
        }

        [JSInvokable]
        public void JSCloseCallback()
        {
            CloseCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSActionCallback()
        {
            ActionCallback?.Invoke(this, new EventArgs());
        }

        public void Dispose()
        {
            dotNetObjectReference?.Dispose();
        }
    }
}
