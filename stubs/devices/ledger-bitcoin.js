// Stand-in for the Ledger WebUSB transport and bitcoin app libraries (no Ledger is attached here).
// Each call is answered by the back-end stand-in's device stand-in (Devices.cs), computed from the
// request with the stand-in device's seed; a refusal throws the app's status text, as the library does.
(function () {
    const base = new URL('ledger/', document.currentScript.src).href;
    const call = async (method, params) => {
        const response = await fetch(base + method, { method: 'POST', headers: { 'Content-Type': 'application/json' }, body: JSON.stringify(params) });
        if (!response.ok) {
            throw new Error(await response.text());
        }
        return response.json();
    };

    window.TransportWebUSB = { create: async () => ({ close: async () => { } }) };

    window.Btc = class {
        constructor({ transport }) { this.transport = transport; }
        async getWalletXpub({ path, xpubVersion }) { return (await call('getWalletXpub', { path, xpubVersion })).xpub; }
        signMessage(path, messageHex) { return call('signMessage', { path, messageHex }); }
        splitTransaction(hex, isSegwitSupported) { return { hex, isSegwitSupported }; }
        signP2SHTransaction({ inputs, associatedKeysets, outputScriptHex, segwit }) {
            return call('signP2SHTransaction', { inputs: inputs.map(([tx, index, redeemScript]) => [tx.hex, index, redeemScript]), associatedKeysets, outputScriptHex, segwit });
        }
        showMultisigAddress(path, redeemScript) { return call('showMultisigAddress', { path, redeemScript }); }
    };
})();
