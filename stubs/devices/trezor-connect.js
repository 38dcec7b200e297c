// Stand-in for the Trezor Connect library (no Trezor is attached here). Each call is answered by
// the back-end stand-in's device stand-in (stubs/AssetManagement.Api.Stub/Devices.cs), computed
// from the request with the stand-in device's seed, as {success, payload} like the library.
(function () {
    const base = new URL('trezor/', document.currentScript.src).href;
    const call = (method, params) => fetch(base + method, {
        method: 'POST', headers: { 'Content-Type': 'application/json' }, body: JSON.stringify(params)
    }).then(response => response.json());

    window.TrezorConnect = {
        manifest(manifest) { this.manifestData = manifest; },
        getFeatures: () => call('getFeatures', {}),
        getPublicKey: params => call('getPublicKey', params),
        signMessage: params => call('signMessage', params),
        signTransaction: params => call('signTransaction', params),
        getAddress: params => call('getAddress', params)
    };
})();
