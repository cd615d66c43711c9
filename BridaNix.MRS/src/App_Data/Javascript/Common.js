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

/* The main screen keeps the user's choices in a cookie of JSON pairs (STHashCookie), which the server
 * reads (CookieParser): among them the side panel left open in each section (Panel_<section>). */
function SetCookieHashValue(name, value) {
    var hash = {}, match = /(?:^|;\s*)STHashCookie=([^;]*)/.exec(document.cookie);
    try {
        if (match)
            hash = JSON.parse(match[1]) || {};
    } catch (e) {
    }
    hash[name] = value;
    document.cookie = 'STHashCookie=' + JSON.stringify(hash) + '; path=/';
}

/* A side panel's header opens that panel: it is kept in the cookie, and the main screen, posted back,
 * opens it. */
$(document).on('click', 'li[data-value] > a', function () {
    if (!window.CurrentSection)
        return true;
    SetCookieHashValue('Panel_' + CurrentSection, $(this).parent().attr('data-value'));
    UpdateSection(CurrentSection);
    return false;
});

/* The main screen's post backs (side panels, their trees, the sections) keep the page shown in its
 * content frame: the form goes back with it as redirecturl, which the main screen opens again. */
$(function () {
    if (!window.CurrentSection || !window.__doPostBack)
        return;
    var postBack = __doPostBack;
    __doPostBack = function (target, argument) {
        try {
            var page = ContentFrame().contentWindow.location;
            var form = document.forms[0];
            form.action = form.action.replace(/\?.*$/, '') + '?redirecturl=' + encodeURIComponent(page.pathname + page.search);
        } catch (e) {
        }
        postBack(target, argument);
    };
});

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

/* Prints in a new window: a ticket (from the ticket or its preview) with its print page, a visitor of
 * the Who's On preview with its print page (the status shown, #PreviewPaneTrackState), any other page
 * as it stands. */
function PrintInNewWindow(id) {
    var features = 'width=800,height=600,resizable=yes,scrollbars=yes';
    if (/\/Tickets\/frmTicket(Preview)?\.aspx$/i.test(window.location.pathname))
        return window.open('frmTicketPrint.aspx?ticketID=' + id, '_blank', features);
    if (/\/WhosOn\/frmWhosOnPreview\.aspx$/i.test(window.location.pathname))
        return $(function () {
            window.open('Whos_On_Print.aspx?statusText=' + encodeURIComponent($('#PreviewPaneTrackState').text()), 'WhosOnPrint', features);
        });
    var w = window.open('', '_blank', features);
    w.document.write('<html><head><title>' + document.title + '</title></head><body>' + document.body.innerHTML + '</body></html>');
    w.document.close();
    w.print();
}

/* Ticks or clears every check box of a grid whose name starts with the given prefix. */
function SetChecked(formName, checked, prefix) {
    $('input[type=checkbox]').filter(function () { return this.name && this.name.indexOf(prefix) >= 0; }).prop('checked', checked);
}

/* ---- The controls of the HyperControls and Web parts ---- */

/* A HyperGrid's client object (written by the grid after its table): the rows a user ticked, or else the
 * row last clicked, and the grid's URL columns (arrays by row number, added by AddUrlColumn). */
function HyperGrid(id) {
    this.id = id;
    this.urlColumns = [];
    $('#' + id + '_t > tbody > tr').click(function () {
        $(this).addClass('hgSelected').siblings().removeClass('hgSelected');
    });
}
HyperGrid.prototype.InitializeGrid = function () {
};
HyperGrid.prototype.AddUrlColumn = function (name, urls) {
    this[name] = urls;
    this.urlColumns.push(urls);
};
HyperGrid.prototype.GetSelectedRows = function () {
    var rows = $('#' + this.id + '_t > tbody > tr');
    var ticked = rows.filter(function () { return $(this).find('input[type=checkbox]:checked').length > 0; });
    return (ticked.length > 0 ? ticked : rows.filter('.hgSelected')).map(function () {
        return parseInt(this.id.substring(this.id.lastIndexOf('_r') + 2), 10);
    }).get();
};
HyperGrid.prototype.GetSelectedRowCount = function () {
    return this.GetSelectedRows().length;
};
HyperGrid.prototype.GetUrlForSelectedRow = function () {
    var rows = this.GetSelectedRows();
    return rows.length == 1 && this.urlColumns.length > 0 ? this.urlColumns[0][rows[0]] : null;
};
HyperGrid.prototype.DoDoubleClick = function (grid, row) {
    $('#' + this.id + '_r' + row).dblclick();
};

/* A list with a preview pane (InnerSplit master) shows the chosen row's page in the pane (once
 * the page is loaded: the grid names its first row before the pane). */
function NavPreviewPane(url) {
    $(function () {
        var pane = $('[id$=PreviewPane]');
        var frame = pane.children('iframe');
        if (!frame.length)
            frame = $('<iframe style="width:100%;height:100%;border:0"></iframe>').appendTo(pane);
        frame.attr('src', url);
    });
}

/* Refreshes a list's grid: through its Refresh icon or refresh link; the main screen hands the refresh
 * to the list in its content frame, an edit window or pop-up to the window that opened it. */
function UpdateGrid() {
    var refresh = $('[id$=RefreshIcon] a, a[id$=lnkRefresh]').first();
    if (refresh.length) {
        var href = refresh.attr('href') || '';
        if (/^javascript:/.test(href))
            eval(href.replace(/^javascript:/, ''));
        else
            refresh.click();
        return;
    }
    try {
        if (window.ContentFrame)
            ContentFrame().contentWindow.UpdateGrid();
        else if (window.opener && window.opener != window && window.opener.UpdateGrid)
            window.opener.UpdateGrid();
    } catch (e) {
    }
}

/* The delete icon's confirmation: the question (its {0} the number of items), then the delete. */
function ShowConfirmRadWindow(text, count, dontShowAgainKey, onConfirm) {
    if (confirm($('<div/>').html(text.replace('{0}', count)).text()))
        onConfirm();
    return false;
}

/* $find for the controls that the Telerik stand-ins render as plain elements: a context menu is shown at
 * the mouse until the next click. (Installed once the page has loaded, after the Ajax library.) */
$(function () {
    if (!window.$find)
        return;
    var ComponentFind = $find;
    $find = function (id, parent) {
        var component = ComponentFind(id, parent);
        var element = document.getElementById(id);
        if (component || !element)
            return component;
        return {
            element: element,
            get_element: function () { return element; },
            show: function (evt) {
                $(element).css({ position: 'absolute', left: evt.pageX, top: evt.pageY }).show();
                setTimeout(function () { $(document).one('click', function () { $(element).hide(); }); }, 0);
            }
        };
    };
});

/* A menu item that carries a client-side command runs it instead of posting back. */
$(document).on('click', 'li[clientsidecommand] > a', function () {
    eval($(this).parent().attr('clientsidecommand'));
    return false;
});

/* Date and time pickers are text boxes: their pop-up buttons move to the box. */
function CalendarPopup(picker, mode) {
    if (picker)
        $(picker.get_element()).find('input:text').first().focus();
    return false;
}

/* Settings' browser checks ($vc): each setting's value is checked when it changes, against the modules the
 * server listed (the texts of their messages stand in modules[name + '_txt']); the server checks again. */
var modules = {};
var ValidationChecks = {
    vmNotBlank: function (v) { return $.trim(v).length > 0; },
    vmEmail: function (v) { return /^[^@\s]+@[^@\s]+\.[^@\s]+$/.test($.trim(v)); },
    vmNotEmail: function (v) { return v.indexOf('@') < 0; },
    vmNumber: function (v) { return /^-?\d+$/.test($.trim(v)); },
    vmFloat: function (v) { return !isNaN(parseFloat(v)) && isFinite(v); }
};
function $vc(settings, focus) {
    var element = $('#' + settings.vcID);
    element.change(function () {
        var value = element.val() || '';
        var optional = $.inArray('vmOptional', settings.VMs) >= 0 && $.trim(value).length == 0;
        var failed = optional ? null : $.grep(settings.VMs, function (vm) { return ValidationChecks[vm] && !ValidationChecks[vm](value); })[0];
        element.nextAll('.ValidationMessage').remove();
        if (failed)
            element.after($('<span class="ValidationMessage"/>').text(' ' + (modules[failed + '_txt'] || '')));
    });
    if (focus)
        element.focus();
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

/* The portal's language list (CustomerEntry master): keeps the chosen language in the cookie the
   server reads it from, then shows the page again in that language. */
function LanguageChanged() {
    var list = document.getElementById('PortalLanguageList');
    var expires = new Date();
    expires.setFullYear(expires.getFullYear() + 10);
    document.cookie = 'SelectedLanguage=' + encodeURIComponent(list.value) + '; path=/; expires=' + expires.toUTCString();
    location.reload();
}

/* The new ticket's subject and message ask the page's hidden KBSearchLinkButton for the articles
   that may answer them (its update panel posts back in the background; one at a time). */
function SuggestKBArticles() {
    var link = $("a[id$='KBSearchLinkButton']")[0];
    if (link && !Sys.WebForms.PageRequestManager.getInstance().get_isInAsyncPostBack())
        link.click();
}

/* ---- Chat ---- */

/* The site's root path, taken from the address this script was served from. */
function SiteRoot() {
    var src = $('script[src*="JavaScript.ashx"]').first().attr('src') || '/';
    var end = src.search(/App_Themes\/|JavaScript\.ashx/);
    return end > 0 ? src.substring(0, end) : '/';
}

/* The chat windows poll svcLocalChat: the visitor's (frmClientChat, which calls StartClientChat) and
 * the agent's (the ChatInterface control, whose start-up script calls UpdateChat and FailSafe). Each
 * poll pings the window's participant slot with whether its reply box is being typed in and gets the
 * conversation back when it has grown; FailSafe restarts a poll whose answer never came. The agents'
 * chat channel windows (the AgentChatInterface control) poll svcAgentChat the same way. */
var ChatUpdateFrequencyInitial = 500;
var ChatUpdateFrequency = 3000;
var ChatUpdateEvent = null;
var ChatPolling = true;
var ChatLastPoll = 0;
var ChatEntryCount = -1;
var ChatClient = null;
/* The chat channel the window shows (the AgentChatInterface control sets it), and its newest message seen. */
var AgentChatChannelID = 0;
var ChatLastMessageID = -1;
var isHtmlToggled = false;
var isCoHtmlToggled = false;

function StartClientChat(chatNumber, slot, postChatUrl, soundUrl) {
    ChatClient = { chatNumber: chatNumber, slot: slot, postChatUrl: postChatUrl, soundUrl: soundUrl };
    ChatUpdateEvent = setTimeout(UpdateChat, ChatUpdateFrequencyInitial);
    setInterval(FailSafe, 1000);
}

function ChatReplyBox(coChat) {
    return $(coChat ? '[id$=_cotxtReply]' : '[id$=_txtReply]');
}

function UpdateChat() {
    clearTimeout(ChatUpdateEvent);
    if (!ChatPolling)
        return;
    ChatLastPoll = new Date().getTime();
    var box = ChatReplyBox(false), typing = box.length > 0 && !box.prop('disabled') && box.val().length > 0;
    var next = function () { ChatUpdateEvent = setTimeout(UpdateChat, ChatUpdateFrequency); };
    var service = BridaNix.MRS.Services.svcLocalChat;
    if (ChatClient)
        service.UpdateClientChat(ChatClient.chatNumber, ChatClient.slot, typing, typing ? box.val() : '', ChatEntryCount,
            function (update) { ShowChatUpdate(update); next(); }, next);
    else if (AgentChatChannelID)
        BridaNix.MRS.Services.svcAgentChat.UpdateChannel(AgentChatChannelID, ChatLastMessageID,
            function (update) { ShowChannelUpdate(update); next(); }, next);
    else
        service.UpdateAgentChat($('[id$=_hdnChatNumber]').val(), parseInt($('[id$=_hdnChatParticipantSlot]').val(), 10), typing, ChatEntryCount,
            function (update) { ShowChatUpdate(update); next(); }, next);
}

function FailSafe() {
    if (ChatPolling && ChatLastPoll > 0 && new Date().getTime() - ChatLastPoll > ChatUpdateFrequency * 3 + 10000)
        UpdateChat();
}

function ShowChatUpdate(update) {
    if (update.ChatHtml != null) {
        var area = $('[id$=_lblChatContent]');
        area.html(update.ChatHtml);
        $('[id$=_lblCoChatContent]').html(update.CoChatHtml || '');
        var scroller = area.closest('.ChatArea');
        if (scroller.length > 0)
            scroller.scrollTop(scroller[0].scrollHeight);
        if (ChatClient && ChatEntryCount >= 0 && ChatClient.soundUrl)
            PlaySoundFlash(ChatClient.soundUrl);
        ChatEntryCount = update.EntryCount;
    }
    $(ChatClient ? '[id$=_lblIsTyping]' : '#ChatStatus').text(update.Status || '');
    if (update.AgentName)
        $('[id$=_lblAgentName]').text(update.AgentName);
    if (update.PushedPageUrl)
        window.open(update.PushedPageUrl, 'PushedWebPage', 'width=800,height=600,resizable=yes,scrollbars=yes');
    if (!update.IsActive) {
        ChatPolling = false;
        if (ChatClient)
            location.href = ChatClient.postChatUrl;
        else
            DisableTypingArea();
    }
}

function ShowChannelUpdate(update) {
    if (update.ChatHtml != null) {
        var area = $('[id$=_lblChatContent]');
        area.html(update.ChatHtml);
        var scroller = area.closest('.ChatArea');
        if (scroller.length > 0)
            scroller.scrollTop(scroller[0].scrollHeight);
        ChatLastMessageID = update.LastMessageID;
    }
    if (!update.IsActive) {
        ChatPolling = false;
        DisableTypingArea();
    }
}

/* Sends the reply box's text (or the co-chat box's, seen by agents only) as a line of the chat. */
function SendReply(coChat) {
    var box = ChatReplyBox(coChat), text = box.val();
    if (!text || $.trim(text).length == 0 || box.prop('disabled'))
        return;
    box.val('');
    var msgID = 'm' + new Date().getTime() + '_' + Math.floor(Math.random() * 100000);
    var service = BridaNix.MRS.Services.svcLocalChat;
    if (ChatClient)
        service.SubmitClientEntry(ChatClient.chatNumber, msgID, text, UpdateChat, UpdateChat);
    else if (AgentChatChannelID)
        BridaNix.MRS.Services.svcAgentChat.SubmitChannelMessage(AgentChatChannelID, text, UpdateChat, UpdateChat);
    else
        service.SubmitAgentEntry($('[id$=_hdnChatNumber]').val(), msgID, text, !!coChat, coChat ? isCoHtmlToggled : isHtmlToggled, UpdateChat, UpdateChat);
}

function SendCoReply() {
    SendReply(true);
}

/* A chat that has ended (or is only watched from the queue) takes no more lines. */
function DisableTypingArea() {
    $('[id$=_txtReply],[id$=_cotxtReply]').prop('disabled', true).nextAll('.SimpleButton').hide();
}

/* The agent console's keep-alive names each chat newly assigned to the agent: it opens in its own window. */
function PopupNewChat(chatNumber) {
    window.open(SiteRoot() + 'Chat/frmAgentChat.aspx?chatNumber=' + encodeURIComponent(chatNumber) + '&popup=true',
        'AgentChat' + chatNumber.replace(/\W/g, ''), 'width=900,height=650,resizable=yes,scrollbars=yes');
}

/* The chat list shown in the console (or in the window that opened this chat) is reloaded. */
function AgentChat_RefreshOpenerGrid() {
    try {
        var console = FindConsole();
        var list = console ? console.ContentFrame().contentWindow : window.opener;
        if (list && /\/Chat\/frmChats\.aspx/i.test(list.location.pathname))
            list.location.reload();
    } catch (e) {
    }
}

/* The agent chat page's Transfer button; TransferQS is written by the page. */
function ShowTransferRadWindow(isPopup) {
    ShowGenericRadWindow(SiteRoot() + 'UserControls/Popups/frmTransferChat.aspx?' + TransferQS + '&popup=' + isPopup, 300, 420, null);
}

/* The agent chat page's Push Web Page button: the page is pushed to the visitor of the chat shown. */
function PushWebPage() {
    var chatNumber = encodeURIComponent($('[id$=_hdnChatNumber]').val());
    ShowGenericRadWindow(SiteRoot() + 'UserControls/Popups/frmPushWebPage.aspx?chatNumber=' + chatNumber + '&sendFrom=CHAT&pushedIds=' + chatNumber, 200, 420, null);
}

/* The agent status pop-up's column headers tick or clear the box of every group. */
function CheckAllChats() {
    $('input[id^=chkchats_]').prop('checked', $('#chkall_ActiveChats').prop('checked'));
}

function CheckAllTickets() {
    $('input[id^=chktickets_]').prop('checked', $('#chkall_ActiveTickets').prop('checked'));
}

/* The custom field conflicts of a chat and its newly attached ticket, once resolved. */
function CustomDataResolution_HandleClose() {
    ClosePopup();
}

/* The chat's canned reply picker (frmInsertResponse, which hands the reply to the ChatInterface's DoPaste). */
function ShowGenericRadWindowSub(url, height, width, onClose) {
    return ShowGenericRadWindow(url, height, width, onClose);
}

/* ---- Who's On ---- */

/* A SuperHyperGrid (the grid of a long list: the Who's On visitors) is the HyperGrid that reads its rows
 * again from its web service (data-webservice, such as svcLocalGrid.GetData, with its data-key and
 * data-session) every SuperHyperGridRefreshMS, so that new rows show: the rows from data-start are drawn
 * again, keeping the ticked boxes and the chosen row, and the counter label (data-counter) is updated. */
var SuperHyperGridRefreshMS = 10000;

function SuperHyperGrid(id) {
    HyperGrid.call(this, id);
    var grid = this;
    setTimeout(function () { grid.Refresh(); }, SuperHyperGridRefreshMS);
}
SuperHyperGrid.prototype = Object.create(HyperGrid.prototype);
SuperHyperGrid.prototype.Refresh = function () {
    var grid = this, element = $('#' + this.id), method = window, names = (element.attr('data-webservice') || '').split('.');
    for (var i = 0; i < names.length && method; i++)
        method = method[names[i]];
    var next = function () { setTimeout(function () { grid.Refresh(); }, SuperHyperGridRefreshMS); };
    if (!element.length || typeof method != 'function')
        return;
    var start = parseInt(element.attr('data-start'), 10) || 0;
    method(element.attr('data-key'), element.attr('data-session'), start, start + 125, '', '', -1,
        function (data) { grid.ShowRows(data); next(); }, next);
};
SuperHyperGrid.prototype.ShowRows = function (data) {
    if (!data || !data.rows)
        return;
    var id = this.id, urls = this.urlColumns, body = $('#' + id + '_t > tbody'), selected = $('#' + id + '_SelectedRow');
    var ticked = body.find('input:checkbox:checked').map(function () { return this.name; }).get();
    body.empty();
    $.each(data.rows, function (i, row) {
        var tr = $('<tr/>', { id: id + '_r' + i, 'class': 'hgRow' + (i % 2 ? ' hgAlt' : '') + (row.n ? ' hgNew' : '') + (row.d ? ' hgDeleted' : '') + (row.uid == selected.val() ? ' hgSelected' : '') });
        $.each(row.columns, function () {
            // The service's grid has no name: its check boxes take this grid's, as the page posts them.
            $('<td/>').addClass(this.c || '').html(this.v.replace(/(id|name)="_CB/g, '$1="' + id + '_CB')).appendTo(tr);
        });
        $.each(row.urls || [], function (u, url) {
            if (urls[u])
                urls[u][row.rowNumber] = url;
        });
        tr.click(function () {
            $(this).addClass('hgSelected').siblings().removeClass('hgSelected');
            selected.val(row.uid);
            if (row.urls && row.urls.length && window.NavPreviewPane)
                NavPreviewPane(row.urls[0]);
        });
        body.append(tr);
    });
    body.find('input:checkbox').each(function () { this.checked = $.inArray(this.name, ticked) >= 0; });
    var counter = $('#' + this.id).attr('data-counter');
    if (counter && data.labelText)
        $('#' + counter).text(data.labelText);
    if (data.additionalJavascript)
        eval(data.additionalJavascript);
};

/* The grid writes a HyperGrid client object for every grid; a grid with a web service gets a SuperHyperGrid. */
$(function () {
    $('div[data-webservice]').each(function () {
        if (this.getAttribute('data-webservice'))
            window[this.id] = $.extend(new SuperHyperGrid(this.id), window[this.id]);
    });
});

/* The visitor list tells its preview pane the chosen visitor's new status (removed, purged). */
function UpdatePreviewStatus(text) {
    $('[id$=PreviewPane] iframe').contents().find('#PreviewPaneTrackState').text(text);
}

/* Maps of a visitor (the preview's Map tab) or of all visitors (the density map), drawn with the map
 * service the settings choose: MapControl writes STLoadMap for it (which sets map, and overlays for
 * Virtual Earth). Without a map service nothing is drawn. */
var map = null, overlays = [], LoadedMap = false;

function MapCoordinatesLoc() {
    this.Latitude = 0;
    this.Longitude = 0;
    this.Marker = null;
}

function STSetupMap() {
    if (window.STLoadMap && !map)
        STLoadMap();
}

function resizeCanvas() {
    var canvas = $('#mapCanvas');
    if (canvas.length)
        canvas.height(Math.max($(window).height() - canvas.offset().top - 10, 200));
}

function addMapPin(latitude, longitude) {
    var marker = new GMarker(new GLatLng(latitude, longitude));
    map.addOverlay(marker);
    return marker;
}

/* A pin that shows its visitor's address and place when clicked; the density map adds an invitation
 * to chat (for agents who may invite) with the visitor's key. */
function addClickableMapPin(latitude, longitude, ip, location, visitorId) {
    var html = '<span class="GoogleMapCalloutIP">' + ip + '</span><br/><span class="GoogleMapCalloutCountry">' + location + '</span>';
    if (visitorId && window.CanInviteChat)
        html += '<br/><a href="#" onclick="ShowGenericRadWindow(\'../UserControls/Popups/frmInviteChat.aspx?type=invite&pushedIds=' + visitorId + '\', 320, 460, null); return false;">' + (window.MapInviteText || '') + '</a>';
    if (!window.GMap2) {
        var pin = new VEShape(VEShapeType.Pushpin, new VELatLong(latitude, longitude));
        pin.SetTitle(ip);
        pin.SetDescription(html);
        map.AddShape(pin);
        return pin;
    }
    var marker = addMapPin(latitude, longitude);
    GEvent.addListener(marker, 'click', function () { marker.openInfoWindowHtml(html); });
    return marker;
}

/* The density map: the map is drawn once, then each refresh adds the pins of new visitors and takes
 * away those of visitors who left (the page's GetGeographicData). */
var DensityMapPins = {};
function btnRefreshClick() {
    STSetupMap();
    PageMethods.GetGeographicData(function (data) {
        if (!map)
            return;
        $.each(data.ToRemove, function () {
            var pin = DensityMapPins[this.VisitorID];
            if (pin)
                window.GMap2 ? map.removeOverlay(pin) : map.DeleteShape(pin);
            delete DensityMapPins[this.VisitorID];
        });
        $.each(data.ToAdd, function () {
            DensityMapPins[this.VisitorID] = addClickableMapPin(this.GeoData.Latitude, this.GeoData.Longitude, this.IPAddress, this.LocationString, this.VisitorID);
        });
    });
}

/* The preview's Map tab loads its map when it is shown: its hidden link posts back, and the answer runs
 * STSetupMap and sets LoadedMap. */
$(function () {
    var link = $('a[id$=_MapLinkButton]');
    if (link.length && !LoadedMap && link.closest('[id$=_PVMap]').css('display') != 'none')
        eval(link.attr('href').replace(/^javascript:/, ''));
});

/* ---- Content: knowledge base, news, canned replies ---- */

/* The folder trees of the Content section's panels: the KB panel's (its mini button bar calls
 * OpenAddWindow and the like) and the canned replies panel's (OpenAddWindow2 ...). A folder node
 * carries its folder's id (cid) and whether it may be edited or deleted; the node clicked last is
 * the chosen folder, and the bar offers only what that folder allows. */
function FolderBar(key) {
    return $('.MiniButtonBar').has('a[onclick^="OpenAddWindow' + key + '("]');
}

function ChosenFolder(key) {
    return FolderBar(key).nextAll('div').first().find('li.rtSelected');
}

function FolderButtonVisibility(key) {
    var folder = ChosenFolder(key), id = FolderBar(key).attr('id');
    $.each({ Edit: 'canEdit', Delete: 'canDelete' }, function (button, attribute) {
        var allowed = folder.attr(attribute) == 'true';
        $('#' + id + '_' + button + '_Enabled').toggle(allowed);
        $('#' + id + '_' + button + '_Disabled').toggle(!allowed);
    });
}

$(document).on('click', '.MiniButtonBar ~ div li > a:not(.rtToggle)', function () {
    var tree = $(this).closest('.MiniButtonBar ~ div');
    var key = (tree.prevAll('.MiniButtonBar').first().find('a[onclick^="OpenAddWindow"]').attr('onclick') || '').match(/^OpenAddWindow(2?)\(/);
    if (!key)
        return;
    tree.find('li.rtSelected').removeClass('rtSelected');
    $(this).parent().addClass('rtSelected');
    FolderButtonVisibility(key[1]);
});

$(function () {
    if (FolderBar('').length) FolderButtonVisibility('');
    if (FolderBar('2').length) FolderButtonVisibility('2');
});

/* Opens a folder pop-up of the main screen for the chosen folder (query names its id); adding
 * needs none (the new folder goes under the chosen one, or else the root). */
function OpenFolderWindow(key, page, query) {
    var id = ChosenFolder(key).attr('cid');
    if (id || query == 'rootid')
        OpenPopup(page + (id ? (page.indexOf('?') < 0 ? '?' : '&') + query + '=' + id : ''), 250, 500);
}

function OpenAddWindow() { OpenFolderWindow('', 'UserControls/Popups/frmKBCategory.aspx', 'rootid'); }
function OpenEditWindow() { OpenFolderWindow('', 'UserControls/Popups/frmKBCategory.aspx', 'categoryid'); }
function OpenDeleteWindow() { OpenFolderWindow('', 'UserControls/Popups/frmDeleteConfirmation.aspx?type=kbcategory', 'id'); }
function OpenAddWindow2() { OpenFolderWindow('2', 'UserControls/Popups/frmCannedReplyCategory.aspx', 'rootid'); }
function OpenEditWindow2() { OpenFolderWindow('2', 'UserControls/Popups/frmCannedReplyCategory.aspx', 'categoryid'); }
function OpenDeleteWindow2() { OpenFolderWindow('2', 'UserControls/Popups/frmDeleteConfirmation.aspx?type=responsecategory', 'id'); }

/* The edit windows of an article, a news item and a canned reply (Content/frmKBArticle.aspx,
 * frmNewsItem.aspx, frmCannedReply.aspx). */
function ContentItemType() {
    var page = location.pathname.toLowerCase();
    return page.indexOf('frmnewsitem') >= 0 ? 'newsitem' : page.indexOf('frmcannedreply') >= 0 ? 'cannedreply' : 'kbarticle';
}

/* Asks in a pop-up whether to delete the item; once it is deleted, the pop-up calls UpdateGrid on
 * this window, which then updates the list that opened it and closes. */
function DeleteReportPopup(id) {
    window.UpdateGrid = function () {
        try { if (window.opener && window.opener.UpdateGrid) window.opener.UpdateGrid(); } catch (e) { }
        window.close();
    };
    OpenPopup('../UserControls/Popups/frmDeleteConfirmation.aspx?type=' + ContentItemType() + '&id=' + id, 200, 450);
}

/* Picks translations to link in a pop-up, which hands their ids back in the hidden field; the
 * page then adds them to its list. */
function AddTranslationPopup(id) {
    var field = $('[id$=TranslationToAddField]')[0];
    field.value = '';
    var page = ContentItemType() == 'newsitem' ? 'frmAddNewsItemTranslationAssociation.aspx' : 'frmAddTranslationAssociation.aspx';
    ShowGenericRadWindowByElement('../UserControls/Popups/' + page + '?id=' + id, 450, 600, field, function () {
        if (field.value)
            $('[id$=RefreshHiddenField]')[0].click();
    });
}

/* ---- Reports and alerts ---- */

/* The report viewer's icons (Reports/ViewReport): print preview, export, e-mail and new favourite of the
 * report shown, given by its id and type (reportitem, favorite or custom). */
function PrintReport(type, id) {
    window.open('frmPrintPreview.aspx?type=' + type + '&reportId=' + id, '_blank', 'width=800,height=600,resizable=yes,scrollbars=yes');
}

function ExportReportPopup(id, type) {
    OpenPopup('../UserControls/Popups/frmExportReport.aspx?reportID=' + id + '&reportType=' + type, 200, 450);
}

function EmailReportPopup(id, type) {
    OpenPopup('../UserControls/Popups/frmEmailReport.aspx?reportID=' + id + '&reportType=' + type, 500, 550);
}

function AddFavoritePopup(id) {
    OpenPopup('../UserControls/Popups/frmAddFavoriteReport.aspx?reportID=' + id, 450, 550);
}

/* The alerts list (Alerts/frmAlerts): a new alert is named and typed in frmNewAlert, which hands back the
 * address of the alert's page (into the list's hidden field); the list goes there. */
function NewAlert() {
    var level = /[?&]level=system/.test(location.search) ? 'system' : 'user';
    var field = $('[id$=HiddenFieldEditUrl]')[0];
    field.value = '';
    ShowGenericRadWindowByElement('frmNewAlert.aspx?level=' + level, 300, 500, field, function () {
        if (field.value)
            location.href = field.value;
    });
}

/* An alert's condition (Alerts/frmAlert): the second value shows for the comparisons that take two. */
function CheckCondition(listId, secondId) {
    var type = $('#' + listId).val();
    $('#' + secondId).toggle(type == 'Between' || type == 'Outside');
}

/* The events panel's folder buttons (EventsPanel): a new folder, or the folder node last clicked renamed or
 * deleted, at that node's level (user or system), in frmEventGroup. */
var EventFolderNode = $();
$(document).on('click', '[id$=EventsTV] li > a', function () {
    EventFolderNode = $(this).parent();
});

function EventFolderPopup(action) {
    var level = EventFolderNode.attr('level') || 'user';
    var folder = EventFolderNode.attr('folder');
    if (action && (!folder || EventFolderNode.attr('canEdit') == 'false'))
        return;
    OpenPopup('UserControls/Popups/frmEventGroup.aspx?level=' + level + (action ? '&' + action + '=' + encodeURIComponent(folder) : ''), 200, 420);
}

function AddFolder() {
    EventFolderPopup(null);
}

function EditFolder() {
    EventFolderPopup('editfolder');
}

function DeleteFolder() {
    EventFolderPopup('deletefolder');
}

/* The reminders pop-up (Alerts/frmAlertPopup): a reminder clicked in a list is ticked alone and its text
 * shown; the grid's call for no reminder (its empty preview) leaves the text the page came with. */
function SelectReminder(grid, id, link) {
    var box = '_CB64_' + btoa(id).replace(/=/g, '-').replace(/\+/g, '.').replace(/\//g, '~');
    // The grid calls this as it is drawn, before the rest of the page is there.
    $(function () {
        var boxes = $('input[type=checkbox][id*=' + grid + '_CB]');
        if (boxes.filter(function () { return this.id.slice(-box.length) == box; }).length == 0)
            return;
        boxes.each(function () {
            this.checked = this.id.slice(-box.length) == box;
        });
        $('[id$=' + link + ']')[0].click();
    });
}

function ItemSelectedUser(id) {
    SelectReminder('HyperGridUser', id, 'lnkItemSelectedUser');
}

function ItemSelectedSystem(id) {
    SelectReminder('HyperGridSystem', id, 'lnkItemSelectedSystem');
}

/* ---- Settings: organization ---- */

/* Deleting a department or group (frmDepartments, frmGroups): the transfer pop-up asks where its
 * tickets and chats go; the list is shown again when it closes. */
function ShowDeleteTransferWindow(url) {
    ShowGenericRadWindow(url, 250, 500, function () { location.href = location.href; });
}

/* The brand delete pop-up has closed: the brands list's refresh link (the pop-up's element) posts back. */
function DeleteWindowClosed(popup) {
    if (popup.element)
        popup.element.click();
}

/* An agent's status (the active group lists), in a pop-up. */
function ShowAgentStatusPopup(url) {
    ShowGenericRadWindow(url, 400, 600);
}

/* A role's permission list (frmRole): choosing Custom, always its last entry, shows the area's
 * check boxes (its page view) here, as the tab of the area is opened by the server only later. */
function Dropdown_Changed(dropdown, area) {
    if (dropdown.selectedIndex != dropdown.options.length - 1)
        return;
    var id = ('PageView' + area).toLowerCase();
    $(dropdown).closest('[id$=MP1]').children().each(function () {
        $(this).toggle(this.id.toLowerCase().slice(-id.length) == id);
    });
}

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
