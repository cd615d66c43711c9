/*
 * Strips active content from HTML strings with fixed regular expressions: script elements,
 * on-prefixed event handler attributes, attribute values containing javascript:, and tags whose
 * names start with PUBLIC:. Each strip method loops until its patterns stop matching. The filter
 * method combines the four strips by level: 1, 2, 4 and 8 select single strips, and every sum of
 * them up to 15 runs the matching set. The patterns are shared static compiled Regex objects and
 * ignore case.
 */
using System;
using System.Text.RegularExpressions;

namespace BridaNix.HelperClasses
{
    /// <summary>
    /// Handles filtering of HTML text.
    /// </summary>
    public static class HtmlFilter
    {
        /// <summary>
        /// Filter text by specific behaviour
        /// </summary>
        public static string filter(string text, int level)
        {
            // Composite levels recurse innermost first: 7 runs filter(text, 6), which runs 4 then
            // 2, and then runs 1, so URLs, handlers and scripts are stripped in that order. Zero,
            // negative values and values above 15 return the text unchanged.
            switch (level)
            {
                case 1:
                    return filterScriptBlocks(text);
                case 2:
                    return filterEventHandlers(text);
                case 3:
                    return filter(filter(text, 2), 1);
                case 4:
                    return filterURLs(text);
                case 5:
                    return filter(filter(text, 4), 1);
                case 6:
                    return filter(filter(text, 4), 2);
                case 7:
                    return filter(filter(text, 6), 1);
                case 8:
                    return filterBehaviours(text);
                case 9:
                    return filter(filter(text, 8), 1);
                case 10:
                    return filter(filter(text, 8), 2);
                case 11:
                    return filter(filter(text, 10), 1);
                case 12:
                    return filter(filter(text, 8), 4);
                case 13:
                    return filter(filter(text, 12), 1);
                case 14:
                    return filter(filter(text, 12), 2);
                case 15:
                    // Same innermost-first order as the recursive cases: behaviours, URLs,
                    // handlers, then scripts.
                    return filterScriptBlocks(filterEventHandlers(filterURLs(filterBehaviours(text))));
                default:
                    return text;
            }
        } //filter
        /// <summary>
        /// Filter text for scriptblocks
        /// </summary>
        public static string filterScriptBlocks(string text)
        {
            // Whole blocks are removed before lone opening tags; the reverse order would strip
            // only <script> and leave the body and closing tag. Each loop repeats Replace because
            // a removal can join surrounding text into a new match.
            while (expScript1.IsMatch(text))
                text = expScript1.Replace(text, "");
            while (expScript2.IsMatch(text))
                text = expScript2.Replace(text, "");
            while (expScript3.IsMatch(text))
                text = expScript3.Replace(text, "");
            return text;
        } //filterScriptBlocks
        /// <summary>
        /// Filter text for event handlers (onclick etc)
        /// </summary>
        public static string filterEventHandlers(string text)
        {
            // A match spans the whole tag, so one pass drops only one handler per tag, hence the
            // loop. For <a onclick=x href=y>, $1 is <a and $7 is the space plus href=y>, giving <a
            // href=y>.
            while (expEventHandler1.IsMatch(text))
                text = expEventHandler1.Replace(text, "$1$7");
            return text;
        } //filterEventHandlers
        /// <summary>
        /// Filter text for javascript URLs
        /// </summary>
        public static string filterURLs(string text)
        {
            // Keeps the tag start and the rest of the tag: <a href=javascript:f() title=t> becomes
            // <a href title=t>.
            while (expURL1.IsMatch(text))
                text = expURL1.Replace(text, "$1$7");
            return text;
        } //filterURLS
        /// <summary>
        /// Filter text for behaviours
        /// </summary>
        public static string filterBehaviours(string text)
        {
            // Same order as the script strip: PUBLIC: elements with a closing tag first, then
            // self-closing ones, then bare opening tags.
            while (expBehaviour1.IsMatch(text))
                text = expBehaviour1.Replace(text, "");
            while (expBehaviour2.IsMatch(text))
                text = expBehaviour2.Replace(text, "");
            while (expBehaviour3.IsMatch(text))
                text = expBehaviour3.Replace(text, "");
            return text;
        } //filterBehaviours
        //private regular expression member variables
        private static readonly Regex expBehaviour1 =       new Regex("<PUBLIC([ ])*:([^<])*<([ ])*/PUBLIC([ ])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expBehaviour2 =       new Regex("<PUBLIC([ ])*:([^<])*/([ ])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expBehaviour3 =       new Regex("<PUBLIC([ ])*:([^<])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expEventHandler1 =    new Regex("(<([^>])*)\\son([^ |^=])*([ |=])*=([ |=])*([^ |^>])*(([^>])*>)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expScript1 =          new Regex("<script([^<])*<([ ])*/([ ])*script([ ])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expScript2 =          new Regex("<script([^<])*/([ ])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expScript3 =          new Regex("<script([^<])*>", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
        private static readonly Regex expURL1 =             new Regex("(<([^>])*)([ |=])*=([ |=])*([^ |^>])*javascript:([^ |^>])*(([^>])*>)", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
    } //HtmlFilter
}
