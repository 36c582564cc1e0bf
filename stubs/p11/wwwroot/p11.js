// Stands in for the p11 library's script: the console log and the page's root style.
window.p11LibInternal = window.p11LibInternal || {
    log: (tag, message) => console.log(`[${tag}] ${message}`),
    setRootStyle: (property, value) => document.documentElement.style.setProperty(property, value)
};
