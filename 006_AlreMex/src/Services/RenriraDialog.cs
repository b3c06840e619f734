/*
 * Opens and controls a JS dialog through window.alreMexInterop.renriraDialog. The first
 * OpenDialogAsync call registers a DotNetObjectReference with JS. After that, JS reports open,
 * close, ready and move events through the JSInvokable methods, which update IsOpen and IsReady
 * and raise the matching handlers. Several open options have aliases, and OpenDialogAsync folds
 * them into the single values that JS receives.
 */
using System;
using System.Threading.Tasks;
using Microsoft.JSInterop;

namespace AlreMex
{
    public class RenriraDialog
    {
        /// <summary>
        /// Set after setReference completes, so the reference is sent to JS only on this instance's
        /// first open.
        /// </summary>
        private bool _initialized;
        private readonly IJSRuntime _jsRuntime;
        private readonly DotNetObjectReference<RenriraDialog> _dotnetReference;

        /// <summary>
        /// These reflect only what JS reports through the callbacks, not calls made from .NET;
        /// IsReady is never set back to false here.
        /// </summary>
        public bool IsOpen { get; private set; }
        public bool IsReady { get; private set; }

        /// <summary>
        /// Empty default handlers let the JS callbacks raise them when nobody has subscribed.
        /// </summary>
        public EventHandler<EventArgs> OpenCallback = (sender, args) => { };
        public EventHandler<EventArgs> CloseCallback = (sender, args) => { };
        public EventHandler<EventArgs> ReadyCallback = (sender, args) => { };
        public EventHandler<EventArgs> MoveStartCallback = (sender, args) => { };
        public EventHandler<EventArgs> MovedCallback = (sender, args) => { };
        public EventHandler<EventArgs> MoveEndCallback = (sender, args) => { };

        public RenriraDialog(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
            _dotnetReference = DotNetObjectReference.Create(this);
        }

        public async ValueTask OpenDialogAsync(string dialogTemplateId, bool backdropClose = true, bool escapeClose = true, bool fullscreen = false, bool moveable = false, string moveTarget = "renrira-dialog-move-target", bool open = false, double? positionX = null, double? positionY = null, DialogPositionType dialogPositionType = DialogPositionType.Absolute, bool setFocusTrap = true, string appBodyId = null, bool modal = false, bool backdropClosable = true, bool backdropdismissible = true, bool closeOnOutsideClick = true, bool closeOnEscape = true, bool isfullscreen = false, string advancedconfigid = null, string draggableTargetID = null, DialogPositionType? dialogpositiontype = null, bool isheader = true, bool isfooter = true, bool isBottom = false, bool resizeable = false, string height = null, string width = null, string advancedconfigclass = null, bool blurBackdrop = false, bool stickyDialog = false)
        {
            // Runs before the first open so that JS already has the reference when it reports
            // dialog events.
            if (!_initialized)
            {
                await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDialog.setReference", _dotnetReference);
                _initialized = true;
            }

            // Backdrop close is true only when backdropClose, backdropClosable,
            // backdropdismissible and closeOnOutsideClick are all true and modal is false, so
            // modal=true always sends false. Escape close needs both escape flags, while
            // fullscreen needs only one. The move target is the first non-null of
            // draggableTargetID, advancedconfigid and moveTarget, and dialogpositiontype, when
            // set, overrides dialogPositionType.
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDialog.open", dialogTemplateId, backdropClose && backdropClosable && backdropdismissible && closeOnOutsideClick && !modal, escapeClose && closeOnEscape, fullscreen || isfullscreen, moveable, draggableTargetID ?? advancedconfigid ?? moveTarget, open, positionX, positionY, (dialogpositiontype ?? dialogPositionType).ToDescString(), setFocusTrap, appBodyId);
        }

        public async ValueTask InitializeMoveTargetAsync()
        {
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDialog.initializeMoveTarget");
        }

        public async ValueTask ResetPositionAsync()
        {
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDialog.resetPosition");
        }

        public async ValueTask CloseDialogAsync()
        {
            await _jsRuntime.InvokeVoidAsync("window.alreMexInterop.renriraDialog.close");
        }

        [JSInvokable]
        public void JSOpenCallback()
        {
            // Set before the handler runs, so a subscriber that reads IsOpen already sees true.
            IsOpen = true;
            OpenCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSCloseCallback()
        {
            IsOpen = false;
            CloseCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSReadyCallback()
        {
            IsReady = true;
            ReadyCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSMoveStartCallback()
        {
            MoveStartCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSMovedCallback()
        {
            MovedCallback?.Invoke(this, new EventArgs());
        }

        [JSInvokable]
        public void JSMoveEndCallback()
        {
            MoveEndCallback?.Invoke(this, new EventArgs());
        }
    }
}
