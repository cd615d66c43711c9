/*
 * The Who's On tracker. ST.ashx?scriptonly=true (visitors' pages: the portal, or another site that
 * carries the tracking snippet) and STM.ashx?scriptonly=true (the agents' console) serve it with the
 * #...# values filled in (TrackScriptFactory); the snippet then calls TrackPage() or
 * TrackVirtualPage(name) of a BridaNixObject made with the help desk's address.
 * The page calls its handler with a script element (so that it works from any site): at once with
 * firstrun=true, then every callback interval. The handler answers with script: STSendAction for
 * an action an agent set on the visitor, a BridaNixMessage (an invitation, a survey, an
 * announcement, a channel invitation), or a forced chat.
 */
var STVisitorId = '#VISTORIDCOOKIEVALUE#';
var STCallbackInterval = parseInt('#CALLBACKINTERVALVALUE#', 10) || 10000;
var STStopCallbackAfter = parseInt('#STOPCALLBACKAFTERMS#', 10) || 0;
var STHandler = '#HANDLERVALUE#';
var STTracker = null;

function BridaNixObject(url) {
    this.Url = url;
    this.VirtualPage = '';
    this.InteractId = 'ST' + Math.floor(Math.random() * 1000000000);
    this.Started = new Date().getTime();
    this.Timer = null;
    this.Stopped = false;
    STTracker = this;
}

BridaNixObject.prototype.TrackPage = function () {
    this.Poll(true);
};

BridaNixObject.prototype.TrackVirtualPage = function (page) {
    this.VirtualPage = page;
    this.Poll(true);
};

/* One call of the handler, and the next one after the callback interval; a visitor's page that stays
 * open longer than the idle time (STStopCallbackAfter, 0 for none) stops calling. */
BridaNixObject.prototype.Poll = function (firstRun) {
    clearTimeout(this.Timer);
    if (this.Stopped)
        return;
    STInjectScript(firstRun ? '&firstrun=true' : '', '');
    if (STStopCallbackAfter <= 0 || new Date().getTime() - this.Started < STStopCallbackAfter) {
        var tracker = this;
        this.Timer = setTimeout(function () { tracker.Poll(false); }, STCallbackInterval);
    }
};

BridaNixObject.prototype.Stop = function () {
    this.Stopped = true;
    clearTimeout(this.Timer);
};

/* Custom variables that agents see with the visitor: SetVariable(name, value), ClearVariable(name),
 * ClearVariables(), ClearVariablesStartingWith(prefix). */
BridaNixObject.prototype.SetVariable = function (name, value) {
    STSendInput('SetVariable=' + STProtect(name) + '^' + STProtect(value));
};

BridaNixObject.prototype.ClearVariable = function (name) {
    STSendInput('ClearVariable=' + STProtect(name));
};

BridaNixObject.prototype.ClearVariables = function () {
    STSendInput('ClearVariables=all');
};

BridaNixObject.prototype.ClearVariablesStartingWith = function (prefix) {
    STSendInput('ClearVariablesStartingWith=' + STProtect(prefix));
};

/* A name or value of a custom variable: '=' and '^' stand as the handler's protected words, and the
 * text is encoded once more, as the handler decodes it after splitting the input. */
function STProtect(text) {
    return encodeURIComponent(String(text).replace(/=/g, '@@EQUALS@@').replace(/\^/g, '@@CARET@@'));
}

function STSendInput(input) {
    STInjectScript('&inputparameter=' + encodeURIComponent(input), '');
}

/* Calls the handler with the page's details and the given parameters; its answer runs as script. */
function STInjectScript(parameters, id) {
    var tracker = STTracker;
    if (!tracker)
        return;
    var url = tracker.Url + STHandler + '?visitorId=' + encodeURIComponent(STVisitorId)
        + (parameters.indexOf('&interactId=') < 0 ? '&interactId=' + tracker.InteractId : '')
        + '&pp=' + encodeURIComponent(window.location.href)
        + '&vp=' + encodeURIComponent(tracker.VirtualPage)
        + '&ref=' + encodeURIComponent(document.referrer)
        + '&dt=' + encodeURIComponent(document.title)
        + '&tzo=' + new Date().getTimezoneOffset()
        + parameters + '&t=' + new Date().getTime();
    var script = document.createElement('script');
    script.type = 'text/javascript';
    if (id)
        script.id = id;
    script.onload = script.onerror = function () {
        if (script.parentNode)
            script.parentNode.removeChild(script);
    };
    script.src = url;
    (document.getElementsByTagName('head')[0] || document.body).appendChild(script);
}

function STGetVisitorCookie() {
    return STVisitorId;
}

/* An action an agent set on the visitor (SiteTrackingHandler.ImgHeightActions). */
function STSendAction(visitorId, action, interactId) {
    if (visitorId != STVisitorId || !STTracker)
        return;
    switch (action) {
        case 2: // tracking stopped
        case 4: // removed for good
        case 5: // removed from the list until the next page
            STTracker.Stop();
            break;
        case 6:
            STInjectScript('&forcechat=true', '');
            break;
        case 7:
            STInjectScript('&sendinvite=true', '');
            break;
        case 11:
            STInjectScript('&survey=true', '');
            break;
    }
}

/* The chat window of an invitation or a forced chat; where the browser blocks the pop-up, the page
 * itself goes to the chat. */
function STAcceptForcedChat(url) {
    if (!window.open(url, 'LiveChat', 'width=500,height=480,resizable=yes,scrollbars=yes'))
        window.location.href = url;
}

/* The visitor accepted an invitation: the name and e-mail typed in it go with the chat. */
function STAcceptChatInvite(url, interactId, nameId, emailId) {
    var name = document.getElementById(nameId), email = document.getElementById(emailId);
    STInjectScript('&interactId=' + encodeURIComponent(interactId) + '&inputparameter=ChatInviteState%3DAccepted', '');
    STAcceptForcedChat(url + '&name=' + encodeURIComponent(name ? name.value : '') + '&email=' + encodeURIComponent(email ? email.value : ''));
}

function STCloseMessage(interactId) {
    var box = document.getElementById('STMessage_' + interactId);
    if (box)
        box.parentNode.removeChild(box);
}

/* A message shown over the page: a confirmation (accept and reject) or an alert (one button). The
 * message text comes HTML-encoded; each button runs its script, then the message closes. */
function BridaNixMessage() {
    this.AcceptButton = { Text: '', OnClick: '' };
    this.RejectButton = { Text: '', OnClick: '' };
    this.NameTextBox = { ID: '', LabelText: '' };
    this.EmailTextBox = { ID: '', LabelText: '' };
}

BridaNixMessage.prototype.Draw = function () {
    STCloseMessage(this.InteractId);
    var message = this;
    var box = document.createElement('div');
    box.id = 'STMessage_' + this.InteractId;
    box.className = 'STMessage';
    var style = box.style;
    style.position = this.IsAbsolutePosition == 'true' ? 'absolute' : 'fixed';
    style.zIndex = 10000;
    style.background = '#fff';
    style.border = '1px solid #888';
    style.padding = '8px';
    var h = parseInt(this.HorizontalOffset, 10) || 0, v = parseInt(this.VerticalOffset, 10) || 0;
    if (this.HorizontalAlign == 'left')
        style.left = h + 'px';
    else if (this.HorizontalAlign == 'right')
        style.right = h + 'px';
    else {
        style.left = '50%';
        style.marginLeft = h + 'px';
    }
    if (this.VerticalAlign == 'bottom')
        style.bottom = v + 'px';
    else if (this.VerticalAlign == 'center') {
        style.top = '50%';
        style.marginTop = v + 'px';
    }
    else
        style.top = v + 'px';
    style.transform = (this.HorizontalAlign == 'left' || this.HorizontalAlign == 'right' ? '' : 'translateX(-50%) ')
        + (this.VerticalAlign == 'center' ? 'translateY(-50%)' : '');

    var add = function (tag, text, parent) {
        var element = document.createElement(tag);
        if (text)
            element.appendChild(document.createTextNode(text));
        (parent || box).appendChild(element);
        return element;
    };
    add('b', this.Title);
    if (this.ShowFromName == 'true' && this.FromName)
        add('div', this.FromName);
    add('div').innerHTML = this.Message;
    if (this.ShowFields) {
        var fields = [this.NameTextBox, this.EmailTextBox];
        for (var i = 0; i < fields.length; i++) {
            var row = add('div');
            add('label', fields[i].LabelText + ' ', row);
            add('input', '', row).id = fields[i].ID;
        }
    }
    var buttons = this.Type == 'alert'
        ? [{ Text: this.RejectButton.Text || this.AcceptButton.Text || 'OK', OnClick: this.RejectButton.OnClick }]
        : [this.AcceptButton, this.RejectButton];
    for (var b = 0; b < buttons.length; b++) {
        var button = add('button', buttons[b].Text);
        button.type = 'button';
        button.onclick = (function (script) {
            return function () {
                if (script)
                    new Function(script)();
                STCloseMessage(message.InteractId);
            };
        })(buttons[b].OnClick);
    }
    document.body.appendChild(box);
};
