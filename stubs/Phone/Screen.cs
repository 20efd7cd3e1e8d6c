// Stand-in for the Android screen: the current page, open alerts and pickers as text lines, numbered where one can tap or type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Stubs.Phone
{
    public sealed partial class Phone
    {
        sealed class Target
        {
            public int Number, Index = -1;
            public Element Element;
            public object Owner;
            public string Line;
        }

        static readonly FieldInfo TappedField = typeof(TapGestureRecognizer).GetField("Tapped", BindingFlags.Instance | BindingFlags.NonPublic);
        List<Target> targets;
        List<(int Depth, string Text)> lines;
        List<Target> building;
        int crashesShown;

        // The screen as text; the numbers stay valid for commands until the next print.
        public string Screen() => OnUi(Render);

        string Render()
        {
            lines = new List<(int, string)>();
            building = new List<Target>();
            var page = Top();
            if (page == null) lines.Add((0, "(no page)"));
            else
            {
                lines.Add((0, "# " + page.GetType().Name + (string.IsNullOrEmpty(page.Title) ? "" : " \"" + page.Title + "\"")));
                foreach (var c in page.LogicalChildren) Walk(c, 1);
            }
            foreach (var d in OpenDialogs)
            {
                lines.Add((0, (d.IsActionSheet ? "--- action sheet: " : "--- alert: ") + OneLine(d.Title)));
                if (!string.IsNullOrEmpty(d.Message)) lines.Add((1, OneLine(d.Message)));
                lines.Add((1, string.Join("  ", d.Buttons.Select(b => "<" + b + ">")) + "   (answer BUTTON)"));
            }
            if (picking != null) lines.Add((0, $"--- {picking} picker open (file PATH)"));
            var events = Events;
            foreach (var e in events.Skip(crashesShown).Where(e => e.StartsWith("[crash]"))) lines.Add((0, "!! " + e.Split('\n')[0]));
            crashesShown = events.Count;
            targets = building;
            return string.Join("\n", lines.Select(l => new string(' ', 2 * l.Depth) + l.Text));
        }

        void Walk(Element e, int depth)
        {
            if (e is VisualElement v && !v.IsVisible) return;
            switch (e)
            {
                case Label l: LabelLines(l, depth); return;
                case Button b: Item(b, depth, "[ " + Transform(b.Text, b.TextTransform) + " ]"); return;
                case ImageButton b: Item(b, depth, "[ image " + b.Source + " ]"); return;
                case Entry _:
                case Editor _:
                    var input = (InputView)e;
                    var text = input is Entry en && en.IsPassword ? new string('•', input.Text?.Length ?? 0) : input.Text;
                    Item(e, depth, (e is Entry ? "entry" : "editor") + (string.IsNullOrEmpty(input.Placeholder) ? "" : " (" + input.Placeholder + ")") + (string.IsNullOrEmpty(text) ? "" : " = " + text));
                    return;
                case Switch s: Item(s, depth, "switch " + (s.IsToggled ? "on" : "off")); return;
                case CheckBox c: Item(c, depth, (c.IsChecked ? "[x]" : "[ ]") + " checkbox"); return;
                case RadioButton r: Item(r, depth, (r.IsChecked ? "(o) " : "( ) ") + (r.Content is View content ? Texts(content) : r.Content)); return;
                case Picker p: Item(p, depth, $"picker {p.Title}: {(p.SelectedIndex >= 0 ? p.Items[p.SelectedIndex] : "-")} {{{string.Join(" | ", p.Items)}}}"); return;
                case DatePicker d: Item(d, depth, "date " + d.Date.ToString("yyyy-MM-dd")); return;
                // A web view shows only its URL or "(html)" and never the page content.
                case WebView w: lines.Add((depth, "web " + (w.Source is UrlWebViewSource u ? u.Url : "(html)"))); return;
                case ActivityIndicator a: if (a.IsRunning) lines.Add((depth, "(loading…)")); return;
                // Images are listed only when they can be tapped, and their pictures are never
                // drawn.
                case Image i: if (Taps(i)) Item(i, depth, "image " + i.Source); return;
                case TextCell t: lines.Add((depth, OneLine(t.Text + (string.IsNullOrEmpty(t.Detail) ? "" : " / " + t.Detail)))); return;
                case ListView l:
                    if (l.Header is Element h) Walk(h, depth);
                    Items(l, l.ItemElements, true, depth, null);
                    return;
                case ItemsView iv: Items(iv, iv.ItemElements, iv is SelectableItemsView sv && sv.SelectionMode != SelectionMode.None, depth, iv.EmptyView); return;
            }
            if (Taps(e)) Area(e, depth, null, -1);
            else foreach (var c in e.LogicalChildren) Walk(c, depth);
        }

        void LabelLines(Label l, int depth)
        {
            var spans = l.FormattedText?.Spans;
            var text = spans != null ? string.Concat(spans.Select(s => s.Text)) : l.Text;
            // HTML text is shown with its tags replaced by spaces and its entities decoded, so
            // formatting such as bold or links is lost.
            if (l.TextType == TextType.Html) text = WebUtility.HtmlDecode(Regex.Replace(text ?? "", "<[^>]+>", " "));
            text = Transform(text, l.TextTransform);
            if (Taps(l)) Item(l, depth, string.IsNullOrWhiteSpace(text) ? "(" + Hint(l) + ")" : text);
            else if (!string.IsNullOrWhiteSpace(text)) lines.Add((depth, OneLine(text)));
            if (spans != null) foreach (var s in spans.Where(Taps)) Item(s, depth + 1, "«" + s.Text + "»");
        }

        void Items(Element view, IReadOnlyList<Element> items, bool selectable, int depth, object empty)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] is VisualElement v && !v.IsVisible) continue;
                if (selectable) Area(items[i], depth, view, i);
                else Walk(items[i], depth);
            }
            if (items.Count == 0 && empty is Element e) Walk(e, depth);
            else if (items.Count == 0 && empty is string s) lines.Add((depth, s));
        }

        Target Item(Element e, int depth, string text, object owner = null, int index = -1)
        {
            var t = new Target { Number = building.Count + 1, Element = e, Owner = owner, Index = index };
            building.Add(t);
            t.Line = $"[{t.Number}] {OneLine(text)}" + (e is VisualElement v && !v.IsEnabled ? " [disabled]" : "");
            lines.Add((depth, t.Line));
            return t;
        }

        // A tappable container or a list item: one line with its texts, or a heading over its own numbered parts.
        void Area(Element e, int depth, object owner, int index)
        {
            var t = Item(e, depth, "", owner, index);
            int at = lines.Count, before = building.Count;
            if (e is TextCell) Walk(e, depth + 1);
            else foreach (var c in e.LogicalChildren) Walk(c, depth + 1);
            var hint = owner != null ? "item" : Hint(e);
            string text;
            if (building.Count == before)
            {
                var texts = lines.Skip(at).Select(x => x.Text).ToList();
                lines.RemoveRange(at, lines.Count - at);
                text = texts.Count > 0 ? string.Join(" / ", texts) : "(" + hint + ")";
            }
            else text = "(" + hint + ")";
            t.Line = $"[{t.Number}] {text}" + (e is VisualElement v && !v.IsEnabled ? " [disabled]" : "");
            lines[at - 1] = (depth, t.Line);
        }

        string Texts(View view)
        {
            int at = lines.Count;
            Walk(view, 0);
            var texts = lines.Skip(at).Select(x => x.Text).ToList();
            lines.RemoveRange(at, lines.Count - at);
            return string.Join(" / ", texts);
        }

        static IEnumerable<IGestureRecognizer> Gestures(Element e)
            => e is View v ? v.GestureRecognizers : e is GestureElement g ? g.GestureRecognizers : Enumerable.Empty<IGestureRecognizer>();

        static bool Taps(Element e) => Gestures(e).Any(g => g is TapGestureRecognizer);

        // For a tap without text: its handler's name, else its x:Name, else its type.
        static string Hint(Element e)
        {
            var names = Gestures(e).OfType<TapGestureRecognizer>().Select(g => TappedField?.GetValue(g) as Delegate)
                .Where(d => d != null).SelectMany(d => d.GetInvocationList()).Select(d => d.Method.Name).Distinct().ToList();
            return names.Count > 0 ? "tap " + string.Join(", ", names) : e.StyleId ?? e.GetType().Name;
        }

        static string Transform(string text, TextTransform transform)
            => transform == TextTransform.Uppercase ? text?.ToUpperInvariant() : transform == TextTransform.Lowercase ? text?.ToLowerInvariant() : text;

        static string OneLine(string text) => Regex.Replace(text ?? "", @"\s+", " ").Trim();
    }
}
