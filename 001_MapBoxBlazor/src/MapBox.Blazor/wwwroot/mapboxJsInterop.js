// MapBox.Blazor's JS interop, imported by MapBoxJsInterop as ./_content/MapBox.Blazor/mapboxJsInterop.js.
// Works on the global `mapboxgl` (mapbox-gl JS), which the host page loads with a script tag.

/** containerId -> { map, element, interop, view, controls, added } */
const maps = {};
/** marker id -> { containerId, marker, popup } (popup as sent by MapBoxMarker, with its dotnetRef) */
const markers = {};
/** 3d layer id -> { containerId, options, latLng, rotation, label } */
const models = {};

/** mapbox-gl event -> name handled by MapBoxView.EventCallback */
const viewEvents = {
    'style.load': 'styleload',
    dragstart: 'dragstart',
    drag: 'drag',
    dragend: 'dragend',
    movestart: 'movestart',
    move: 'move',
    moveend: 'moveend',
    zoomstart: 'zoomstart',
    zoom: 'zoom',
    zoomend: 'zoomend'
};

/** Copies an object sent by .NET without its null members, which mapbox-gl would take as values */
function clean(value) {
    return Object.fromEntries(Object.entries(value ?? {}).filter(([, v]) => v !== null && v !== undefined));
}

function getEntry(containerId) {
    const entry = maps[containerId];
    if (!entry) {
        throw new Error(`No map was created in container '${containerId}'.`);
    }
    return entry;
}

function getMap(containerId) {
    return getEntry(containerId).map;
}

function notify(entry, eventName, data) {
    entry.view?.invokeMethodAsync('EventCallback', eventName, data);
}

function addControl(entry, key, control) {
    removeTrackedControl(entry, key);
    entry.map.addControl(control);
    entry.added.add(control);
    entry.controls[key] = control;
    return control;
}

function removeTrackedControl(entry, key) {
    const control = entry.controls[key];
    delete entry.controls[key];
    if (control && entry.added.delete(control)) {
        entry.map.removeControl(control);
    }
}

function createPopup(popup) {
    const html = popup.content || document.getElementById(popup.htmlContentId)?.innerHTML || '';
    return new mapboxgl.Popup(clean(popup.options)).setHTML(html);
}

/**
 * Called from popup HTML: window.mapboxJsInterop.customPopupEvent('markerId', 'event', 'data').
 * Hands the event to the popup's MapBoxPopup.CustomPopupEvent.
 */
function customPopupEvent(id, eventName, data) {
    const entry = markers[id] ?? Object.values(markers).find(m => m.popup?.htmlContentId === id);
    if (!entry?.popup?.dotnetRef) {
        console.warn(`No popup found for '${id}'.`);
        return;
    }
    return entry.popup.dotnetRef.invokeMethodAsync('CustomPopupEvent', eventName, data);
}

window.mapboxJsInterop = Object.assign(window.mapboxJsInterop ?? {}, { customPopupEvent });

export function initialize(token) {
    if (typeof mapboxgl === 'undefined') {
        throw new Error('mapbox-gl is not loaded: add its script to the page.');
    }
    mapboxgl.accessToken = token;
}

export function isMapboxGlSupported() {
    return typeof mapboxgl.supported === 'function' ? mapboxgl.supported() : true;
}

/**
 * Creates the map in the element with id containerId, or puts back the one kept for that container (allowReuse).
 * interop (MapBoxJsInterop) is told OnMapLoaded, view (MapBoxView) gets the map events through EventCallback.
 */
export function createMap(containerId, options, allowReuse, interop, view) {
    const host = document.getElementById(containerId);
    if (!host) {
        throw new Error(`Map container '${containerId}' not found.`);
    }

    let entry = maps[containerId];
    if (entry && allowReuse) {
        host.appendChild(entry.element);
        entry.interop = interop;
        entry.view = view;
        entry.map.resize();
        if (entry.map.loaded()) {
            setTimeout(() => interop.invokeMethodAsync('OnMapLoaded', containerId));
        }
        return entry.map;
    }
    if (entry) {
        removeMap(containerId, false);
    }

    const { access_token: accessToken, ...mapOptions } = clean(options);
    if (accessToken) {
        mapboxgl.accessToken = accessToken;
    }

    const element = document.createElement('div');
    element.style.width = '100%';
    element.style.height = '100%';
    host.appendChild(element);

    const map = new mapboxgl.Map({ ...mapOptions, container: element });
    entry = maps[containerId] = { map, element, interop, view, controls: {}, added: new Set() };

    map.on('load', () => {
        entry.interop.invokeMethodAsync('OnMapLoaded', containerId);
        notify(entry, 'load', null);
    });
    for (const [mapboxEvent, eventName] of Object.entries(viewEvents)) {
        map.on(mapboxEvent, () => notify(entry, eventName, null));
    }

    return map;
}

/**
 * Removes the map of a container; with allowReuse the map is only taken out of the page and kept for the next createMap.
 */
export function removeMap(containerId, allowReuse) {
    const entry = maps[containerId];
    if (!entry) {
        return;
    }

    entry.element.remove();
    if (allowReuse) {
        entry.view = null;
        return;
    }

    entry.map.remove();
    delete maps[containerId];
    for (const [id, marker] of Object.entries(markers)) {
        if (marker.containerId === containerId) delete markers[id];
    }
    for (const [id, model] of Object.entries(models)) {
        if (model.containerId === containerId) delete models[id];
    }
}

export function addFullscreenControl(containerId) {
    return addControl(getEntry(containerId), 'fullscreen', new mapboxgl.FullscreenControl());
}

export function removeFullscreenControl(containerId) {
    removeTrackedControl(getEntry(containerId), 'fullscreen');
}

export function addNavigationControl(containerId, showCompass, showZoom, visualizePitch) {
    return addControl(getEntry(containerId), 'navigation', new mapboxgl.NavigationControl({ showCompass, showZoom, visualizePitch }));
}

export function removeNavigationControl(containerId) {
    removeTrackedControl(getEntry(containerId), 'navigation');
}

export function addScaleControl(containerId, maxWidth, unit) {
    return addControl(getEntry(containerId), 'scale-' + unit, new mapboxgl.ScaleControl({ maxWidth, unit }));
}

export function removeScaleControl(containerId, unit) {
    removeTrackedControl(getEntry(containerId), 'scale-' + unit);
}

/** Removes a control returned by one of the add...Control functions, if it is still on the map */
export function removeControl(containerId, control) {
    const entry = maps[containerId];
    if (!entry || !entry.added.delete(control)) {
        return;
    }
    for (const [key, value] of Object.entries(entry.controls)) {
        if (value === control) delete entry.controls[key];
    }
    entry.map.removeControl(control);
}

export function safeRemoveLayer(containerId, layerId) {
    const map = maps[containerId]?.map;
    if (map?.getLayer(layerId)) {
        map.removeLayer(layerId);
    }
}

export function safeRemoveSource(containerId, sourceName) {
    const map = maps[containerId]?.map;
    if (map?.getSource(sourceName)) {
        map.removeSource(sourceName);
    }
}

/**
 * Adds a MapBoxLayer3d as a custom layer. The model (threeDOptions: obj, type, scale, units...) is not drawn:
 * no 3D renderer is part of MapBox.Blazor. The layer keeps its place, rotation and label, and tells
 * MapBoxLayer3d.OnModelLoaded once it is on the map.
 */
export function addLayer3d(containerId, layer, dotNetRef) {
    const map = getMap(containerId);
    const options = clean(layer.options);
    models[options.id] = {
        containerId,
        options: layer.threeDOptions,
        latLng: layer.latLng,
        rotation: layer.rotation,
        label: null
    };

    if (!(options.maxzoom > 0)) {
        delete options.maxzoom;
    }
    map.addLayer({
        ...options,
        onAdd: () => dotNetRef.invokeMethodAsync('OnModelLoaded'),
        render: () => { }
    });
}

export function setModelCoords(id, latLng) {
    const model = models[id];
    if (!model) return;
    model.latLng = latLng;
    model.label?.setLngLat(latLng);
}

export function setModelRotation(id, rotation) {
    const model = models[id];
    if (!model) return;
    model.rotation = rotation;
}

/** Shows the HTML of the element popupId (a MapBoxPopup's content) as the model's label */
export function setModelLabel(id, popupId) {
    const model = models[id];
    if (!model || !model.latLng) return;
    const html = document.getElementById(popupId)?.innerHTML ?? '';
    model.label ??= new mapboxgl.Popup({ closeButton: false, closeOnClick: false });
    model.label.setLngLat(model.latLng).setHTML(html).addTo(getMap(model.containerId));
}

export function removeModel(id) {
    const model = models[id];
    if (!model) return;
    model.label?.remove();
    safeRemoveLayer(model.containerId, id);
    delete models[id];
}

export function addImage(containerId, id, url) {
    const map = getMap(containerId);
    return new Promise((resolve, reject) => map.loadImage(url, (error, image) => {
        if (error) {
            reject(error);
            return;
        }
        if (!map.hasImage(id)) {
            map.addImage(id, image);
        }
        resolve();
    }));
}

export function removeImage(containerId, id) {
    const map = maps[containerId]?.map;
    if (map?.hasImage(id)) {
        map.removeImage(id);
    }
}

/**
 * Adds a MapBoxMarker (element of class elementClassName or with iconUrl, else mapbox-gl's own marker)
 * with its popup, and returns the mapboxgl.Marker.
 */
export function addMarker(containerId, marker) {
    const map = getMap(containerId);
    const options = clean(marker.options);

    if (marker.elementClassName || marker.iconUrl) {
        const element = document.createElement('div');
        if (marker.elementClassName) {
            element.className = marker.elementClassName;
        }
        if (marker.iconUrl) {
            element.style.backgroundImage = `url("${marker.iconUrl}")`;
        }
        options.element = element;
    }

    const mapboxMarker = new mapboxgl.Marker(options);
    if (marker.latLng) {
        mapboxMarker.setLngLat(marker.latLng);
    }
    if (marker.popup) {
        mapboxMarker.setPopup(createPopup(marker.popup));
    }
    mapboxMarker.addTo(map);

    markers[marker.id] = { containerId, marker: mapboxMarker, popup: marker.popup };
    return mapboxMarker;
}

/** Calls MapBoxView.EventCallback('animationframe', timestamp) on the next frame */
export function requestMapboxAnimationFrame(view) {
    requestAnimationFrame(timestamp => view.invokeMethodAsync('EventCallback', 'animationframe', timestamp));
}

/** Places the camera at position (lng, lat) and altitude (meters), looking at lookAt, else with pitch and bearing */
export function setFreeCameraPosition(containerId, options) {
    const map = getMap(containerId);
    const camera = map.getFreeCameraOptions();

    if (options.position) {
        camera.position = mapboxgl.MercatorCoordinate.fromLngLat(options.position, options.altitude ?? 0);
    }
    if (options.lookAt) {
        camera.lookAtPoint(options.lookAt);
    } else {
        camera.setPitchBearing(options.pitch ?? map.getPitch(), options.bearing ?? map.getBearing());
    }
    map.setFreeCameraOptions(camera);
}

/** handlerName: boxZoom, doubleClickZoom, dragPan, dragRotate, keyboard, scrollZoom, touchPitch, touchZoomRotate */
export function enableMapHandler(containerId, handlerName) {
    getMap(containerId)[handlerName]?.enable();
}

export function disableMapHandler(containerId, handlerName) {
    getMap(containerId)[handlerName]?.disable();
}
