/*
 * Drives a JS busy indicator through window.alreMexInterop.renriraBusyIndicator. One
 * DotNetObjectReference is created in the constructor and passed with every show call, so that JS
 * can call JSCancelCallback, which raises CancelCallback. Messages are added and removed by id,
 * and Dispose releases the reference.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace AlreMex
{
    public class RenriraBusyIndicator : IDisposable
    {
        private readonly IJSRuntime _jsRuntime;
        private readonly DotNetObjectReference<RenriraBusyIndicator> _dotnetReference;

        /// <summary>
        /// Starts as an empty handler, so JSCancelCallback can raise it without subscribers;
        /// callers can replace it or add handlers.
        /// </summary>
        public EventHandler<EventArgs> CancelCallback = (sender, args) => { };

        public RenriraBusyIndicator(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
            _dotnetReference = DotNetObjectReference.Create(this);
        }

        public async ValueTask ShowAsync(string title = null, string message = null, bool cancel = false, bool spinner = true, bool progressBar = false, bool progressBarDeterminate = false, int progress = 0, int buffer = 0, int width = -1, bool autoEllipsis = true, int delay = 500, Direction direction = Direction.Row, int minimumVisibleLifetime = 1000, bool autoHide = true, bool slow = false, bool animateTitle = false, bool backgroundClosable = false, bool toggleBodyScroll = false)
        {
            // A width below zero is sent as "auto", so -1 becomes "auto" and 320 becomes "320".
            // Direction is sent as its Description text.
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBusyIndicator.show", _dotnetReference, title, message, cancel, spinner, progressBar, progressBarDeterminate, progress, buffer, width < 0 ? "auto" : width.ToString(), autoEllipsis, delay, direction.ToDescString(), minimumVisibleLifetime);
        }

        public async ValueTask AddMessageAsync(string id, string text)
        {
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBusyIndicator.addMessage", id, text);
        }

        public async ValueTask RemoveMessageAsync(string id)
        {
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBusyIndicator.removeMessage", id);
        }

        public async ValueTask HideAsync(string message = null, bool? force = null, int? delay = null)
        {
            // A null message, force or delay is sent to JS as null.
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraBusyIndicator.hide", message, force, delay);
        }

        [JSInvokable]
        public void JSCancelCallback()
        {
            CancelCallback?.Invoke(this, new EventArgs());
        }

        public void Dispose()
        {
            _dotnetReference?.Dispose();
        }
    }
}
