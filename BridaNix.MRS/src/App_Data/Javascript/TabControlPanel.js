/*
 * The client side of the TabControlPanel control (008): the web pages pushed to a chat visitor, each in a
 * tab (or an entry of the drop-down list) over its own frame. The control writes the panel's element
 * ids and settings (NavArea, BodArea, WebPageList, TabPrefix, BodPrefix, TabFramePrefix, RemoverPrefix,
 * IsDropDownRendering, IsReadOnlyMode, RemoveImageScript) and the Fire... functions that tell the server.
 */
var tabCount = 0;
var CurrentTab = -1;

function AddTab(url, title, canClose) {
    var n = tabCount++;
    if (IsDropDownRendering == 'True')
        $('<option/>').val(n).text(title).appendTo(WebPageList);
    else {
        var tab = $('<span class="TabControlTab"/>').attr('id', TabPrefix + n).append($('<a href="#"/>').text(title).click(function () { ChangeTab(n); FireServerChangeTab(n); return false; }));
        if (canClose == 'true' && IsReadOnlyMode != 'True')
            tab.append($('<a href="#" class="TabRemover"/>').attr('id', RemoverPrefix + n).html(RemoveImageScript).click(function () { RemoveTab(n); return false; }));
        $(NavArea).append(tab);
    }
    $('<div style="display:none;width:100%;height:100%"/>').attr('id', BodPrefix + n)
        .append($('<iframe style="width:100%;height:100%;border:0"/>').attr('id', TabFramePrefix + n).attr('src', url))
        .appendTo(BodArea);
    FireOnClientAddTabEvent();
}

function ChangeTab(n) {
    CurrentTab = n;
    $(BodArea).children().hide();
    $('#' + BodPrefix + n).show();
    $(NavArea).children().removeClass('TabControlSelected');
    $('#' + TabPrefix + n).addClass('TabControlSelected');
    if (WebPageList)
        $(WebPageList).val(n);
}

function GetCurrentTabNumber() {
    return CurrentTab;
}

function GetFirstAvailableTab() {
    var first = $(BodArea).children().first();
    return first.length ? parseInt(first.attr('id').substring(BodPrefix.length), 10) : -1;
}

function ChangeToAvailableTab() {
    var n = GetFirstAvailableTab();
    if (n >= 0)
        ChangeTab(n);
}

function ChangeTabDropDown() {
    var n = parseInt($(WebPageList).val(), 10);
    ChangeTab(n);
    FireServerChangeTab(n);
}

function RemoveTab(n) {
    $('#' + TabPrefix + n + ', #' + BodPrefix + n).remove();
    if (WebPageList)
        $(WebPageList).find('option[value=' + n + ']').remove();
    FireServerCloseTab(n);
    if (GetFirstAvailableTab() < 0)
        FireOnClientCloseLastTab();
    else if (n == CurrentTab)
        ChangeToAvailableTab();
}

function RemoveTabDropDown() {
    RemoveTab(GetCurrentTabNumber());
}

function CloseAll() {
    $(BodArea).children().each(function () { RemoveTab(parseInt(this.id.substring(BodPrefix.length), 10)); });
}

function HideAllTabRemovers() {
    $('[id^=' + RemoverPrefix + ']').hide();
}

function TCButtonClick() {
}
