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
