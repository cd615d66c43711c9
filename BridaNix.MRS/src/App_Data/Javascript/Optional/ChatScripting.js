/*
 * Served (JavaScript.ashx?fileMask=Optional/ChatScripting) to the portal's pages (CustomerEntry master)
 * and to the web sites that show the live-chat link of ChatScript.ashx, as the settings' link pages
 * write it: the script keeps the link's online or offline state current. Every refreshSeconds the
 * link's status image is fetched again (1 pixel high while an agent is online, 2 when not) and the
 * online or the offline link shown.
 */
function checkRefreshTime(address, id, config, refreshSeconds) {
    setTimeout(function () {
        var img = new Image();
        img.onload = function () {
            var on = document.getElementById('a' + id + 'on'), off = document.getElementById('a' + id + 'off');
            if (on)
                on.style.display = img.height == 1 ? '' : 'none';
            if (off)
                off.style.display = img.height == 1 ? 'none' : '';
            checkRefreshTime(address, id, config, refreshSeconds);
        };
        img.onerror = function () { checkRefreshTime(address, id, config, refreshSeconds); };
        img.src = address + 'ChatScript.ashx?config=' + config + '&refresh=1&t=' + new Date().getTime();
    }, (refreshSeconds || 20) * 1000);
}
