// The browser side of the pE framework: what its components call through IJSRuntime.
window.pE_Common = {
    debug: false,
    setDebugMode: (enabled) => { window.pE_Common.debug = !!enabled; }
};

window.pE_Web = {
    registerWebViewReadyCallback: (ref) => ref.invokeMethodAsync('OnWebViewReady'),
    initialize: () => navigator.userAgent,
    setRtl: (rtl) => { document.documentElement.dir = rtl ? 'rtl' : 'ltr'; },
    storage: {
        get: (key) => localStorage.getItem(key),
        set: (key, value) => localStorage.setItem(key, value),
        remove: (key) => localStorage.removeItem(key)
    },
    openUrl: (url) => { window.open(url, '_blank', 'noopener'); },
    copyText: (text) => navigator.clipboard.writeText(text),
    shareText: async (title, text) => {
        if (navigator.share) await navigator.share({ title: title, text: text });
        else await navigator.clipboard.writeText(text);
    },
    // Blazor numbers the tab's history entries of this app in history.state._index: back stays in
    // the app where an earlier page of it is there, and otherwise goes to the start page.
    back: () => history.state?._index > 0 ? history.back() : Blazor.navigateTo('/'),
    exit: () => window.close(),
    // A browser has no device back button: Escape asks the app to go back.
    registerBack: (ref) => {
        window.pE_Web._backRef = ref;
        if (window.pE_Web._backKey) return;
        window.pE_Web._backKey = (e) => {
            if (e.key === 'Escape' && window.pE_Web._backRef) window.pE_Web._backRef.invokeMethodAsync('HandleNativeBack', history.length > 1);
        };
        document.addEventListener('keydown', window.pE_Web._backKey);
    },
    cloudConnectivity: {
        init: (ref) => {
            window.pE_Web.cloudConnectivity.dispose();
            const online = () => ref.invokeMethodAsync('OnBrowserInternetChanged', true);
            const offline = () => ref.invokeMethodAsync('OnBrowserInternetChanged', false);
            window.addEventListener('online', online);
            window.addEventListener('offline', offline);
            window.pE_Web.cloudConnectivity._handlers = [online, offline];
        },
        dispose: () => {
            const h = window.pE_Web.cloudConnectivity._handlers;
            if (!h) return;
            window.removeEventListener('online', h[0]);
            window.removeEventListener('offline', h[1]);
            window.pE_Web.cloudConnectivity._handlers = null;
        }
    },
    submitForm: (id) => { const form = document.getElementById(id); if (form) form.submit(); },
    notifications: {
        timers: {},
        schedule: async (id, title, message, delay) => {
            if (!('Notification' in window)) return;
            if (Notification.permission !== 'granted' && await Notification.requestPermission() !== 'granted') return;
            clearTimeout(window.pE_Web.notifications.timers[id]);
            window.pE_Web.notifications.timers[id] = setTimeout(() => new Notification(title, { body: message, tag: id }), delay);
        },
        dispose: () => {
            Object.values(window.pE_Web.notifications.timers).forEach(clearTimeout);
            window.pE_Web.notifications.timers = {};
        }
    },
    // Reads the chosen image, crops it to its centre square if asked, and returns the image and
    // its thumbnail as JPEG data URLs.
    media: {
        load: (input, square, quality, thumbSize) => new Promise((resolve) => {
            const file = input.files && input.files[0];
            if (!file) { resolve(null); return; }
            const img = new Image();
            img.onload = () => {
                const side = Math.min(img.width, img.height);
                const [sx, sy, sw, sh] = square ? [(img.width - side) / 2, (img.height - side) / 2, side, side] : [0, 0, img.width, img.height];
                const draw = (w, h) => {
                    const canvas = document.createElement('canvas');
                    canvas.width = w; canvas.height = h;
                    canvas.getContext('2d').drawImage(img, sx, sy, sw, sh, 0, 0, w, h);
                    return canvas.toDataURL('image/jpeg', quality);
                };
                const scale = thumbSize / Math.max(sw, sh);
                resolve([draw(sw, sh), draw(Math.round(sw * scale), Math.round(sh * scale))]);
                URL.revokeObjectURL(img.src);
            };
            img.onerror = () => resolve(null);
            img.src = URL.createObjectURL(file);
        })
    },
    otpFocus: {
        focusElement: (el) => el && el.focus(),
        // The caller hands over the box to move to.
        focusNext: (el) => el && el.focus(),
        focusPrev: (el) => el && el.focus()
    }
};
