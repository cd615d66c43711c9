/*
 * The site's client script, served by JavaScript.ashx (CommonJSHandler) to every page whose master
 * includes the CommonScripts control; jQuery comes before it from Specific/_jquery.js. It holds the
 * client functions that the server code writes calls to, each in its plainest working form.
 */

/* ---- Pop-up windows ----
 * The server code opens its pop-ups as RadWindows; here each is a plain browser window. The window
 * that opens one keeps its record in PopupWindows under the pop-up's window name, and the pop-up finds
 * it through window.opener (GetRadWindow): its element (ShowGenericRadWindowByElement), the value handed
 * back (ReturnData), the window it was opened from (BrowserWindow) and the handler run on close. */
var PopupWindows = {};
var PopupCount = 0;

function OpenPopup(url, height, width, element, onClose, name) {
    name = name || ('Popup' + new Date().getTime() + '_' + (PopupCount++));
    var popup = {
        name: name,
        element: element || null,
        argument: null,
        BrowserWindow: window,
        closed: false,
        close: function (argument) {
            if (this.closed)
                return;
            this.closed = true;
            if (argument !== undefined)
                this.argument = argument;
            delete PopupWindows[this.name];
            if (this.window && !this.window.closed)
                this.window.close();
            if (onClose)
                onClose(this, { get_argument: function () { return popup.argument; } });
        }
    };
    PopupWindows[name] = popup;
    popup.window = window.open(url, name, 'width=' + (width || 500) + ',height=' + (height || 400) + ',resizable=yes,scrollbars=yes');
    // A pop-up closed by its own window button still runs its close handler.
    var timer = setInterval(function () {
        if (popup.closed || !popup.window || popup.window.closed) {
            clearInterval(timer);
            popup.close();
        }
    }, 500);
    return popup;
}

function ShowGenericRadWindow(url, height, width, onClose) {
    return OpenPopup(url, height, width, null, onClose);
}

function ShowGenericRadWindowByElement(url, height, width, element, onClose) {
    return OpenPopup(url, height, width, element, onClose);
}

function GenericPopup(url, name, features) {
    return window.open(url, name, features);
}

function OpenNewMessage(url, width, height) {
    return window.open(url, '_blank', 'width=' + width + ',height=' + height + ',resizable=yes,scrollbars=yes');
}

/* Named windows of a page's RadWindowManager: shown as pop-ups once their address is set. */
function GetRadWindowManager() {
    return {
        GetWindowByName: function (name) {
            return {
                url: '',
                SetUrl: function (url) { this.url = url; },
                Show: function () { return OpenPopup(this.url, 400, 500, null, null, name); }
            };
        }
    };
}

/* In a pop-up: its record in the opener, or a stand-in that closes the window when none is found. */
function GetRadWindow() {
    try {
        if (window.opener && window.opener.PopupWindows && window.opener.PopupWindows[window.name])
            return window.opener.PopupWindows[window.name];
    } catch (e) {
    }
    return { element: null, argument: null, BrowserWindow: window.opener || window, close: function () { window.close(); } };
}

function ClosePopup(argument) {
    GetRadWindow().close(argument);
}

/* Hands a value back to the window that opened the pop-up: into its element, where it has one. */
function ReturnData(value) {
    var popup = GetRadWindow();
    popup.argument = value;
    if (popup.element)
        popup.element.value = value;
}

function ShowAlertWindow(text) {
    alert(text);
    return false;
}

/* ---- The main screen (Root master): its side bar, content frame, title and keep-alive ---- */

/* The main screen's window, seen from a frame or a pop-up of it. */
function FindConsole() {
    var w = window;
    for (var i = 0; w && i < 5; i++) {
        try {
            if (w.top.UpdateSection)
                return w.top;
            w = w.top.opener;
        } catch (e) {
            return null;
        }
    }
    return null;
}

/* Reloads the main screen's side panels, keeping the page shown in its content frame. */
function ReloadLeftBar() {
    var console = FindConsole();
    if (!console)
        return;
    var page = console.ContentFrame().contentWindow.location;
    console.location.href = console.location.pathname + '?redirecturl=' + encodeURIComponent(page.pathname + page.search);
}

var BaseTitle = null;
var TitleTimer = null;

function SetTopTitle(title) {
    try {
        top.BaseTitle = title;
        top.document.title = title;
    } catch (e) {
    }
}

function SetPageTitle(title) {
    clearInterval(TitleTimer);
    if (BaseTitle == null)
        BaseTitle = document.title;
    document.title = title;
}

function SetPageTitleFlashing(title, flashTitle, interval) {
    SetPageTitle(title);
    TitleTimer = setInterval(function () { document.title = document.title == title ? flashTitle : title; }, interval);
}

function ResetPageTitle() {
    clearInterval(TitleTimer);
    if (BaseTitle != null)
        document.title = BaseTitle;
}

function UpdateReminderLinkText(text) {
    $('#HeaderAlertsLink').text(text);
}

function UpdateAFKLink(text) {
    $('#HeaderAFKToggleLink').text(text);
}

function ToggleAFK() {
    PageMethods.ToggleAFKStatus(UpdateAFKLink);
}

function SetTopMenuImage(section, url) {
    $('#TopMenuIconImage_' + section + ' img').attr('src', url);
}

/* A tree node's count: the node's label span (id = node ID) holds an "Unread" span. */
function _CFL(id, count) {
    var unread = $(document.getElementById(id)).find('.Unread');
    if (count > 0)
        unread.text('(' + count + ')').show();
    else
        unread.hide();
}

function ChangeFolderListIcon(id, url) {
    $(document.getElementById(id)).closest('a').find('img').attr('src', url);
}

/* Plays a sound now when asked, else at most once in each repeat period (seconds). */
var SoundsPlayed = {};
function PlaySoundFlashInterval(url, repeatSeconds, now) {
    var time = new Date().getTime();
    if (!now && SoundsPlayed[url] && time - SoundsPlayed[url] < repeatSeconds * 1000)
        return;
    SoundsPlayed[url] = time;
    PlaySoundFlash(url);
}

function PlaySoundFlash(url) {
    try {
        var played = new Audio(url).play();
        if (played && played.catch)
            played.catch(function () { });
    } catch (e) {
    }
}

/* The keep-alive of the main screen: svcLocal.KeepAlive answers with script to run (tree counts, new
 * chats, reminders, away status, title); it sets LastUpdateTime for the next call. */
var LastUpdateTime = null;
var KeepAliveIntervalMS = 15000;

function KeepAlive() {
    BridaNix.MRS.Services.svcLocal.KeepAlive(LastUpdateTime == null ? new Date(0) : new Date(LastUpdateTime),
        function (script) { eval(script); setTimeout(KeepAlive, KeepAliveIntervalMS); },
        function () { setTimeout(KeepAlive, KeepAliveIntervalMS); });
}

$(function () {
    if (window.BridaNix && BridaNix.MRS && BridaNix.MRS.Services && BridaNix.MRS.Services.svcLocal) {
        KeepAlive();
        if (typeof StatusPopupOnLoad != 'undefined' && StatusPopupOnLoad)
            DoStatusPopup();
        if (typeof AlertsPopupOnLoad != 'undefined' && AlertsPopupOnLoad)
            DoAlertsPopup();
    }
});

/* ---- Page helpers ---- */

/* Enter in a search box runs the given action (a function or script text) instead of submitting. */
function EnterHandler(e, action) {
    e = e || window.event;
    if ((e.which || e.keyCode) != 13)
        return true;
    if (typeof action == 'function')
        action();
    else if (action)
        eval(action);
    return false;
}

/* Ctrl+Shift+S moves to the page's search row. */
function DetectSearch(e) {
    e = e || window.event;
    if (e.ctrlKey && e.shiftKey && ((e.which || e.keyCode) == 19 || String.fromCharCode(e.which || e.keyCode).toUpperCase() == 'S')) {
        $('.SearchRow :input:visible:first').focus();
        return false;
    }
    return true;
}

/* A list with a preview pane (InnerSplit master) whose grid was left collapsed shows the preview alone. */
function GridCollapsed() {
    $('[id$=GridPane]').hide();
}

/* Prints the page's content in a new window. */
function PrintInNewWindow() {
    var w = window.open('', '_blank', 'width=800,height=600,resizable=yes,scrollbars=yes');
    w.document.write('<html><head><title>' + document.title + '</title></head><body>' + document.body.innerHTML + '</body></html>');
    w.document.close();
    w.print();
}

/* Ticks or clears every check box of a grid whose name starts with the given prefix. */
function SetChecked(formName, checked, prefix) {
    $('input[type=checkbox]').filter(function () { return this.name && this.name.indexOf(prefix) >= 0; }).prop('checked', checked);
}

/* ---- Tickets ---- */

/* ---- Portal ---- */

/* ---- Chat ---- */

/* ---- Who's On ---- */

/* ---- Content: knowledge base, news, canned replies ---- */

/* ---- Reports and alerts ---- */

/* ---- Settings: organization ---- */

/* ---- Settings: system ---- */

/* A settings pop-up (signature, spool message) in a window of the given width and height. */
function PopupWindow(url, width, height) {
    return OpenPopup(url, height || 600, width || 800);
}

/* The token picker and the new token pop-up hand the chosen token to their opener's box, then close. */
function SetTokenResult(token) {
    ReturnData(token);
    ClosePopup(token);
}

/* The live chat link's script generator, for the link this page edits (chatimageconfigid in its address). */
function GenerateLiveChatScript() {
    var id = /[?&]chatimageconfigid=(\d+)/i.exec(location.search);
    PopupWindow('Modals/frmGenerateLiveChatScript.aspx?chatconfigid=' + (id ? id[1] : 0), 700, 500);
}

/* After a partial update: the tab strips are drawn by the server with their selected tab, so only the
   condition grid's buttons (#GridButtons) follow it, shown on any tab but the first. */
function TabChanged() {
    $('#GridButtons').css('display', $('.TabStrip li.rtsSelected').index() > 0 ? '' : 'none');
}

function SelectTab(index) {
    TabChanged();
}

/* Surveys: the saved survey being edited ("s" in the address) shows its preview, whose edit goes back
   to it; a survey deleted from its preview goes back to the list. */
function SetButtonVisibility() {
    TabChanged();
}

function SurveyPreview() {
    var id = /[?&]s=(\d+)/.exec(location.search);
    if (id)
        location.href = 'frmSurveyPreview.aspx?surveyid=' + id[1];
}

function SurveyEdit() {
    var id = /[?&]surveyid=(\d+)/i.exec(location.search);
    location.href = 'frmSurvey.aspx?s=' + (id ? id[1] : '');
}

function DeletePageUpdate() {
    location.href = 'frmSurveys.aspx';
}

/* ---- Web services and handlers ---- */
