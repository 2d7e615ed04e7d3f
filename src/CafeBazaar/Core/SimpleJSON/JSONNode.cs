/*
 * Declares the abstract node interface that the object, array and value node types implement, and
 * parses JSON text into a tree of those nodes. Parse scans the text one character at a time with a
 * hand-written state machine. A stack holds the open containers, the top one is the current
 * context, and a token plus a pending name build up until a comma or closing bracket hands them to
 * ParseElement. Nested containers are attached to their parent as soon as they open, so the
 * outermost container ends up holding the whole tree. The JSON class forwards to Parse.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;

namespace CafeBazaar.Core.SimpleJSON
{
    public enum JSONTextMode
    {
        Fast,
        ReadAble
    }

    public abstract partial class JSONNode
    {
        #region Common interface

        public abstract JSONNode this[int aIndex] { get; set; }

        public abstract JSONNode this[string aKey] { get; set; }

        public abstract override string ToString();

        public abstract string ToString(string aPrefix);

        public abstract IEnumerable<JSONNode> Children { get; }

        public abstract int Count { get; }
        public abstract void Add(string aKey, JSONNode aItem);
        public abstract JSONNode Remove(string aKey);
        public abstract JSONNode Remove(int aIndex);
        public abstract JSONNode Remove(JSONNode aNode);
        public enum SaveOptions
        {
            Json,
            Binary
        }
        #endregion Common interface

        #region Deserialization

        public static JSONNode Parse(string aJSON)
        {
            // The strip is recursive, so several copies of the prefix in a row are all removed
            // before parsing starts.
            if (aJSON.StartsWith("\\u0008"))
            {
                // Remove leading junk
                return Parse(aJSON.Remove(0, "\\u0008".Length));
            }

            // stack holds the open containers and ctx the one values go into. Token collects the
            // current value's text, tokenName the key seen before a colon, and sb the characters
            // of the string being quoted. TokenIsQuoted records that the value came from quotes,
            // so an empty "" is still emitted.
            var stack = new Stack<JSONNode>();
            JSONNode ctx = null;
            int i = 0;
            StringBuilder sb = new StringBuilder();
            string Token = "";
            string tokenName = "";
            bool QuoteMode = false;
            bool TokenIsQuoted = false;
            while (i < aJSON.Length)
            {
                switch (aJSON[i])
                {
                    case '{':
                        if (QuoteMode)
                        {
                            sb.Append(aJSON[i]);
                            break;
                        }
                        stack.Push(new JSONClass());
                        if (ctx != null)
                        {
                            // The new container is attached to its parent under the pending name
                            // before its contents are read; the name is then cleared for the
                            // container's own entries.
                            ctx.Add(tokenName, stack.Peek());
                        }
                        tokenName = "";
                        Token = "";
                        TokenIsQuoted = false;
                        QuoteMode = false;
                        ctx = stack.Peek();
                        break;

                    case '[':
                        if (QuoteMode)
                        {
                            sb.Append(aJSON[i]);
                            break;
                        }

                        stack.Push(new JSONArray());
                        if (ctx != null)
                        {
                            ctx.Add(tokenName, stack.Peek());
                        }
                        tokenName = "";
                        Token = "";
                        TokenIsQuoted = false;
                        QuoteMode = false;
                        ctx = stack.Peek();
                        break;

                    case ']':
                    case '}':
                        if (QuoteMode)
                        {

                            sb.Append(aJSON[i]);
                            break;
                        }
                        if (stack.Count == 0)
                            throw new Exception("JSON Parse: Too many closing brackets");

                        // The pop comes first, but ctx still points at the closing container, so a
                        // trailing value such as the 2 in [1,2] lands in it before ctx moves to
                        // the new top. When the stack empties, ctx keeps the outermost container,
                        // which is what Parse returns.
                        stack.Pop();
                        if (Token != "" || TokenIsQuoted)
                        {
                            ParseElement(ctx, Token, tokenName, TokenIsQuoted);
                        }
                        TokenIsQuoted = false;
                        tokenName = "";
                        Token = "";
                        QuoteMode = false;
                        if (stack.Count > 0)
                            ctx = stack.Peek();
                        break;

                    case ':':
                        if (QuoteMode)
                        {
                            sb.Append(aJSON[i]);
                            break;
                        }
                        // Whatever token came before the colon, quoted or not, becomes the key of
                        // the next value.
                        tokenName = Token;
                        Token = "";
                        TokenIsQuoted = false;
                        QuoteMode = false;
                        break;

                    case '"':
                        // Each quote toggles quote mode: opening clears sb, and closing appends
                        // the quoted text to Token. TokenIsQuoted stays set once any quote has
                        // opened, marking the value as a string.
                        QuoteMode ^= true;
                        TokenIsQuoted |= QuoteMode;
                        if (QuoteMode)
                            sb.Clear();
                        else
                            Token += sb.ToString();
                        break;

                    case ',':
                        if (QuoteMode)
                        {
                            sb.Append(aJSON[i]);
                            break;
                        }
                        if (Token != "" || TokenIsQuoted)
                        {
                            ParseElement(ctx, Token, tokenName, TokenIsQuoted);
                        }
                        TokenIsQuoted = false;
                        tokenName = "";
                        Token = "";
                        QuoteMode = false;
                        break;

                    // Line breaks are dropped everywhere, including inside quoted strings.
                    case '\r':
                    case '\n':
                        break;

                    // Spaces and tabs are kept only inside quotes; outside quotes they are
                    // discarded.
                    case ' ':
                    case '\t':
                        if (QuoteMode)
                            sb.Append(aJSON[i]);
                        break;

                    case '\\':
                        // The index moves onto the escaped character first; outside quotes that
                        // character is skipped entirely.
                        ++i;
                        if (QuoteMode)
                        {
                            char C = aJSON[i];
                            switch (C)
                            {
                                case 't':
                                    sb.Append('\t');
                                    break;
                                case 'r':
                                    sb.Append('\r');
                                    break;
                                case 'n':
                                    sb.Append('\n');
                                    break;
                                case 'b':
                                    sb.Append('\b');
                                    break;
                                case 'f':
                                    sb.Append('\f');
                                    break;
                                case 'u':
                                    {
                                        string s = aJSON.Substring(i + 1, 4);
                                        sb.Append((char)int.Parse(
                                                s,
                                                System.Globalization.NumberStyles.AllowHexSpecifier));
                                        i += 4;
                                        break;
                                    }
                                // Any other escaped character, such as a quote, slash or
                                // backslash, is taken literally.
                                default:
                                    sb.Append(C);
                                    break;
                            }
                        }
                        break;
                    default:
                        // Outside quotes, every other character (digits, letters, signs, dots) is
                        // appended raw to Token for ParseElement to interpret.
                        if (QuoteMode)
                        {
                            sb.Append(aJSON[i]);
                            break;
                        }
                        if (aJSON[i] != ' ')
                            Token += aJSON[i];
                        break;
                }
                ++i;
            }
            // A string still open at the end of input is an error.
            if (QuoteMode)
            {
                throw new Exception("JSON Parse: Quotation marks seems to be messed up.");
            }
            // No bracket was seen, so the input is a bare value that ParseElement turns into a
            // single node.
            if (ctx == null)
                return ParseElement(Token,TokenIsQuoted);
            return ctx;
        }

        #endregion Deserialization
    }

    public static class JSON
    {
        /// <summary>
        /// Shorthand for JSONNode.Parse.
        /// </summary>
        public static JSONNode Parse(string jsonString)
        {
            return JSONNode.Parse(jsonString);
        }
    }
}
