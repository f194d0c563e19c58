// Starts the site with `npm start`, asks radar.aspx for charts, and stops the site afterwards.
const { test, before, after } = require('node:test');
const assert = require('node:assert');
const { spawn } = require('node:child_process');

const site = 'http://127.0.0.1:8080';
const page = site + '/Common/UserControls/flotr/radar.aspx?';
let server;

before(async () => {
    server = spawn('npm', ['start'], { cwd: __dirname + '/..', detached: true, stdio: 'ignore' });
    for (let tries = 0; tries < 120; tries++) {
        try {
            if ((await fetch(page)).status !== 502) return;
        } catch (e) {
            // nginx is not listening yet
        }
        await new Promise(resolve => setTimeout(resolve, 500));
    }
    throw new Error('the site did not start');
});

after(() => process.kill(-server.pid));

async function radar(query) {
    const response = await fetch(page + query);
    assert.strictEqual(response.status, 200);
    return { response, body: await response.text() };
}

test('the page draws the series, axes and scale it is asked for, with the Flotr scripts', async () => {
    const { body } = await radar('width=400&height=300&maxvalue=10&pointername=A,B,C&pointergroup=g1,g2&pointervalue=1,2,3;4,5,6');
    assert.match(body, /<div id="divContainer" style="width:400px;height:300px">/);
    const script = body.replace(/\s+/g, '');
    assert.ok(script.includes("s1={label:'g1',data:[[0,1],[1,2],[2,3]]},s2={label:'g2',data:[[0,4],[1,5],[2,6]]};"), script);
    assert.ok(script.includes("Flotr.draw($('divContainer'),[s1,s2],{"), script);
    assert.ok(script.includes("yaxis:{min:0,max:10,minorTickFreq:2}"), script);
    assert.ok(script.includes("xaxis:{ticks:[[0,'A'],[1,'B'],[2,'C']]}"), script);
    const scripts = [...body.matchAll(/<script src="([^"]+)"/g)].map(match => match[1]);
    assert.deepStrictEqual(scripts, ['prototype', 'excanvas', 'base64', 'canvas2image', 'canvastext', 'flotr']
        .map(name => '/Common/Scripts/flotr/' + name + '.js'));
    for (const url of scripts) {
        assert.strictEqual((await fetch(site + url)).status, 200, url);
    }
});

test('values that are not numbers become null, labels are escaped, and the page is never cached', async () => {
    const { response, body } = await radar("width=1&height=1&maxvalue=ten&pointername=it's&pointergroup=Tom's&pointervalue=x,,2.5");
    const script = body.replace(/\s+/g, '');
    assert.ok(script.includes("s1={label:'Tom\\u0027s',data:[[0,null],[1,null],[2,2.5]]}"), script);
    assert.ok(script.includes("max:null"), script);
    assert.ok(script.includes("ticks:[[0,'it\\u0027s']]"), script);
    assert.match(response.headers.get('cache-control'), /no-cache/);
    assert.match(response.headers.get('cache-control'), /no-store/);
    assert.match(body, /<meta http-equiv="expires" content="0"\s*\/>/);
});
