// The components' own JS: modals, the QR code, and the glue to the hardware-wallet libraries.

function openModal(id) {
    const modal = document.getElementById(id);
    if (modal) {
        modal.style.display = 'block';
        modal.classList.add('show');
    }
}

function closeModal(id) {
    const modal = document.getElementById(id);
    if (modal) {
        modal.style.display = 'none';
        modal.classList.remove('show');
    }
}

// Draws text as a QR code into the element with this id, replacing what was drawn before.
function setQrCodeValue(text, id) {
    const element = document.getElementById(id);
    if (element) {
        element.innerHTML = '';
        new QRCode(element, { text: text, width: 200, height: 200 });
    }
}

// ---- Hardware wallets. Trezor Connect answers {success, payload} and never throws; the Ledger
// app throws its status text, which is passed on as the rejection of the .NET call.

function trezorCoin(coinNetwork) {
    return coinNetwork === 'Btc' ? 'btc' : 'test';
}

async function ledgerApp() {
    return new Btc({ transport: await TransportWebUSB.create() });
}

// A Ledger message signature {v, r, s} as the base64 of a Bitcoin signed message (compressed key).
function ledgerSignatureToBase64(signature) {
    const hex = (27 + 4 + signature.v).toString(16).padStart(2, '0') + signature.r + signature.s;
    return btoa(String.fromCharCode(...hex.match(/../g).map(h => parseInt(h, 16))));
}

function textToHex(text) {
    return Array.from(new TextEncoder().encode(text), b => b.toString(16).padStart(2, '0')).join('');
}

async function extractManyTrezorPublicKeys(dotnetRef, accountKeyRequestJson, messageKeyRequestJson) {
    const account = JSON.parse(accountKeyRequestJson);
    const message = JSON.parse(messageKeyRequestJson);
    TrezorConnect.manifest({ email: account.UserEmailForManifest, appUrl: location.origin });
    const features = await TrezorConnect.getFeatures();
    if (features.success) {
        const f = features.payload;
        await dotnetRef.invokeMethodAsync('GetTrezorMetaDataCallback', JSON.stringify({
            model: f.model, label: f.label, pin: f.pin_protection, passphrase: f.passphrase_protection,
            version: { major: f.major_version, minor: f.minor_version, patch: f.patch_version, string: `${f.major_version}.${f.minor_version}.${f.patch_version}` }
        }));
    }
    const result = await TrezorConnect.getPublicKey({
        bundle: [{ path: account.KeyPath, coin: trezorCoin(account.CoinNetwork) }, { path: message.KeyPath, coin: trezorCoin(message.CoinNetwork) }]
    });
    if (!result.success) {
        throw new Error(result.payload.error);
    }
    await dotnetRef.invokeMethodAsync('TrezorGetManyPublicKeysCallback', JSON.stringify(result));
}

async function extractTrezorPublicKey(dotnetRef, keyRequestJson) {
    const request = JSON.parse(keyRequestJson);
    TrezorConnect.manifest({ email: request.UserEmailForManifest, appUrl: location.origin });
    const result = await TrezorConnect.getPublicKey({ path: request.KeyPath, coin: trezorCoin(request.CoinNetwork) });
    await dotnetRef.invokeMethodAsync('TrezorGetPublicKeyCallback', JSON.stringify(result));
}

async function LedgerGetXpubJS(dotnetRef, keyRequestJson) {
    const request = JSON.parse(keyRequestJson);
    const btc = await ledgerApp();
    const xpub = await btc.getWalletXpub({ path: request.KeyPath, xpubVersion: request.CoinNetwork });
    await dotnetRef.invokeMethodAsync('LedgerGetXpubCallback', JSON.stringify({ success: true, xpub: xpub }));
}

async function signTrezorMessage(dotnetRef, signRequestJson) {
    const request = JSON.parse(signRequestJson);
    const result = await TrezorConnect.signMessage({ path: request.path, message: request.message, coin: request.coin });
    await dotnetRef.invokeMethodAsync('TrezorSignMessageCallback', JSON.stringify(result));
}

async function LedgerSignMessageJS(dotnetRef, signRequestJson) {
    const request = JSON.parse(signRequestJson);
    const btc = await ledgerApp();
    const signature = await btc.signMessage(request.KeyPath, textToHex(request.Message));
    await dotnetRef.invokeMethodAsync('LedgerSignMessageCallback', JSON.stringify({ success: true, signature: ledgerSignatureToBase64(signature) }));
}

async function signTrezorMultisig(dotnetRef, inputsJson, outputsJson, coin) {
    const result = await TrezorConnect.signTransaction({ inputs: JSON.parse(inputsJson), outputs: JSON.parse(outputsJson), coin: coin });
    await dotnetRef.invokeMethodAsync('TrezorSignMultisigKeyCallback', JSON.stringify(result));
}

async function LedgerSignMultisigJS(dotnetRef, signRequestJson) {
    const request = JSON.parse(signRequestJson);
    const btc = await ledgerApp();
    const signatures = await btc.signP2SHTransaction({
        inputs: request.Inputs.map(i => [btc.splitTransaction(i.PrevTransaction, true), i.UtxoIndex, i.RedeemScript]),
        associatedKeysets: request.AssociatedKeysets,
        outputScriptHex: request.PartialTxWithOutputs,
        segwit: true
    });
    await dotnetRef.invokeMethodAsync('LedgerSignMultisigCallback', JSON.stringify({ Result: { Success: true, Error: null }, Signatures: signatures }));
}

// The m-of-n public keys of a multisig redeem script (OP_m <33-byte key>... OP_n OP_CHECKMULTISIG).
function multisigFromRedeemScript(redeemScriptHex) {
    const pubkeys = [];
    for (let i = 2; redeemScriptHex.substr(i, 2) === '21'; i += 68) {
        pubkeys.push({ node: redeemScriptHex.substr(i + 2, 66), address_n: [] });
    }
    return { pubkeys: pubkeys, signatures: pubkeys.map(() => ''), m: parseInt(redeemScriptHex.substr(0, 2), 16) - 0x50 };
}

// Shows the wallet address at the key's path on the device; the device's address goes back to .NET.
async function confirmAddressOnDevice(dotnetRef, keySource, addressRequestJson, redeemScriptHex) {
    const request = JSON.parse(addressRequestJson);
    let shown;
    if (keySource === 'Ledger') {
        shown = await (await ledgerApp()).showMultisigAddress(request.serializedPath, redeemScriptHex);
    } else {
        const result = await TrezorConnect.getAddress({
            path: request.serializedPath, showOnTrezor: true, coin: request.address.startsWith('tb1') ? 'test' : 'btc',
            multisig: multisigFromRedeemScript(redeemScriptHex), scriptType: 'SPENDWITNESS'
        });
        if (!result.success) {
            throw new Error(result.payload.error);
        }
        shown = result.payload;
    }
    await dotnetRef.invokeMethodAsync('ConfirmAddressOnDeviceCallback', JSON.stringify(shown));
}
