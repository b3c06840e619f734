// Stand-in for the renrira web components (the maker's own `renrira-*` custom element library, which is not used here).
// Plain custom elements with only the attributes, properties, events and methods that AlreMex's markup and its interop
// (006_AlreMex/src/wwwroot/alreMexInterop.js) use. No shadow DOM: every element keeps rendering its light-DOM children,
// and the few parts an element adds itself (a select's list, a stepper's steps...) sit in its light DOM too.
// The only styling hides what is closed and overlays what is open. Load it as a classic script before Blazor starts.
(() => {
    const style = document.createElement('style');
    style.textContent = `
:is(renrira-drawer, renrira-view, renrira-backdrop, .renrira-popup, .renrira-scrim)[hidden],
renrira-dialog:not([open]), renrira-toast:not([open]), renrira-busy-indicator:not([open]), renrira-badge:not([open]),
renrira-banner[dismissed], renrira-fab[exited], renrira-expansion-panel:not([open]) > :not([slot=header]) { display: none !important; }
renrira-dialog[open], renrira-busy-indicator[open], .renrira-scrim { position: fixed; inset: 0; display: flex; align-items: center;
    justify-content: center; background: rgba(0, 0, 0, .5); }
renrira-dialog { z-index: 1000; } renrira-busy-indicator { z-index: 1300; } .renrira-scrim { z-index: 899; }
renrira-dialog > *, renrira-busy-indicator > * { background: #fff; max-width: 90vw; max-height: 90vh; overflow: auto; padding: 16px; }
renrira-dialog[fullscreen] > * { width: 100vw; height: 100vh; max-width: none; max-height: none; box-sizing: border-box; }
renrira-toast[open] { position: fixed; z-index: 1200; bottom: 16px; left: 50%; transform: translateX(-50%); background: #333; color: #fff; padding: 8px 16px; }
renrira-toast[placement^=top] { top: 16px; bottom: auto; }
renrira-drawer[data-overlay] { position: fixed; z-index: 900; top: 0; bottom: 0; left: 0; max-width: 90vw; overflow: auto; background: #fff; }
renrira-drawer[data-overlay][direction=right] { left: auto; right: 0; }
.renrira-popup { position: fixed; z-index: 1100; background: #fff; color: #000; border: 1px solid #888; max-height: 50vh; overflow: auto; }
.renrira-popup [role=option], renrira-tab, renrira-button-toggle, .renrira-stepper-part [data-index] { cursor: pointer; padding: 4px 8px; }
renrira-tab[aria-selected=true], renrira-button-toggle[selected], [aria-current=step], renrira-chip[aria-pressed=true] { font-weight: bold; }`;
    document.head.append(style);

    const on = (el, name) => el.hasAttribute(name) && el.getAttribute(name) !== 'false';
    const h = (tag, props, ...kids) => {
        const e = Object.assign(document.createElement(tag), props);
        e.append(...kids.filter(k => k != null && k !== false));
        return e;
    };
    const option = (label, index, extra) => {
        const d = h('div', { role: 'option', textContent: label ?? '', ...extra });
        d.dataset.index = index;
        return d;
    };
    // Open popups (select, autocomplete, app launcher lists) close on a click outside their element.
    const popups = new Set();
    document.addEventListener('click', e => popups.forEach(p => e.composedPath().includes(p) || p.closePopup()));
    const place = (popup, anchor) => {
        const r = anchor.getBoundingClientRect();
        Object.assign(popup.style, { top: r.bottom + 'px', left: r.left + 'px', minWidth: r.width + 'px' });
    };

    class Base extends HTMLElement {
        static get observedAttributes() { return this.attrs || []; }
        connectedCallback() {
            if (this.watch && !this._observer) {
                // children (views, tabs) arrive after the element itself; update() only touches their attributes
                this._observer = new MutationObserver(() => this.update());
                this._observer.observe(this, { childList: true });
            }
            this.update();
        }
        attributeChangedCallback() { if (this.isConnected) this.update(); }
        update() { }
        emit(type, detail) { this.dispatchEvent(new CustomEvent(type, { detail, bubbles: true })); }
        // the element's own generated part, one div of the given class among its light-DOM children
        own(cls) {
            let p = this.querySelector(`:scope > .${cls}`);
            if (!p) this.prepend(p = h('div', { className: cls }));
            return p;
        }
        closePopup() { this._open = false; popups.delete(this); this.update(); }
        openPopup() { this._open = true; popups.add(this); this.update(); }
    }

    // ---- created by the interop: dialog, toast, busy indicator ----
    class Dialog extends Base {
        constructor() {
            super();
            this.addEventListener('click', e => { if (e.target === this && this.backdropClose) this.open = false; });
        }
        get open() { return this.hasAttribute('open'); }
        set open(v) {
            if (!!v === this.open) return;
            this.toggleAttribute('open', !!v);
            if (!v) this.emit('renrira-dialog-close');
        }
    }
    document.addEventListener('keydown', e => {
        const d = [...document.querySelectorAll('renrira-dialog[open]')].pop();
        if (e.key === 'Escape' && d?.escapeClose) d.open = false;
    });

    class Toast extends Base {
        constructor() {
            super();
            this.addEventListener('click', e => {
                const act = e.target.closest('button')?.dataset.toast;
                if (act === 'action') this.emit('renrira-toast-action');
                if (act) this.open = false;
            });
        }
        get open() { return this.hasAttribute('open'); }
        set open(v) {
            if (!!v === this.open) return;
            this.toggleAttribute('open', !!v);
            clearTimeout(this._timer);
            if (!v) return this.emit('renrira-toast-close');
            this.setAttribute('placement', this.placement || 'bottom');
            const button = (text, act) => { const b = h('button', { type: 'button', textContent: text }); b.dataset.toast = act; return b; };
            this.replaceChildren(h('span', { textContent: this.message ?? '' }), this.actionText && button(this.actionText, 'action'),
                this.showClose && button('close', 'close'));
            if (this.duration > 0) this._timer = setTimeout(() => { this.open = false; }, this.duration);
        }
    }

    class BusyIndicator extends Base {
        constructor() {
            super();
            this.messages = new Map();
            this.addEventListener('click', e => { if (e.target.closest('button')) this.emit('renrira-busy-indicator-cancel'); });
        }
        get open() { return this.hasAttribute('open'); }
        set open(v) { this.toggleAttribute('open', !!v); if (v) this.render(); }
        render() {
            const determinate = this.progressBarDeterminate ? { max: 100, value: this.progress } : {};
            this.replaceChildren(h('div', { role: 'alert', style: this.width && this.width !== 'auto' ? `width:${this.width}px` : '' },
                this.titleText && h('h2', { textContent: this.titleText }),
                this.message && h('p', { textContent: this.message }),
                ...[...this.messages.values()].map(m => h('p', { textContent: m })),
                (this.spinner || this.progressBar) && h('progress', this.progressBar ? determinate : {}),
                this.cancel && h('button', { type: 'button', textContent: 'Cancel' })));
        }
    }

    // ---- rendered by AlreMex's markup ----
    class Select extends Base {
        static attrs = ['label', 'placeholder', 'disabled'];
        constructor() {
            super();
            this._options = [];
            this.addEventListener('click', e => {
                const o = e.target.closest('.renrira-select-part [data-index]');
                if (o) {
                    const picked = this._options[o.dataset.index];
                    if (picked.disabled) return;
                    this._value = picked.value;
                    this.closePopup();
                    this.emit('renrira-select-change', picked.value);
                } else if (e.target.closest('.renrira-select-part button')) {
                    this._open ? this.closePopup() : this.openPopup();
                }
            });
        }
        // an array of { value, label, disabled }, or an option group { text, options }
        set options(v) { this._options = Array.isArray(v) ? v : v?.options || []; this._group = Array.isArray(v) ? null : v?.text; this.update(); }
        get options() { return this._options; }
        set value(v) { this._value = v; this.update(); }
        get value() { return this._value; }
        update() {
            const picked = this._options.find(o => o.value === this._value || String(o.value) === String(this._value));
            const button = h('button', { type: 'button', disabled: on(this, 'disabled'), textContent: picked?.label || this.getAttribute('placeholder') || '' });
            const list = h('div', { className: 'renrira-popup', role: 'listbox', hidden: !this._open }, this._group && h('div', { textContent: this._group }),
                ...this._options.map((o, i) => option(o.label, i, { ariaDisabled: o.disabled ? 'true' : null, ariaSelected: o === picked ? 'true' : 'false' })));
            this.own('renrira-select-part').replaceChildren(h('label', { textContent: this.getAttribute('label') || '' }), ' ', button, list);
            if (this._open) place(list, button);
        }
    }

    class AutoComplete extends Base {
        static attrs = ['value'];
        constructor() {
            super();
            this._options = [];
            this._request = 0;
            this.addEventListener('input', e => {
                if (e.target !== this.input) return;
                clearTimeout(this._debounce);
                this._debounce = setTimeout(() => this.runFilter(), +(this.getAttribute('debounce') ?? 500));
            });
            this.addEventListener('focusin', e => { if (e.target === this.input && on(this, 'filter-on-focus') && !this._open) this.runFilter(); });
            this.addEventListener('click', e => {
                const o = e.target.closest('.renrira-autocomplete-part [data-index]');
                if (!o) return;
                const picked = this._options[o.dataset.index];
                this._value = picked.value;
                if (this.input) this.input.value = picked.label ?? '';
                this.closePopup();
                this.emit('renrira-autocomplete-change', picked.value);
                this.emit('renrira-autocomplete-select', picked);
            });
        }
        get input() { return this.querySelector('input, textarea'); }
        get value() { return this._value ?? this.getAttribute('value'); }
        set value(v) { this._value = v; }
        async runFilter() {
            if (!this.filter) return;
            const request = ++this._request;
            const result = await this.filter(this.input?.value ?? '', this.value);
            if (request !== this._request) return;
            const limit = +this.getAttribute('option-limit');
            this._options = (result || []).slice(0, limit > 0 ? limit : undefined);
            this.openPopup();
        }
        openDropdown() { this.openPopup(); }
        closeDropdown() { this.closePopup(); }
        appendOptions(options) { this._options = this._options.concat(options || []); this.update(); }
        update() {
            const list = this.own('renrira-autocomplete-part');
            list.className = 'renrira-autocomplete-part renrira-popup';
            list.hidden = !this._open;
            list.replaceChildren(...this._options.map((o, i) => option(o.label, i)));
            list.onscroll = () => {
                if (on(this, 'observe-scroll') && list.scrollTop + list.clientHeight >= list.scrollHeight - (+this.getAttribute('observe-scroll-threshold') || 0))
                    this.emit('renrira-autocomplete-scrolled-bottom');
            };
            if (this._open && this.input) place(list, this.input);
        }
    }

    class Drawer extends Base {
        static attrs = ['open', 'type', 'direction'];
        get open() { return on(this, 'open'); }
        set open(v) { this.setAttribute('open', String(!!v)); }
        close() { this.open = false; this.emit('renrira-drawer-close'); }
        update() {
            const type = (this.getAttribute('type') || '').toLowerCase();
            const shown = this.open || type === 'permanent' || type === 'inline' || type.startsWith('mini');
            const overlay = shown && (type === 'modal' || type === 'overlay');
            this.hidden = !shown;
            this.toggleAttribute('data-overlay', overlay);
            scrim(this, overlay);
        }
        disconnectedCallback() { scrim(this, false); }
    }
    let scrimEl = null, scrimOwner = null;
    function scrim(owner, show) {
        if (!show && scrimOwner !== owner) return;
        if (!scrimEl) {
            scrimEl = h('div', { className: 'renrira-scrim', hidden: true });
            scrimEl.addEventListener('click', () => scrimOwner?.close());
            document.body.append(scrimEl);
        }
        scrimOwner = show ? owner : null;
        scrimEl.hidden = !show;
    }

    class TabBar extends Base {
        static attrs = ['active-tab'];
        watch = true;
        constructor() {
            super();
            this.addEventListener('click', e => {
                const tab = e.target.closest('renrira-tab');
                const index = this.tabs.indexOf(tab);
                if (index < 0 || on(tab, 'disabled') || on(this, 'disabled')) return;
                this.setAttribute('active-tab', index);
                this.emit('renrira-tab-bar-activate', { index });
            });
        }
        get tabs() { return [...this.querySelectorAll('renrira-tab')].filter(t => t.closest('renrira-tab-bar') === this); }
        update() {
            const active = +this.getAttribute('active-tab');
            this.tabs.forEach((t, i) => { t.setAttribute('role', 'tab'); t.setAttribute('aria-selected', String(i === active)); });
        }
    }

    class ViewSwitcher extends Base {
        static attrs = ['index'];
        watch = true;
        update() {
            const index = +this.getAttribute('index') || 0;
            [...this.children].filter(c => c.localName === 'renrira-view').forEach((v, i) => { v.hidden = i !== index; });
        }
    }

    class Stepper extends Base {
        static attrs = ['selected-index'];
        constructor() {
            super();
            this._steps = [];
            this.addEventListener('click', e => {
                const s = e.target.closest('.renrira-stepper-part [data-index]');
                if (s && !on(this, 'disabled')) this.emit('renrira-stepper-select', { index: +s.dataset.index });
            });
        }
        // an array of { label, optionalLabel, editable, completed, error }
        set steps(v) { this._steps = v || []; this.update(); }
        get steps() { return this._steps; }
        update() {
            const selected = +this.getAttribute('selected-index');
            this.own('renrira-stepper-part').replaceChildren(...this._steps.flatMap((s, i) => {
                const text = `${i + 1}. ${s.label ?? ''}${s.optionalLabel ? ` (${s.optionalLabel})` : ''}${s.completed ? ' \u2713' : ''}${s.error ? ' !' : ''}`;
                const step = h('span', { textContent: text, ariaCurrent: i === selected ? 'step' : null });
                step.dataset.index = i;
                return i ? [' \u203a ', step] : [step];
            }));
        }
    }

    class DatePicker extends Base {
        static attrs = ['value'];
        constructor() {
            super();
            this.addEventListener('change', e => {
                if (e.target === this.picker) {
                    e.stopPropagation();
                    const [y, m, d] = e.target.value.split('-');
                    if (this.text) this.text.value = e.target.value ? `${m}-${d}-${y}` : '';
                    this.emit('renrira-datepicker-change', e.target.value);
                } else if (e.target === this.text) {
                    this.emit('renrira-datepicker-change', e.target.value);
                }
            });
            this.addEventListener('input', e => { if (e.target === this.picker) e.stopPropagation(); });
        }
        get text() { return this.querySelector('input:not([type=date])'); }
        get picker() { return this.own('renrira-datepicker-part').firstChild; }
        openPicker() { try { this.picker.showPicker(); } catch { this.picker.focus(); } }
        update() {
            const part = this.own('renrira-datepicker-part');
            if (!part.firstChild) part.append(h('input', { type: 'date', ariaLabel: 'date' }));
            const value = this.getAttribute('value') || '', m = /^(\d\d)-(\d\d)-(\d{4})$/.exec(value);
            this.picker.value = m ? `${m[3]}-${m[1]}-${m[2]}` : '';
            queueMicrotask(() => { if (this.text && document.activeElement !== this.text) this.text.value = value; });
        }
    }

    class Calendar extends Base {
        constructor() {
            super();
            this.selected = new Set();
            this.addEventListener('change', async e => {
                if (e.target !== this.own('renrira-calendar-part').firstChild) return;
                e.stopPropagation();
                const event = { date: e.target.value + 'T00:00:00', isSelected: !this.selected.has(e.target.value) };
                if (await this.dateSelectFunc?.(event) === false) return;
                this.toggleDate(e.target.value, event.isSelected);
                this.emit('renrira-calendar-date-select', event);
            });
        }
        toggleDate(date, force) {
            const day = String(date).slice(0, 10);
            if (force ?? !this.selected.has(day)) {
                if (!on(this, 'multiselect')) this.selected.clear();
                this.selected.add(day);
            } else {
                this.selected.delete(day);
            }
            this.update();
        }
        update() {
            const part = this.own('renrira-calendar-part');
            if (!part.firstChild) part.append(h('input', { type: 'date', ariaLabel: 'date' }), h('span'));
            part.lastChild.textContent = [...this.selected].join(', ');
        }
    }

    class ColorPicker extends Base {
        static attrs = ['value'];
        constructor() {
            super();
            this.addEventListener('change', e => {
                if (e.target !== this.own('renrira-color-picker-part').firstChild) return;
                e.stopPropagation();
                const hex = e.target.value, [r, g, b] = [1, 3, 5].map(i => parseInt(hex.slice(i, i + 2), 16));
                const max = Math.max(r, g, b), c = max - Math.min(r, g, b), a = +(this.getAttribute('opacity') ?? 1);
                const hue = !c ? 0 : max === r ? ((g - b) / c) % 6 : max === g ? (b - r) / c + 2 : (r - g) / c + 4;
                this.emit('renrira-color-picker-change', { hex, rgba: { r, g, b, a },
                    hsva: { h: Math.round((hue * 60 + 360) % 360), s: max ? Math.round(c / max * 100) : 0, v: Math.round(max / 2.55), a } });
            });
        }
        update() {
            const part = this.own('renrira-color-picker-part');
            if (!part.firstChild) part.append(h('input', { type: 'color', ariaLabel: 'color' }));
            if (/^#[0-9a-f]{6}$/i.test(this.getAttribute('value'))) part.firstChild.value = this.getAttribute('value');
        }
    }

    class Chip extends Base {
        static attrs = ['selected'];
        constructor() {
            super();
            this.addEventListener('click', e => {
                if (on(this, 'disabled')) return;
                if (e.target.closest('.renrira-chip-delete')) return this.emit('renrira-chip-delete');
                if (/^(choice|filter)$/.test(this.kind)) {
                    const pressed = this.getAttribute('aria-pressed') !== 'true';
                    if (pressed && this.kind === 'choice')
                        this.parentElement?.querySelectorAll(':scope > renrira-chip').forEach(c => c.setAttribute('aria-pressed', 'false'));
                    this.setAttribute('aria-pressed', String(pressed));
                }
                this.emit('renrira-chip-select');
            });
        }
        // a chip set's type is its chips' type
        get kind() { return (this.closest('renrira-chip-set')?.getAttribute('type') || this.getAttribute('type') || 'action').toLowerCase(); }
        update() {
            if (this.kind === 'choice' || this.kind === 'filter') this.setAttribute('aria-pressed', String(on(this, 'selected')));
            if (this.kind === 'input' && !this.querySelector(':scope > .renrira-chip-delete'))
                this.append(h('button', { type: 'button', className: 'renrira-chip-delete', ariaLabel: 'Remove', textContent: '\u2715' }));
        }
    }

    class ExpansionPanel extends Base {
        constructor() {
            super();
            this.addEventListener('click', e => { if (e.target.closest('[slot=header]')?.parentElement === this) this.toggle(); });
        }
        get open() { return this.hasAttribute('open'); }
        toggle() { this.toggleAttribute('open'); this.emit('renrira-expansion-panel-toggle', this.open); }
    }

    class ButtonToggleGroup extends Base {
        constructor() {
            super();
            this.addEventListener('click', e => {
                const t = e.target.closest('renrira-button-toggle');
                if (!t || t.closest('renrira-button-toggle-group') !== this || on(this, 'disabled') || on(t, 'disabled')) return;
                const toggles = [...this.querySelectorAll('renrira-button-toggle')], selected = !t.hasAttribute('selected');
                if (!selected && on(this, 'mandatory') && toggles.filter(o => o.hasAttribute('selected')).length < 2) return;
                if (selected && !on(this, 'multiple')) toggles.forEach(o => o.removeAttribute('selected'));
                t.toggleAttribute('selected', selected);
                this.emit('renrira-button-toggle-group-change', { value: t.getAttribute('value'), selected });
            });
        }
    }

    class Banner extends Base {
        static attrs = ['dismissed', 'can-dismiss'];
        constructor() {
            super();
            this.addEventListener('click', e => {
                if (!e.target.closest('.renrira-banner-part button')) return;
                this.setAttribute('dismissed', '');
                this.emit('renrira-banner-dismissed');
            });
        }
        update() {
            this.own('renrira-banner-part').replaceChildren(on(this, 'can-dismiss') ? h('button', { type: 'button', ariaLabel: 'Dismiss', textContent: 'close' }) : '');
        }
    }

    class Omnibar extends Base {
        static attrs = ['title-text'];
        update() { this.own('renrira-omnibar-part').textContent = this.getAttribute('title-text') || ''; }
    }

    // omnibar buttons render their own icon button; the element's own click handler (from the markup) does the work
    const iconButton = (icon, label) => class extends Base {
        update() {
            const part = this.own('renrira-icon-part');
            if (!part.firstChild) part.append(h('button', { type: 'button', ariaLabel: label, textContent: icon }));
        }
    };

    class AppLauncherButton extends iconButton('apps', 'Apps') {
        constructor() {
            super();
            this._options = [];
            this.addEventListener('click', async e => {
                const o = e.target.closest('.renrira-popup [data-index]');
                if (o) {
                    this.closePopup();
                    return this.emit('renrira-app-launcher-select', this._options[o.dataset.index]);
                }
                if (!e.target.closest('.renrira-icon-part button')) return;
                if (this._open) return this.closePopup();
                this._options = (await this.getOptions?.()) || [];
                this.openPopup();
            });
        }
        focusFirst() { this.querySelector('.renrira-popup [data-index]')?.focus(); }
        update() {
            super.update();
            const list = this.own('renrira-popup');
            list.hidden = !this._open;
            list.replaceChildren(...this._options.map((o, i) => option(o.label, i, { tabIndex: 0 })));
            if (this._open) place(list, this);
        }
    }

    class Avatar extends Base {
        static attrs = ['text', 'letter-count'];
        update() {
            const words = (this.getAttribute('text') || '').trim().split(/\s+/);
            this.own('renrira-avatar-part').textContent = words.slice(0, +this.getAttribute('letter-count') || 2).map(w => w.charAt(0).toUpperCase()).join('');
        }
    }

    class Backdrop extends Base {
        fadeIn() { this.hidden = false; }
        fadeOut() { this.hidden = true; }
    }

    const elements = {
        'renrira-dialog': Dialog, 'renrira-toast': Toast, 'renrira-busy-indicator': BusyIndicator,
        'renrira-select': Select, 'renrira-autocomplete': AutoComplete, 'renrira-drawer': Drawer, 'renrira-tab-bar': TabBar,
        'renrira-view-switcher': ViewSwitcher, 'renrira-stepper': Stepper, 'renrira-datepicker': DatePicker, 'renrira-calendar': Calendar,
        'renrira-color-picker': ColorPicker, 'renrira-chip': Chip, 'renrira-expansion-panel': ExpansionPanel,
        'renrira-button-toggle-group': ButtonToggleGroup, 'renrira-banner': Banner, 'renrira-omnibar': Omnibar,
        'renrira-omnibar-menu-button': iconButton('menu', 'Menu'), 'renrira-omnibar-help-button': iconButton('help', 'Help'),
        'renrira-omnibar-app-launcher-button': AppLauncherButton, 'renrira-avatar': Avatar, 'renrira-backdrop': Backdrop,
    };
    // the rest only show their children: native inputs and buttons inside them do the work
    ['accordion', 'badge', 'button', 'button-toggle', 'card', 'checkbox', 'chip-set', 'divider', 'fab', 'icon-button', 'inline-message',
        'label-value', 'linear-progress', 'list', 'list-item', 'menu', 'open-icon', 'progress-spinner', 'radio', 'scaffold', 'skeleton',
        'switch', 'tab', 'text-field', 'toolbar', 'view'].forEach(name => { elements['renrira-' + name] = class extends Base { }; });
    for (const [name, cls] of Object.entries(elements)) if (!customElements.get(name)) customElements.define(name, cls);
})();
