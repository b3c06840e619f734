/*
 * Stand-in for mapbox-gl JS, Mapbox's map renderer. The real one draws only with Mapbox's online styles and
 * tiles, which can't be reached here. Written from what MapBox.Blazor's mapboxJsInterop.js and its C# call on
 * mapbox-gl objects, nothing more. It draws no map: the container gets an empty canvas container, and the
 * elements of markers, open popups and controls (markers and popups are placed by a plain Web Mercator projection).
 * It keeps the camera, sources (with their data), layers, images, markers, popups, controls and handlers,
 * fires 'style.load' then 'load' after construction, and the move and zoom events when the camera changes.
 * For checking from the page: every map is in mapboxgl._maps, and map._state() gives its kept state as plain JSON.
 * Load it with a classic <script> tag before the app uses MapBox.Blazor.
 */
(function () {
    'use strict';

    const TILE_SIZE = 512;
    const MAX_LATITUDE = 85.051129;
    const STYLE_LOAD_DELAY = 100;
    const LOAD_DELAY = 300;
    const HANDLERS = ['boxZoom', 'doubleClickZoom', 'dragPan', 'dragRotate', 'keyboard', 'scrollZoom', 'touchPitch', 'touchZoomRotate'];
    const maps = [];

    const clamp = (value, min, max) => Math.min(Math.max(value, min), max);

    function project(lngLat, worldSize) {
        const lat = clamp(lngLat.lat, -MAX_LATITUDE, MAX_LATITUDE) * Math.PI / 180;
        return {
            x: (lngLat.lng + 180) / 360 * worldSize,
            y: (Math.PI - Math.log(Math.tan(Math.PI / 4 + lat / 2))) / (2 * Math.PI) * worldSize
        };
    }

    function unproject(x, y, worldSize) {
        const n = Math.PI - 2 * Math.PI * y / worldSize;
        return new LngLat(x / worldSize * 360 - 180, Math.atan(Math.sinh(n)) * 180 / Math.PI);
    }

    class LngLat {
        constructor(lng, lat) {
            this.lng = lng;
            this.lat = lat;
        }
        toArray() {
            return [this.lng, this.lat];
        }
        static convert(value) {
            if (value instanceof LngLat) return value;
            if (Array.isArray(value)) return new LngLat(Number(value[0]), Number(value[1]));
            if (value && typeof value === 'object') return new LngLat(Number(value.lng ?? value.lon), Number(value.lat));
            throw new Error('Invalid LngLat: ' + JSON.stringify(value));
        }
    }

    class LngLatBounds {
        constructor(sw, ne) {
            this._sw = LngLat.convert(sw);
            this._ne = LngLat.convert(ne);
        }
        toArray() {
            return [this._sw.toArray(), this._ne.toArray()];
        }
        static convert(value) {
            return value instanceof LngLatBounds ? value : new LngLatBounds(value[0], value[1]);
        }
    }

    class MercatorCoordinate {
        constructor(x, y, z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        toLngLat() {
            return unproject(this.x, this.y, 1);
        }
        static fromLngLat(lngLatLike, altitude = 0) {
            const point = project(LngLat.convert(lngLatLike), 1);
            return new MercatorCoordinate(point.x, point.y, altitude / 40075016.686);
        }
    }

    class FreeCameraOptions {
        constructor(position) {
            this.position = position;
        }
        lookAtPoint(lngLatLike) {
            this._lookAt = LngLat.convert(lngLatLike);
        }
        setPitchBearing(pitch, bearing) {
            this._pitch = pitch;
            this._bearing = bearing;
        }
    }

    class Evented {
        constructor() {
            this._listeners = {};
        }
        on(type, listener) {
            (this._listeners[type] ??= []).push(listener);
            return this;
        }
        off(type, listener) {
            this._listeners[type] = (this._listeners[type] ?? []).filter(l => l !== listener);
            return this;
        }
        fire(type, data = {}) {
            const event = { type, target: this, ...data };
            for (const listener of [...(this._listeners[type] ?? [])]) {
                listener.call(this, event);
            }
            return this;
        }
        _error(message) {
            // mapbox-gl reports these as 'error' events, logged when nobody listens
            if (this._listeners.error?.length) this.fire('error', { error: new Error(message) });
            else console.error(message);
            return this;
        }
    }

    class Handler {
        constructor(enabled) {
            this._enabled = enabled;
        }
        enable() {
            this._enabled = true;
        }
        disable() {
            this._enabled = false;
        }
        isEnabled() {
            return this._enabled;
        }
    }

    class Source {
        constructor(id, specification) {
            this.id = id;
            this.type = specification.type;
            this._specification = specification;
            this._data = specification.data;
        }
        setData(data) {
            this._data = data;
            return this;
        }
    }

    class Control {
        constructor(className, options) {
            this._className = className;
            this.options = options;
        }
        onAdd(map) {
            this._map = map;
            this._container = document.createElement('div');
            this._container.className = 'mapboxgl-ctrl ' + this._className;
            return this._container;
        }
        onRemove() {
            this._container?.remove();
            this._map = undefined;
        }
    }

    class NavigationControl extends Control {
        constructor(options = {}) {
            super('mapboxgl-ctrl-group', { showCompass: true, showZoom: true, visualizePitch: false, ...options });
        }
    }

    class FullscreenControl extends Control {
        constructor(options = {}) {
            super('mapboxgl-ctrl-group', options);
        }
    }

    class ScaleControl extends Control {
        constructor(options = {}) {
            super('mapboxgl-ctrl-scale', { maxWidth: 100, unit: 'metric', ...options });
        }
    }

    class Popup extends Evented {
        constructor(options = {}) {
            super();
            this.options = { closeButton: true, closeOnClick: true, maxWidth: '240px', ...options };
            this._html = '';
        }
        setHTML(html) {
            this._html = html ?? '';
            if (this._content) this._content.innerHTML = this._html;
            return this;
        }
        setLngLat(lngLatLike) {
            this._lngLat = LngLat.convert(lngLatLike);
            this._map?._place();
            return this;
        }
        isOpen() {
            return !!this._map;
        }
        addTo(map) {
            if (this._map) this.remove();
            this._map = map;
            this._element = document.createElement('div');
            this._element.className = ('mapboxgl-popup ' + (this.options.className ?? '')).trim();
            this._element.style.position = 'absolute';
            this._element.style.maxWidth = this.options.maxWidth;
            this._content = document.createElement('div');
            this._content.className = 'mapboxgl-popup-content';
            this._content.innerHTML = this._html;
            if (this.options.closeButton) {
                const close = document.createElement('button');
                close.type = 'button';
                close.className = 'mapboxgl-popup-close-button';
                close.textContent = '\u00d7';
                close.addEventListener('click', () => this.remove());
                this._content.prepend(close);
            }
            this._element.appendChild(this._content);
            map._container.appendChild(this._element);
            map._popups.push(this);
            map._place();
            this.fire('open');
            return this;
        }
        remove() {
            if (!this._map) return this;
            this._map._popups = this._map._popups.filter(p => p !== this);
            this._element.remove();
            this._element = this._content = undefined;
            this._map = undefined;
            this.fire('close');
            return this;
        }
    }

    class Marker {
        constructor(options = {}) {
            this.options = options;
            this._element = options.element ?? document.createElement('div');
            this._element.classList.add('mapboxgl-marker');
            if (options.className) this._element.classList.add(...options.className.split(' ').filter(c => c));
            if (!options.element) {
                this._element.style.width = this._element.style.height = '20px';
                this._element.style.borderRadius = '50%';
                this._element.style.background = options.color ?? '#3FB1CE';
            }
            this._element.style.position = 'absolute';
            this._rotation = options.rotation ?? 0;
            this._element.addEventListener('click', () => this._popup && this.togglePopup());
        }
        setLngLat(lngLatLike) {
            this._lngLat = LngLat.convert(lngLatLike);
            if (this._popup?.isOpen()) this._popup.setLngLat(this._lngLat);
            this._map?._place();
            return this;
        }
        setRotation(rotation) {
            this._rotation = rotation ?? 0;
            this._map?._place();
            return this;
        }
        setPopup(popup) {
            this._popup?.remove();
            this._popup = popup;
            return this;
        }
        getPopup() {
            return this._popup;
        }
        togglePopup() {
            if (!this._popup || !this._map) return this;
            if (this._popup.isOpen()) this._popup.remove();
            else this._popup.setLngLat(this._lngLat).addTo(this._map);
            return this;
        }
        addTo(map) {
            this.remove();
            this._map = map;
            map._markers.push(this);
            map._container.appendChild(this._element);
            map._place();
            return this;
        }
        remove() {
            if (!this._map) return this;
            this._map._markers = this._map._markers.filter(m => m !== this);
            this._element.remove();
            this._popup?.remove();
            this._map = undefined;
            return this;
        }
    }

    class Map extends Evented {
        constructor(options = {}) {
            super();
            const container = typeof options.container === 'string' ? document.getElementById(options.container) : options.container;
            if (!container) throw new Error(`Container '${options.container}' not found.`);

            this._options = options;
            this._container = container;
            container.classList.add('mapboxgl-map');
            container.style.position = 'relative';
            container.style.overflow = 'hidden';
            this._canvasContainer = document.createElement('div');
            this._canvasContainer.className = 'mapboxgl-canvas-container';
            this._controlContainer = document.createElement('div');
            this._controlContainer.className = 'mapboxgl-control-container';
            container.append(this._canvasContainer, this._controlContainer);

            this._style = options.style;
            this._styleLoaded = false;
            this._loaded = false;
            this._sources = {};
            this._layers = [];
            this._images = {};
            this._markers = [];
            this._popups = [];
            this._controls = [];
            this._minZoom = options.minZoom ?? 0;
            this._maxZoom = options.maxZoom ?? 22;
            this._minPitch = options.minPitch ?? 0;
            this._maxPitch = options.maxPitch ?? 85;
            this._center = LngLat.convert(options.center ?? [0, 0]);
            this._zoom = clamp(options.zoom ?? 0, this._minZoom, this._maxZoom);
            this._pitch = clamp(options.pitch ?? 0, this._minPitch, this._maxPitch);
            this._bearing = options.bearing ?? 0;
            for (const name of HANDLERS) {
                this[name] = new Handler(options.interactive !== false && options[name] !== false);
            }
            if (options.bounds) {
                Object.assign(this, this._fit(LngLatBounds.convert(options.bounds), options.fitBoundsOptions ?? {}));
            }

            maps.push(this);
            this._timers = [
                setTimeout(() => { this._styleLoaded = true; this.fire('style.load'); }, STYLE_LOAD_DELAY),
                setTimeout(() => { this._loaded = true; this.fire('load'); }, LOAD_DELAY)
            ];
        }

        // --- state ---
        loaded() {
            return this._loaded;
        }
        isStyleLoaded() {
            return this._styleLoaded;
        }
        setStyle(style) {
            this._style = style;
            this._styleLoaded = false;
            this._timers.push(setTimeout(() => { this._styleLoaded = true; this.fire('style.load'); }, STYLE_LOAD_DELAY));
            return this;
        }
        resize() {
            this._place();
            this.fire('resize');
            return this;
        }
        remove() {
            this._timers.forEach(clearTimeout);
            [...this._markers].forEach(m => m.remove());
            [...this._popups].forEach(p => p.remove());
            [...this._controls].forEach(c => this.removeControl(c));
            this._canvasContainer.remove();
            this._controlContainer.remove();
            this._container.classList.remove('mapboxgl-map');
            maps.splice(maps.indexOf(this), 1);
            this._removed = true;
            this.fire('remove');
        }

        // --- sources, layers, images ---
        addSource(id, source) {
            if (this._sources[id]) throw new Error(`There is already a source with ID "${id}".`);
            this._sources[id] = new Source(id, source);
            return this;
        }
        getSource(id) {
            return this._sources[id];
        }
        removeSource(id) {
            const user = this._layers.find(l => l.source === id);
            if (user) return this._error(`Source "${id}" cannot be removed while layer "${user.id}" is using it.`);
            if (!this._sources[id]) return this._error(`There is no source with ID "${id}".`);
            delete this._sources[id];
            return this;
        }
        addLayer(layer, beforeId) {
            if (this.getLayer(layer.id)) return this._error(`Layer with id "${layer.id}" already exists on this map.`);
            if (layer.type !== 'custom' && !this._sources[layer.source]) return this._error(`Source "${layer.source}" not found for layer "${layer.id}".`);
            const index = beforeId ? this._layers.findIndex(l => l.id === beforeId) : -1;
            this._layers.splice(index < 0 ? this._layers.length : index, 0, layer);
            if (layer.type === 'custom') layer.onAdd?.(this, null);
            return this;
        }
        getLayer(id) {
            return this._layers.find(l => l.id === id);
        }
        removeLayer(id) {
            const layer = this.getLayer(id);
            if (!layer) return this._error(`Cannot remove non-existing layer "${id}".`);
            this._layers = this._layers.filter(l => l !== layer);
            if (layer.type === 'custom') layer.onRemove?.(this, null);
            return this;
        }
        loadImage(url, callback) {
            const image = new Image();
            image.onload = () => callback(null, image);
            image.onerror = () => callback(new Error(`Could not load image ${url}`));
            image.src = url;
        }
        addImage(id, image, options) {
            if (this._images[id]) return this._error(`An image named "${id}" already exists.`);
            this._images[id] = { image, options };
            return this;
        }
        hasImage(id) {
            return !!this._images[id];
        }
        removeImage(id) {
            delete this._images[id];
            return this;
        }

        // --- controls ---
        addControl(control, position) {
            this._controlContainer.appendChild(control.onAdd(this));
            control._position = position ?? 'top-right';
            this._controls.push(control);
            return this;
        }
        removeControl(control) {
            this._controls = this._controls.filter(c => c !== control);
            control.onRemove(this);
            return this;
        }

        // --- camera ---
        getZoom() {
            return this._zoom;
        }
        getPitch() {
            return this._pitch;
        }
        getBearing() {
            return this._bearing;
        }
        getMinZoom() {
            return this._minZoom;
        }
        setMinZoom(zoom) {
            this._minZoom = zoom ?? 0;
            this._zoom = Math.max(this._zoom, this._minZoom);
            return this;
        }
        getMaxZoom() {
            return this._maxZoom;
        }
        setMaxZoom(zoom) {
            this._maxZoom = zoom ?? 22;
            this._zoom = Math.min(this._zoom, this._maxZoom);
            return this;
        }
        getMinPitch() {
            return this._minPitch;
        }
        setMinPitch(pitch) {
            this._minPitch = pitch ?? 0;
            this._pitch = Math.max(this._pitch, this._minPitch);
            return this;
        }
        getMaxPitch() {
            return this._maxPitch;
        }
        setMaxPitch(pitch) {
            this._maxPitch = pitch ?? 85;
            this._pitch = Math.min(this._pitch, this._maxPitch);
            return this;
        }
        jumpTo(options) {
            return this._move(options);
        }
        easeTo(options) {
            return this._move(options);
        }
        fitBounds(bounds, options = {}) {
            return this._move(this._fit(LngLatBounds.convert(bounds), options ?? {}));
        }
        getBounds() {
            const worldSize = TILE_SIZE * 2 ** this._zoom;
            const center = project(this._center, worldSize);
            const { width, height } = this._size();
            return new LngLatBounds(
                unproject(center.x - width / 2, center.y + height / 2, worldSize),
                unproject(center.x + width / 2, center.y - height / 2, worldSize));
        }
        getFreeCameraOptions() {
            return new FreeCameraOptions(MercatorCoordinate.fromLngLat(this._center));
        }
        setFreeCameraOptions(options) {
            return this._move({
                center: options._lookAt ?? options.position?.toLngLat(),
                pitch: options._pitch,
                bearing: options._bearing
            });
        }

        // --- stand-in's own ---
        _size() {
            return { width: this._container.clientWidth || TILE_SIZE, height: this._container.clientHeight || TILE_SIZE };
        }
        _fit(bounds, options) {
            const padding = typeof options.padding === 'number'
                ? { top: options.padding, bottom: options.padding, left: options.padding, right: options.padding }
                : { top: 0, bottom: 0, left: 0, right: 0, ...options.padding };
            const sw = project(bounds._sw, TILE_SIZE);
            const ne = project(bounds._ne, TILE_SIZE);
            const { width, height } = this._size();
            const scaleX = Math.max(width - padding.left - padding.right, 1) / Math.max(Math.abs(ne.x - sw.x), 1e-9);
            const scaleY = Math.max(height - padding.top - padding.bottom, 1) / Math.max(Math.abs(ne.y - sw.y), 1e-9);
            return {
                _center: unproject((sw.x + ne.x) / 2, (sw.y + ne.y) / 2, TILE_SIZE),
                _zoom: clamp(Math.log2(Math.min(scaleX, scaleY)), this._minZoom, Math.min(options.maxZoom ?? this._maxZoom, this._maxZoom)),
                _bearing: options.bearing ?? 0,
                _pitch: clamp(options.pitch ?? this._pitch, this._minPitch, this._maxPitch)
            };
        }
        _move(options) {
            // accepts camera options (center, zoom, pitch, bearing) or the result of _fit
            const zoomBefore = this._zoom;
            const center = options._center ?? options.center;
            const zoom = options._zoom ?? options.zoom;
            const pitch = options._pitch ?? options.pitch;
            const bearing = options._bearing ?? options.bearing;
            if (center != null) this._center = LngLat.convert(center);
            if (zoom != null) this._zoom = clamp(zoom, this._minZoom, this._maxZoom);
            if (pitch != null) this._pitch = clamp(pitch, this._minPitch, this._maxPitch);
            if (bearing != null) this._bearing = bearing;
            this._place();
            const zoomed = this._zoom !== zoomBefore;
            this._timers.push(setTimeout(() => {
                if (this._removed) return;
                this.fire('movestart');
                if (zoomed) this.fire('zoomstart');
                this.fire('move');
                if (zoomed) this.fire('zoom');
                if (zoomed) this.fire('zoomend');
                this.fire('moveend');
            }));
            return this;
        }
        _place() {
            const worldSize = TILE_SIZE * 2 ** this._zoom;
            const center = project(this._center, worldSize);
            const { width, height } = this._size();
            const place = (element, lngLat, rotation) => {
                if (!element || !lngLat) return;
                const point = project(lngLat, worldSize);
                const x = point.x - center.x + width / 2;
                const y = point.y - center.y + height / 2;
                element.style.left = '0';
                element.style.top = '0';
                element.style.transform = `translate(${x.toFixed(1)}px, ${y.toFixed(1)}px) translate(-50%, -50%) rotate(${rotation ?? 0}deg)`;
            };
            this._markers.forEach(m => place(m._element, m._lngLat, m._rotation));
            this._popups.forEach(p => place(p._element, p._lngLat));
        }
        _state() {
            return JSON.parse(JSON.stringify({
                style: this._style,
                styleLoaded: this._styleLoaded,
                loaded: this._loaded,
                center: this._center.toArray(),
                zoom: this._zoom,
                pitch: this._pitch,
                bearing: this._bearing,
                zoomRange: [this._minZoom, this._maxZoom],
                pitchRange: [this._minPitch, this._maxPitch],
                bounds: this.getBounds().toArray(),
                sources: Object.fromEntries(Object.values(this._sources).map(s => [s.id, { type: s.type, data: s._data }])),
                layers: this._layers,
                images: Object.keys(this._images),
                markers: this._markers.map(m => ({
                    lngLat: m._lngLat?.toArray(),
                    rotation: m._rotation,
                    className: m._element.className,
                    popup: m._popup ? { html: m._popup._html, open: m._popup.isOpen() } : null
                })),
                popups: this._popups.map(p => ({ lngLat: p._lngLat?.toArray(), html: p._html })),
                controls: this._controls.map(c => ({ type: c.constructor.name, options: c.options, position: c._position })),
                handlers: Object.fromEntries(HANDLERS.map(h => [h, this[h].isEnabled()]))
            }));
        }
    }

    window.mapboxgl = {
        accessToken: null,
        supported: () => true,
        Map,
        Marker,
        Popup,
        NavigationControl,
        FullscreenControl,
        ScaleControl,
        LngLatBounds,
        MercatorCoordinate,
        _maps: maps
    };
})();
