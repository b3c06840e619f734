// AlreMex's JS interop: window.alreMexInterop, called through IJSRuntime by AlreMex's components and by the services
// RenriraDialog, RenriraToast and RenriraBusyIndicator. It drives the renrira-* elements and calls back the
// [JSInvokable] methods of the DotNetObjectReference each component or service registered.
window.alreMexInterop = (() => {
    const byId = id => (id == null ? null : document.getElementById(id));
    const set = (id, property, value) => { const el = byId(id); if (el) el[property] = value; };
    const call = (ref, method, ...args) => ref?.invokeMethodAsync(method, ...args).catch(e => console.warn(`alreMexInterop: ${method} failed`, e));

    // The references components registered, by element id. Element events bubble to the document, where the
    // event's element (or the one key() finds) names the reference to call back.
    function registry(handlers, key = e => e.target.id) {
        const refs = new Map();
        for (const [type, handler] of Object.entries(handlers)) {
            document.addEventListener(type, e => {
                const id = key(e), ref = id && refs.get(id);
                if (ref) handler(ref, e.detail, e);
            });
        }
        return { add: (id, ref) => { refs.set(id, ref); }, remove: id => { refs.delete(id); } };
    }

    // ---- renriraDialog: one dialog at a time, showing the children of the <template> a RenriraDialogTemplate renders ----
    let dialogRef = null, current = null;
    const closeDialog = () => { if (current) current.dialog.open = false; };
    const renriraDialog = {
        setReference: ref => { dialogRef = ref; },
        open(dialogTemplateId, backdropClose, escapeClose, fullscreen, moveable, moveTarget, open, positionX, positionY, dialogPositionType, setFocusTrap, appBodyId) {
            const template = byId(dialogTemplateId);
            if (!template) return console.warn(`alreMexInterop: no dialog template #${dialogTemplateId}`);
            closeDialog();
            // Blazor renders the template's children as its child nodes; moving (not cloning) them keeps their event handlers
            const nodes = [...(template.childNodes.length ? template.childNodes : template.content.childNodes)];
            const dialog = document.createElement('renrira-dialog');
            Object.assign(dialog, { backdropClose: backdropClose !== false, escapeClose: escapeClose !== false });
            dialog.toggleAttribute('fullscreen', !!fullscreen);
            dialog.append(...nodes);
            // the page that owns the template went away: close
            const observer = new MutationObserver(() => { if (!template.isConnected) closeDialog(); });
            observer.observe(document.body, { childList: true, subtree: true });
            dialog.addEventListener('renrira-dialog-close', () => {
                observer.disconnect();
                template.append(...nodes);
                dialog.remove();
                if (current?.dialog === dialog) current = null;
                call(dialogRef, 'JSCloseCallback');
            });
            current = { dialog };
            document.body.append(dialog);
            dialog.open = true;
            call(dialogRef, 'JSOpenCallback');
            call(dialogRef, 'JSReadyCallback');
        },
        close: closeDialog,
        // the stand-in dialog does not move: nothing to set up or reset
        initializeMoveTarget() { },
        resetPosition() { },
    };

    // ---- renriraToast: one toast at a time; a new one replaces the old ----
    let toast = null;
    const renriraToast = {
        show(ref, message, actionText, duration, placement, showClose) {
            if (toast) toast.open = false;
            const el = toast = document.createElement('renrira-toast');
            Object.assign(el, { message, actionText, duration, placement, showClose });
            el.addEventListener('renrira-toast-action', () => call(ref, 'JSActionCallback'));
            el.addEventListener('renrira-toast-close', () => {
                el.remove();
                if (toast === el) toast = null;
                call(ref, 'JSCloseCallback');
            });
            document.body.append(el);
            el.open = true;
        },
        hide() { if (toast) toast.open = false; },
    };

    // ---- renriraBusyIndicator: shows after `delay` ms, stays at least `minimumVisibleLifetime` ms once shown ----
    let busy = null, busyRef = null, busyTimer = 0, busyShownAt = 0;
    const busyIndicator = () => {
        if (!busy) {
            busy = document.createElement('renrira-busy-indicator');
            busy.addEventListener('renrira-busy-indicator-cancel', () => call(busyRef, 'JSCancelCallback'));
            document.body.append(busy);
        }
        return busy;
    };
    const renriraBusyIndicator = {
        show(ref, titleText, message, cancel, spinner, progressBar, progressBarDeterminate, progress, buffer, width, autoEllipsis, delay, direction, minimumVisibleLifetime) {
            busyRef = ref;
            const el = busyIndicator();
            Object.assign(el, { titleText, message, cancel, spinner, progressBar, progressBarDeterminate, progress, buffer, width, autoEllipsis, direction, minimumVisibleLifetime });
            clearTimeout(busyTimer);
            if (el.open) return el.render();
            busyTimer = setTimeout(() => { el.open = true; busyShownAt = Date.now(); }, Math.max(0, delay || 0));
        },
        addMessage(id, text) { const el = busyIndicator(); el.messages.set(id, text); if (el.open) el.render(); },
        removeMessage(id) { if (busy?.messages.delete(id) && busy.open) busy.render(); },
        hide(message, force, delay) {
            clearTimeout(busyTimer);
            if (!busy?.open) return; // hidden before its delay ran out: it never showed
            if (message) { busy.message = message; busy.render(); }
            const wait = force ? 0 : Math.max(delay || 0, busyShownAt + (busy.minimumVisibleLifetime || 0) - Date.now());
            busyTimer = setTimeout(() => { busy.open = false; busy.messages.clear(); }, Math.max(0, wait));
        },
    };

    // ---- components ----
    const select = registry({ 'renrira-select-change': (ref, value) => call(ref, 'JSChangeCallback', value) });
    const autoComplete = registry({
        'renrira-autocomplete-change': (ref, value) => call(ref, 'JSChangeCallback', value),
        'renrira-autocomplete-select': ref => call(ref, 'JSSelectCallback'),
        'renrira-autocomplete-scrolled-bottom': ref => call(ref, 'JSScrolledCallback'),
    });
    const stepper = registry({ 'renrira-stepper-select': (ref, detail) => call(ref, 'JSSelectCallback', detail.index) });
    // RenriraSwitch registers its native checkbox's id
    const switches = registry({ change: (ref, detail, e) => call(ref, 'JSChangeCallback', e.target.checked) });
    const datePicker = registry({ 'renrira-datepicker-change': (ref, value) => call(ref, 'JSChangeCallback', value, false) });
    const datePickerInput = registry({ click: (ref, detail, e) => e.target.closest('renrira-datepicker').openPicker?.() },
        e => { const picker = e.target.closest?.('renrira-datepicker'); return picker && e.target.id === picker.id + '-text' ? picker.id : null; });
    const tabBar = registry({ 'renrira-tab-bar-activate': (ref, detail) => call(ref, 'JSActivateCallback', detail.index) });
    const chip = registry({
        'renrira-chip-select': ref => call(ref, 'JSSelectCallback'),
        'renrira-chip-delete': ref => call(ref, 'JSDeleteCallback'),
    });
    const expansionPanel = registry({ 'renrira-expansion-panel-toggle': (ref, open) => call(ref, open ? 'JSOpenCallback' : 'JSCloseCallback') });
    const drawer = registry({ 'renrira-drawer-close': ref => call(ref, 'JSCallback') });
    const buttonToggleGroup = registry({ 'renrira-button-toggle-group-change': (ref, detail) => call(ref, 'JSSelectCallback', detail.value, detail.selected) });
    const banner = registry({
        'renrira-banner-dismissed': ref => call(ref, 'JSDismissedCallback'),
        'renrira-banner-undismissed': ref => call(ref, 'JSUndismissedCallback'),
    });
    const backdrop = registry({ click: ref => call(ref, 'JSCallback') }, e => e.target.closest?.('renrira-backdrop')?.id);
    const calendar = registry({ 'renrira-calendar-date-select': (ref, event) => call(ref, 'JSSelectCallback', event) });
    const colorPicker = registry({ 'renrira-color-picker-change': (ref, data) => call(ref, 'JSChangeCallback', data) });
    const appLauncher = registry({ 'renrira-app-launcher-select': (ref, option) => call(ref, 'JSSelectCallback', option) });

    return {
        renriraDialog,
        renriraToast,
        renriraBusyIndicator,
        renriraSelect: {
            setOptions: (id, options) => set(id, 'options', options),
            setValue: (id, value) => set(id, 'value', value),
            addSelectCallback: select.add,
            removeSelectCallback: select.remove,
        },
        renriraAutoComplete: {
            addCallbacks(ref, id) {
                autoComplete.add(id, ref);
                set(id, 'filter', (filterText, value) => call(ref, 'JSFilter', filterText, value));
            },
            removeCallbacks(id) { autoComplete.remove(id); set(id, 'filter', null); },
            openDropdown: id => byId(id)?.openDropdown?.(),
            closeDropdown: id => byId(id)?.closeDropdown?.(),
            appendOptions: (id, options) => byId(id)?.appendOptions?.(options),
        },
        renriraStepper: {
            setSteps: (id, steps) => set(id, 'steps', steps),
            addSelectCallback: stepper.add,
            removeSelectCallback: stepper.remove,
        },
        renriraSwitch: { addCallback: switches.add, removeCallback: switches.remove },
        renriraDatePicker: {
            addCallback: datePicker.add,
            removeCallback: datePicker.remove,
            addInputClickCallback: datePickerInput.add,
            removeInputClickCallback: datePickerInput.remove,
        },
        renriraTabBar: { addCallback: tabBar.add, removeCallback: tabBar.remove },
        renriraChip: { addCallbacks: chip.add, removeCallbacks: chip.remove },
        renriraExpansionPanel: {
            addCallbacks: expansionPanel.add,
            removeCallbacks: expansionPanel.remove,
            toggle: id => byId(id)?.toggle?.(),
            closeIfOpen(id) { const el = byId(id); if (el?.open) el.toggle(); },
        },
        renriraDrawer: {
            addCallbacks: drawer.add,
            removeCallbacks: drawer.remove,
            close: id => set(id, 'open', false),
        },
        renriraButtonToggleGroup: { addCallback: buttonToggleGroup.add, removeCallback: buttonToggleGroup.remove },
        renriraBanner: { addCallback: banner.add, removeCallback: banner.remove },
        renriraBackdrop: {
            addCallback: backdrop.add,
            removeCallback: backdrop.remove,
            fadeIn: id => byId(id)?.fadeIn?.(),
            fadeOut: id => byId(id)?.fadeOut?.(),
        },
        renriraCalendar: {
            addCallback(id, ref) {
                calendar.add(id, ref);
                // false from the component's DateSelectFunc keeps the date from being selected
                set(id, 'dateSelectFunc', event => ref.invokeMethodAsync('JSDateSelect', event).catch(() => true));
            },
            removeCallback(id) { calendar.remove(id); set(id, 'dateSelectFunc', null); },
            selectDate: (id, date) => byId(id)?.toggleDate?.(date, true),
            removeDate: (id, date) => byId(id)?.toggleDate?.(date, false),
            toggleDate: (id, date) => byId(id)?.toggleDate?.(date),
            // the stand-in calendar has no layout or keyboard navigation of its own
            layout() { },
            handleKey() { },
        },
        renriraColorPicker: { addCallback: colorPicker.add, removeCallback: colorPicker.remove },
        renriraOmnibarAppLauncherButton: {
            addOptionCallback(id, ref) {
                appLauncher.add(id, ref);
                set(id, 'getOptions', () => call(ref, 'JSOptionsCallback'));
            },
            removeOptionCallback(id) { appLauncher.remove(id); set(id, 'getOptions', null); },
            focusFirst: id => byId(id)?.focusFirst?.(),
        },
    };
})();
