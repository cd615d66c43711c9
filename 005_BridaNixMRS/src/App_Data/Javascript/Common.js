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

/* The ticket pages stand in the Tickets folder and open their pop-ups by relative address. */
var TicketPopups = '../UserControls/Popups/';

/* Posts back the link button whose id ends with the given name, as a click on it does. */
function TicketPostLink(name) {
    var link = $('a[id$=' + name + ']');
    if (!link.length)
        return false;
    eval(link.attr('href').replace(/^javascript:/, ''));
    return true;
}

/* Refreshes a list's grid (its refresh link); the main screen hands the refresh to the list in its
 * content frame, a pop-up to the window that opened it. */
function UpdateGrid() {
    if (TicketPostLink('lnkRefresh'))
        return;
    try {
        if (window.ContentFrame)
            ContentFrame().contentWindow.UpdateGrid();
        else if (window.opener && window.opener != window && window.opener.UpdateGrid)
            window.opener.UpdateGrid();
    } catch (e) {
    }
}

function refreshGrid() {
    UpdateGrid();
}

/* The ticket page shows the ticket again as it now stands. */
function FullPageUpdate() {
    TicketPostLink('FullRefreshLinkButton');
}

function TicketRelatedChats_CallFullPageUpdate() {
    FullPageUpdate();
}

/* The panes of the ticket's tabs load when first shown: the shown pane's link button posts back. */
var LoadedDetails = false, LoadedCustomData = false, LoadedSearchKB = false, LoadedSearchResolutions = false, LoadedChats = false;
var TicketTabLoaders = {
    PVDetails: ['LoadedDetails', 'TicketDetailsLinkButton'],
    PVCustomData: ['LoadedCustomData', 'TicketCustomDataLinkButton'],
    PVSearchKB: ['LoadedSearchKB', 'TicketSearchKBLinkButton'],
    PVSearchTickets: ['LoadedSearchResolutions', 'TicketSearchResolutionsLinkButton']
};
var TicketTabLoading = false;

function ReselectTab() {
    for (var view in TicketTabLoaders) {
        var pane = $('[id$=_' + view + ']');
        var loader = TicketTabLoaders[view];
        if (pane.length && pane.css('display') != 'none' && !window[loader[0]] && !TicketTabLoading)
            TicketTabLoading = TicketPostLink(loader[1]);
    }
}

$(function () {
    ReselectTab();
});

/* The custom fields pane shows the fields again (linked items may have changed them). */
function CustomFields_Update() {
    LoadedCustomData = false;
    ReselectTab();
}

/* After a ticket was deleted, marked as spam or purged (not cancelled): a ticket pop-up closes, in
 * the main screen's frame the list comes back. */
function TicketGone(popup, args) {
    if (args && args.get_argument() == 'cancel')
        return;
    if (window.opener) {
        UpdateGrid();
        window.close();
    }
    else
        window.location.href = 'frmTickets.aspx?lastview=1';
}

function DeleteFunc(id) {
    ShowGenericRadWindow(TicketPopups + 'frmDeleteConfirmation.aspx?type=ticketdelete&id=' + id, 200, 400, TicketGone);
}

function SpamFunc(id) {
    ShowGenericRadWindow(TicketPopups + 'frmDeleteConfirmation.aspx?type=ticketspam&id=' + id, 200, 400, TicketGone);
}

function PurgeFunc(id) {
    ShowGenericRadWindow(TicketPopups + 'frmDeleteConfirmation.aspx?type=ticketpurge&id=' + id, 200, 400, TicketGone);
}

/* Notes: the page sets AddEditNoteQS (the ticket, or the new ticket's session); saved notes show at once. */
function AddNote() {
    ShowGenericRadWindow(TicketPopups + 'frmComment.aspx?' + (window.AddEditNoteQS || ''), 300, 500, NoteSaved);
}

function ShowEditCommentRadWindow(id) {
    var query = window.AddEditNoteQS || '';
    ShowGenericRadWindow(TicketPopups + 'frmComment.aspx?' + query + (query.indexOf('commentType=session') >= 0 ? '&commentIndex=' : '&commentId=') + id, 300, 500, NoteSaved);
}

function NoteSaved() {
    TicketPostLink('NotesLinkButton');
}

/* A linked chat or ticket whose custom data differs from the ticket's ('C' chat, 'T' ticket). */
function ShowCustomFieldResolutionRadWindow(type, id) {
    var ticket = /[?&]ticketid=(\d+)/i.exec(window.location.search);
    ShowGenericRadWindow(TicketPopups + 'frmCustomDataResolution.aspx?ticketid=' + (ticket ? ticket[1] : '') + (type == 'C' ? '&ChatId_Secondary=' : '&ticketid_Secondary=') + id, 400, 600, FullPageUpdate);
}

function PopChatWindow(url, id) {
    return GenericPopup(url, 'chat' + id, 'width=900,height=650,resizable=yes');
}

function PopTicketWindow(url, id) {
    return GenericPopup(url + '&popup=true', 'ticket' + id, 'width=900,height=650,resizable=yes');
}

/* A message of the conversation shown or hidden. */
function Expand(id) {
    $('#bodydiv' + id).show();
    $('#expand' + id).hide();
    $('#collapse' + id).show();
}

function Collapse(id) {
    $('#bodydiv' + id).hide();
    $('#expand' + id).show();
    $('#collapse' + id).hide();
}

/* A canned reply chosen in its pop-up goes in front of the reply's text (the editor's text area or
 * the plain text box); the reply's page records which replies were used. */
function DoPaste(text, id) {
    var editor = $('textarea[id$=RadText_content]');
    if (editor.length)
        editor.val(text + editor.val());
    else
        DoPasteInternal(text);
    var used = $('[id$=CannedRepliesUsed]');
    used.val(used.val() + ',' + id);
}

/* The signature of the group chosen for a new ticket replaces the one in the editor. */
function ReplaceSignature(signature) {
    var editor = $('textarea[id$=RadText_content]');
    editor.val(editor.val().replace(/<div id="TicketSignature">[\s\S]*?<\/div>/, '<div id="TicketSignature">' + signature + '</div>'));
}

/* The reply's editor and page take the size they are given. */
function ResizeEditorDelayed() {
}

function ResizePage() {
}

/* The grid setup pop-up's header box ticks or clears every column. */
function ToggleCheckboxes() {
    $('input[name^=chk_column_]').prop('checked', $('#chkallcolumn').prop('checked'));
}

/* A pop-up's change that the window that opened it shows after a reload. */
function ReloadParent() {
    var opener = GetRadWindow().BrowserWindow;
    ClosePopup();
    opener.location.reload();
}

/* ---- Portal ---- */

/* ---- Chat ---- */

/* ---- Who's On ---- */

/* ---- Content: knowledge base, news, canned replies ---- */

/* ---- Reports and alerts ---- */

/* ---- Settings: organization ---- */

/* ---- Settings: system ---- */

/* ---- Web services and handlers ---- */
