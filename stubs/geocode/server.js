// A stand-in for the reverse-geocoding server that WaypointFunctions.getCountry asks, written from
// getCountry's request: GET /reverse?lat=..&lon=..&api_key=.. answers {"address": {"state", "country"}}.
// The lookup is country-coder's (offline borders): country is the country's name, and state the
// region's name for the countries of the United Kingdom (Scotland, Wales, ...).
// Start: node server.js [port] (or PORT; default 8765); it listens on 127.0.0.1.
const http = require('http');
const cc = require('@rapideditor/country-coder');

const port = Number(process.argv[2] || process.env.PORT || 8765);

http.createServer((req, res) => {
    const url = new URL(req.url, 'http://127.0.0.1');
    const lat = parseFloat(url.searchParams.get('lat'));
    const lon = parseFloat(url.searchParams.get('lon'));
    if (url.pathname !== '/reverse' || isNaN(lat) || isNaN(lon)) {
        res.writeHead(400, { 'Content-Type': 'application/json' });
        res.end(JSON.stringify({ error: 'Unable to geocode' }));
        return;
    }
    const address = {};
    const country = cc.feature([lon, lat]);
    if (country) {
        address.country = country.properties.nameEn;
    }
    if (cc.isIn([lon, lat], 'Q3336843')) {    // Countries of the United Kingdom
        address.state = cc.feature([lon, lat], { level: 'territory' }).properties.nameEn;
    }
    res.writeHead(200, { 'Content-Type': 'application/json' });
    res.end(JSON.stringify({ address: address }));
}).listen(port, '127.0.0.1', () => console.log('geocode stand-in on http://127.0.0.1:' + port));
