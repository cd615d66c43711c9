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

/* The site's root path, taken from the address this script was served from. */
function SiteRoot() {
    var src = $('script[src*="JavaScript.ashx"]').first().attr('src') || '/';
    var end = src.search(/App_Themes\/|JavaScript\.ashx/);
    return end > 0 ? src.substring(0, end) : '/';
}

/* The live-chat link that ChatScript.ashx writes: every refreshSeconds its status image is fetched
 * again (1 pixel high while an agent is online, 2 when not) and the online or the offline link shown.
 * The same function stands in Optional/ChatScripting.js for sites outside this one. */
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

/* The custom field conflicts of a chat and its newly attached ticket, once resolved. */
function CustomDataResolution_HandleClose() {
    ClosePopup();
}

/* The chat's canned reply picker (frmInsertResponse, which hands the reply to the ChatInterface's DoPaste). */
function ShowGenericRadWindowSub(url, height, width, onClose) {
    return ShowGenericRadWindow(url, height, width, onClose);
}

/* ---- Who's On ---- */

/* ---- Content: knowledge base, news, canned replies ---- */

/* ---- Reports and alerts ---- */

/* ---- Settings: organization ---- */

/* ---- Settings: system ---- */

/* ---- Web services and handlers ---- */
