// Reports to ThirdPartyCookieCheck what the third party cookie check page (its hidden iframe) posts back:
// true when the page could set and read its cookie, false when it could not.
let listener;

export function initialize(dotNetReference, methodName, parentUrl, debugMode) {
    window.removeEventListener('message', listener);
    listener = event => {
        if (event.origin !== parentUrl || typeof event.data !== 'boolean') return;
        if (debugMode) console.log('third party cookies enabled: ' + event.data);
        dotNetReference.invokeMethodAsync(methodName, event.data);
    };
    window.addEventListener('message', listener);
}
