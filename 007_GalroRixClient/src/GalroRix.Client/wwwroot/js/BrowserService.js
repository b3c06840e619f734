// The browser functions that BrowserService, the browser's IDeviceSettings and the pages call through IJSRuntime.

export function getDimensions() {
    return { width: window.innerWidth, height: window.innerHeight };
}

export function isDarkMode() {
    return window.matchMedia('(prefers-color-scheme: dark)').matches;
}

// Not a phone: desktops and tablets have no "Mobi" in their user agent.
export function isTablet() {
    return !/Mobi/.test(navigator.userAgent);
}

export function arePushNotificationsAllowed() {
    return 'Notification' in window && Notification.permission === 'granted';
}

export function playLandingPageVideo(id) {
    document.getElementById(id)?.play()?.catch(() => { });
}

export function scrollToElement(id, offset) {
    const element = document.getElementById(id);
    if (element) {
        window.scrollTo({ top: element.getBoundingClientRect().top + window.scrollY + offset, behavior: 'smooth' });
    }
}

export function scrollIntoView(id) {
    document.getElementById(id)?.scrollIntoView({ behavior: 'smooth' });
}

// Adds a query parameter to the requests sent to the OIDC provider, read by the sign-out request.
export function placeExtraQueryParams(name, value) {
    const settings = window.AuthenticationService.instance._userManager.settings;
    settings.extraQueryParams = { ...settings.extraQueryParams, [name]: value };
}

Object.assign(window, { getDimensions, isDarkMode, isTablet, arePushNotificationsAllowed, playLandingPageVideo, scrollToElement, scrollIntoView, placeExtraQueryParams });
