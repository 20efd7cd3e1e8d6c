// Stand-in for Xamarin.Forms (not served here): the controls (Label, Span, Button, Entry, Editor, Switch, CheckBox, RadioButton, Picker, DatePicker, Image, WebView...).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    [ContentProperty(nameof(Text))]
    public class Label : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null,
            propertyChanged: (b, o, n) => { if (n != null) b.SetCore(FormattedTextProperty, null, false, false); });
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null,
            propertyChanged: (b, o, n) => { ((Element)b).RemoveLogical((Element)o); ((Element)b).AddLogical((Element)n); if (n != null) b.SetCore(TextProperty, null, false, false); });
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Label), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Label), FontAttributes.None);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Label), TextAlignment.Start);
        public static readonly BindableProperty LineBreakModeProperty = BindableProperty.Create(nameof(LineBreakMode), typeof(LineBreakMode), typeof(Label), LineBreakMode.WordWrap);
        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Label), TextDecorations.None);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(Label), TextTransform.Default);
        public static readonly BindableProperty TextTypeProperty = BindableProperty.Create(nameof(TextType), typeof(TextType), typeof(Label), TextType.Text);
        public static readonly BindableProperty MaxLinesProperty = BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(Label), -1);
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create(nameof(LineHeight), typeof(double), typeof(Label), -1d);
        public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(Label), 0d);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Label), default(Thickness));

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public FormattedString FormattedText { get => (FormattedString)GetValue(FormattedTextProperty); set => SetValue(FormattedTextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public LineBreakMode LineBreakMode { get => (LineBreakMode)GetValue(LineBreakModeProperty); set => SetValue(LineBreakModeProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public TextType TextType { get => (TextType)GetValue(TextTypeProperty); set => SetValue(TextTypeProperty, value); }
        public int MaxLines { get => (int)GetValue(MaxLinesProperty); set => SetValue(MaxLinesProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
    }

    [ContentProperty(nameof(Spans))]
    public class FormattedString : Element
    {
        readonly ChildList<Span> _spans;
        public FormattedString() { _spans = new ChildList<Span>(this); }
        public IList<Span> Spans => _spans;
        public override string ToString() => string.Concat(_spans.Select(s => s.Text));
        public static implicit operator FormattedString(string text) => new FormattedString { Spans = { new Span { Text = text } } };
        public static explicit operator string(FormattedString formatted) => formatted?.ToString();
    }

    [ContentProperty(nameof(Text))]
    public class Span : GestureElement
    {
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(Span), null,
            propertyChanged: (b, o, n) => { ((Style)o)?.UnApply(b); ((Style)n)?.Apply(b); });
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Span), "");
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Span), Color.Default);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(Span), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Span), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Span), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Span), FontAttributes.None);
        public static readonly BindableProperty TextDecorationsProperty = BindableProperty.Create(nameof(TextDecorations), typeof(TextDecorations), typeof(Span), TextDecorations.None);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(Span), TextTransform.Default);
        public static readonly BindableProperty LineHeightProperty = BindableProperty.Create(nameof(LineHeight), typeof(double), typeof(Span), -1d);

        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextDecorations TextDecorations { get => (TextDecorations)GetValue(TextDecorationsProperty); set => SetValue(TextDecorationsProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public double LineHeight { get => (double)GetValue(LineHeightProperty); set => SetValue(LineHeightProperty, value); }
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Button), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Button), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Button), FontAttributes.None);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(Button), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(Button), -1d);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(Button), -1);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(Button), default(Thickness));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(Button), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(Button), null);
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(Button), null);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(Button), TextTransform.Default);
        public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(Button), 0d);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        [Obsolete] public int BorderRadius { get => CornerRadius; set => CornerRadius = value; }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public ImageSource ImageSource { get => (ImageSource)GetValue(ImageSourceProperty); set => SetValue(ImageSourceProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!IsEnabled) return;
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        public void SendPressed() { if (IsEnabled) Pressed?.Invoke(this, EventArgs.Empty); }
        public void SendReleased() { if (IsEnabled) Released?.Invoke(this, EventArgs.Empty); }
    }

    public class ImageButton : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(ImageButton), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(ImageButton), Aspect.AspectFit);
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(ImageButton), null);
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(ImageButton), null);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(ImageButton), 0);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(ImageButton), Color.Default);
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(double), typeof(ImageButton), -1d);
        public static readonly BindableProperty PaddingProperty = BindableProperty.Create(nameof(Padding), typeof(Thickness), typeof(ImageButton), default(Thickness));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public double BorderWidth { get => (double)GetValue(BorderWidthProperty); set => SetValue(BorderWidthProperty, value); }
        public Thickness Padding { get => (Thickness)GetValue(PaddingProperty); set => SetValue(PaddingProperty, value); }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        public void SendClicked()
        {
            if (!IsEnabled) return;
            if (Command?.CanExecute(CommandParameter) == true) Command.Execute(CommandParameter);
            Clicked?.Invoke(this, EventArgs.Empty);
        }

        public void SendPressed() { if (IsEnabled) Pressed?.Invoke(this, EventArgs.Empty); }
        public void SendReleased() { if (IsEnabled) Released?.Invoke(this, EventArgs.Empty); }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(Image), Aspect.AspectFit);
        public static readonly BindableProperty IsOpaqueProperty = BindableProperty.Create(nameof(IsOpaque), typeof(bool), typeof(Image), false);

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        public bool IsOpaque { get => (bool)GetValue(IsOpaqueProperty); set => SetValue(IsOpaqueProperty, value); }
        /// <summary>
        /// Always false in this stub. In Xamarin.Forms this is a bindable property that the
        /// platform sets to true while the image source is loading.
        /// </summary>
        public bool IsLoading => false;
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue) { OldTextValue = oldTextValue; NewTextValue = newTextValue; }
        public string NewTextValue { get; }
        public string OldTextValue { get; }
    }

    public class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((InputView)b).TextChanged?.Invoke(b, new TextChangedEventArgs((string)o, (string)n)));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(InputView), Color.Default);
        public static readonly BindableProperty KeyboardProperty = BindableProperty.Create(nameof(Keyboard), typeof(Keyboard), typeof(InputView), Keyboard.Default);
        public static readonly BindableProperty MaxLengthProperty = BindableProperty.Create(nameof(MaxLength), typeof(int), typeof(InputView), int.MaxValue);
        public static readonly BindableProperty PlaceholderProperty = BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(InputView), null);
        public static readonly BindableProperty PlaceholderColorProperty = BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(InputView), Color.Default);
        public static readonly BindableProperty IsReadOnlyProperty = BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(InputView), false);
        public static readonly BindableProperty IsSpellCheckEnabledProperty = BindableProperty.Create(nameof(IsSpellCheckEnabled), typeof(bool), typeof(InputView), true);
        public static readonly BindableProperty CharacterSpacingProperty = BindableProperty.Create(nameof(CharacterSpacing), typeof(double), typeof(InputView), 0d);
        public static readonly BindableProperty TextTransformProperty = BindableProperty.Create(nameof(TextTransform), typeof(TextTransform), typeof(InputView), TextTransform.Default);

        internal InputView() { }

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public Keyboard Keyboard { get => (Keyboard)GetValue(KeyboardProperty); set => SetValue(KeyboardProperty, value); }
        public int MaxLength { get => (int)GetValue(MaxLengthProperty); set => SetValue(MaxLengthProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public bool IsSpellCheckEnabled { get => (bool)GetValue(IsSpellCheckEnabledProperty); set => SetValue(IsSpellCheckEnabledProperty, value); }
        public double CharacterSpacing { get => (double)GetValue(CharacterSpacingProperty); set => SetValue(CharacterSpacingProperty, value); }
        public TextTransform TextTransform { get => (TextTransform)GetValue(TextTransformProperty); set => SetValue(TextTransformProperty, value); }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public static readonly BindableProperty IsPasswordProperty = BindableProperty.Create(nameof(IsPassword), typeof(bool), typeof(Entry), false);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Entry), TextAlignment.Center);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Entry), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Entry), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Entry), FontAttributes.None);
        public static readonly BindableProperty CursorPositionProperty = BindableProperty.Create(nameof(CursorPosition), typeof(int), typeof(Entry), 0);
        public static readonly BindableProperty SelectionLengthProperty = BindableProperty.Create(nameof(SelectionLength), typeof(int), typeof(Entry), 0);
        public static readonly BindableProperty ReturnTypeProperty = BindableProperty.Create(nameof(ReturnType), typeof(ReturnType), typeof(Entry), ReturnType.Default);
        public static readonly BindableProperty ReturnCommandProperty = BindableProperty.Create(nameof(ReturnCommand), typeof(ICommand), typeof(Entry), null);
        public static readonly BindableProperty ReturnCommandParameterProperty = BindableProperty.Create(nameof(ReturnCommandParameter), typeof(object), typeof(Entry), null);
        public static readonly BindableProperty ClearButtonVisibilityProperty = BindableProperty.Create(nameof(ClearButtonVisibility), typeof(ClearButtonVisibility), typeof(Entry), ClearButtonVisibility.Never);
        public static readonly BindableProperty IsTextPredictionEnabledProperty = BindableProperty.Create(nameof(IsTextPredictionEnabled), typeof(bool), typeof(Entry), true);

        public bool IsPassword { get => (bool)GetValue(IsPasswordProperty); set => SetValue(IsPasswordProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public int CursorPosition { get => (int)GetValue(CursorPositionProperty); set => SetValue(CursorPositionProperty, value); }
        public int SelectionLength { get => (int)GetValue(SelectionLengthProperty); set => SetValue(SelectionLengthProperty, value); }
        public ReturnType ReturnType { get => (ReturnType)GetValue(ReturnTypeProperty); set => SetValue(ReturnTypeProperty, value); }
        public ICommand ReturnCommand { get => (ICommand)GetValue(ReturnCommandProperty); set => SetValue(ReturnCommandProperty, value); }
        public object ReturnCommandParameter { get => GetValue(ReturnCommandParameterProperty); set => SetValue(ReturnCommandParameterProperty, value); }
        public ClearButtonVisibility ClearButtonVisibility { get => (ClearButtonVisibility)GetValue(ClearButtonVisibilityProperty); set => SetValue(ClearButtonVisibilityProperty, value); }
        public bool IsTextPredictionEnabled { get => (bool)GetValue(IsTextPredictionEnabledProperty); set => SetValue(IsTextPredictionEnabledProperty, value); }

        public event EventHandler Completed;

        public void SendCompleted()
        {
            if (!IsEnabled) return;
            Completed?.Invoke(this, EventArgs.Empty);
            if (ReturnCommand?.CanExecute(ReturnCommandParameter) == true) ReturnCommand.Execute(ReturnCommandParameter);
        }
    }

    public class Editor : InputView
    {
        public static readonly BindableProperty AutoSizeProperty = BindableProperty.Create(nameof(AutoSize), typeof(EditorAutoSizeOption), typeof(Editor), EditorAutoSizeOption.Disabled);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Editor), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Editor), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Editor), FontAttributes.None);

        public EditorAutoSizeOption AutoSize { get => (EditorAutoSizeOption)GetValue(AutoSizeProperty); set => SetValue(AutoSizeProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }

        public event EventHandler Completed;

        public void SendCompleted() { if (IsEnabled) Completed?.Invoke(this, EventArgs.Empty); }
    }

    public class SearchBar : InputView
    {
        public static readonly BindableProperty SearchCommandProperty = BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(SearchBar), null);
        public static readonly BindableProperty SearchCommandParameterProperty = BindableProperty.Create(nameof(SearchCommandParameter), typeof(object), typeof(SearchBar), null);

        public ICommand SearchCommand { get => (ICommand)GetValue(SearchCommandProperty); set => SetValue(SearchCommandProperty, value); }
        public object SearchCommandParameter { get => GetValue(SearchCommandParameterProperty); set => SetValue(SearchCommandParameterProperty, value); }

        public event EventHandler SearchButtonPressed;

        /// <summary>
        /// Unlike Xamarin.Forms, this stub still raises SearchButtonPressed when SearchCommand
        /// exists but CanExecute returns false. Xamarin.Forms returns early in that case, so
        /// neither the command nor the event runs.
        /// </summary>
        public void OnSearchButtonPressed()
        {
            if (SearchCommand?.CanExecute(SearchCommandParameter) == true) SearchCommand.Execute(SearchCommandParameter);
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Switch)b).Toggled?.Invoke(b, new ToggledEventArgs((bool)n)));
        public static readonly BindableProperty OnColorProperty = BindableProperty.Create(nameof(OnColor), typeof(Color), typeof(Switch), Color.Default);
        public static readonly BindableProperty ThumbColorProperty = BindableProperty.Create(nameof(ThumbColor), typeof(Color), typeof(Switch), Color.Default);

        public bool IsToggled { get => (bool)GetValue(IsToggledProperty); set => SetValue(IsToggledProperty, value); }
        public Color OnColor { get => (Color)GetValue(OnColorProperty); set => SetValue(OnColorProperty, value); }
        public Color ThumbColor { get => (Color)GetValue(ThumbColorProperty); set => SetValue(ThumbColorProperty, value); }

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value) { Value = value; }
        public bool Value { get; }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((CheckBox)b).CheckedChanged?.Invoke(b, new CheckedChangedEventArgs((bool)n)));
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(CheckBox), Color.Default);

        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    [ContentProperty(nameof(Content))]
    public class RadioButton : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(RadioButton), null);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(object), typeof(RadioButton), null);
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(RadioButton), false, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButton)b).OnChecked((bool)n));
        public static readonly BindableProperty GroupNameProperty = BindableProperty.Create(nameof(GroupName), typeof(string), typeof(RadioButton), null);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(RadioButton), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(RadioButton), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(RadioButton), FontAttributes.None);
        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RadioButton), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(int), typeof(RadioButton), -1);

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public object Value { get => GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public bool IsChecked { get => (bool)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public string GroupName { get => (string)GetValue(GroupNameProperty); set => SetValue(GroupNameProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public Color BorderColor { get => (Color)GetValue(BorderColorProperty); set => SetValue(BorderColorProperty, value); }
        public int CornerRadius { get => (int)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;

        protected override void OnParentSet()
        {
            base.OnParentSet();
            if (string.IsNullOrEmpty(GroupName))
                for (var e = Parent; e != null; e = e.Parent)
                    if (e.GetValue(RadioButtonGroup.GroupNameProperty) is string g) { GroupName = g; break; }
        }

        void OnChecked(bool value)
        {
            if (value)
            {
                var root = (Element)this;
                while (root.Parent != null) root = root.Parent;
                foreach (var r in root.Descendants().OfType<RadioButton>().ToList())
                {
                    if (r == this || !r.IsChecked) continue;
                    bool same = string.IsNullOrEmpty(GroupName) ? string.IsNullOrEmpty(r.GroupName) && r.Parent == Parent : r.GroupName == GroupName;
                    if (same) r.IsChecked = false;
                }
                for (var e = Parent; e != null; e = e.Parent)
                    if (e.GetValue(RadioButtonGroup.GroupNameProperty) is string g && g == GroupName) { e.SetValue(RadioButtonGroup.SelectedValueProperty, Value); break; }
            }
            VisualStateManager.GoToState(this, value ? "Checked" : "Unchecked");
            CheckedChanged?.Invoke(this, new CheckedChangedEventArgs(value));
        }
    }

    public static class RadioButtonGroup
    {
        public static readonly BindableProperty GroupNameProperty = BindableProperty.CreateAttached("GroupName", typeof(string), typeof(RadioButtonGroup), null,
            propertyChanged: (b, o, n) => { foreach (var r in ((Element)b).Descendants().OfType<RadioButton>()) if (string.IsNullOrEmpty(r.GroupName) || r.GroupName == (string)o) r.GroupName = (string)n; });
        public static readonly BindableProperty SelectedValueProperty = BindableProperty.CreateAttached("SelectedValue", typeof(object), typeof(RadioButtonGroup), null, BindingMode.TwoWay);

        public static string GetGroupName(BindableObject b) => (string)b.GetValue(GroupNameProperty);
        public static void SetGroupName(BindableObject bindable, string groupName) => bindable.SetValue(GroupNameProperty, groupName);
        public static object GetSelectedValue(BindableObject bindableObject) => bindableObject.GetValue(SelectedValueProperty);
        public static void SetSelectedValue(BindableObject bindable, object selectedValue) => bindable.SetValue(SelectedValueProperty, selectedValue);
    }

    public class Picker : View
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Picker), null);
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(nameof(TitleColor), typeof(Color), typeof(Picker), Color.Default);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Picker), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Picker), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(Picker), null);
        public static readonly BindableProperty FontAttributesProperty = BindableProperty.Create(nameof(FontAttributes), typeof(FontAttributes), typeof(Picker), FontAttributes.None);
        public static readonly BindableProperty HorizontalTextAlignmentProperty = BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Start);
        public static readonly BindableProperty VerticalTextAlignmentProperty = BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(Picker), TextAlignment.Center);
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(Picker), null,
            propertyChanged: (b, o, n) => ((Picker)b).OnItemsSource((IList)o, (IList)n));
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1, BindingMode.TwoWay,
            coerceValue: (b, v) => { var c = ((Picker)b).Items.Count; return c == 0 ? -1 : Math.Max(-1, Math.Min((int)v, c - 1)); },
            propertyChanged: (b, o, n) => { var p = (Picker)b; p.UpdateItem(); p.SelectedIndexChanged?.Invoke(p, EventArgs.Empty); });
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(Picker), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((Picker)b).OnItem(n));

        readonly ObservableCollection<string> _items = new ObservableCollection<string>();
        BindingBase _display;
        bool _resetting;

        public Picker()
        {
            _items.CollectionChanged += (s, e) => { if (!_resetting) Clamp(); };
        }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public Color TitleColor { get => (Color)GetValue(TitleColorProperty); set => SetValue(TitleColorProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
        public FontAttributes FontAttributes { get => (FontAttributes)GetValue(FontAttributesProperty); set => SetValue(FontAttributesProperty, value); }
        public TextAlignment HorizontalTextAlignment { get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty); set => SetValue(HorizontalTextAlignmentProperty, value); }
        public TextAlignment VerticalTextAlignment { get => (TextAlignment)GetValue(VerticalTextAlignmentProperty); set => SetValue(VerticalTextAlignmentProperty, value); }
        public IList<string> Items => _items;
        public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public BindingBase ItemDisplayBinding { get => _display; set { if (_display == value) return; OnPropertyChanging(); _display = value; ResetItems(); OnPropertyChanged(); } }

        public event EventHandler SelectedIndexChanged;

        string Display(object item)
        {
            if (_display == null || item == null) return item?.ToString();
            var probe = new Label { BindingContext = item };
            probe.SetBinding(Label.TextProperty, _display);
            var text = probe.Text;
            probe.RemoveBinding(Label.TextProperty);
            return text;
        }

        void OnItemsSource(IList oldValue, IList newValue)
        {
            if (oldValue is System.Collections.Specialized.INotifyCollectionChanged o) o.CollectionChanged -= OnSourceChanged;
            if (newValue is System.Collections.Specialized.INotifyCollectionChanged n) n.CollectionChanged += OnSourceChanged;
            ResetItems();
        }

        void OnSourceChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => ResetItems();

        void ResetItems()
        {
            if (ItemsSource == null) return;
            _resetting = true;
            _items.Clear();
            foreach (var i in ItemsSource) _items.Add(Display(i));
            _resetting = false;
            Clamp();
        }

        void Clamp()
        {
            SetCore(SelectedIndexProperty, SelectedIndex, false, false);
            UpdateItem();
        }

        void UpdateItem()
        {
            int i = SelectedIndex;
            SelectedItem = i < 0 ? null : ItemsSource != null ? (i < ItemsSource.Count ? ItemsSource[i] : null) : (i < _items.Count ? _items[i] : null);
        }

        void OnItem(object item)
        {
            SelectedIndex = ItemsSource != null ? ItemsSource.IndexOf(item) : item is string s ? _items.IndexOf(s) : -1;
        }
    }

    public class DateChangedEventArgs : EventArgs
    {
        public DateChangedEventArgs(DateTime oldDate, DateTime newDate) { OldDate = oldDate; NewDate = newDate; }
        public DateTime NewDate { get; }
        public DateTime OldDate { get; }
    }

    public class DatePicker : View
    {
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(DatePicker), "d");
        public static readonly BindableProperty DateProperty = BindableProperty.Create(nameof(Date), typeof(DateTime), typeof(DatePicker), default(DateTime), BindingMode.TwoWay,
            coerceValue: (b, v) => { var p = (DatePicker)b; var d = ((DateTime)v).Date; return d > p.MaximumDate ? p.MaximumDate : d < p.MinimumDate ? p.MinimumDate : d; },
            propertyChanged: (b, o, n) => ((DatePicker)b).DateSelected?.Invoke(b, new DateChangedEventArgs((DateTime)o, (DateTime)n)),
            defaultValueCreator: b => DateTime.Today);
        public static readonly BindableProperty MinimumDateProperty = BindableProperty.Create(nameof(MinimumDate), typeof(DateTime), typeof(DatePicker), new DateTime(1900, 1, 1));
        public static readonly BindableProperty MaximumDateProperty = BindableProperty.Create(nameof(MaximumDate), typeof(DateTime), typeof(DatePicker), new DateTime(2100, 12, 31));
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DatePicker), Color.Default);
        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(DatePicker), 14d);
        public static readonly BindableProperty FontFamilyProperty = BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(DatePicker), null);

        public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public DateTime Date { get => (DateTime)GetValue(DateProperty); set => SetValue(DateProperty, value); }
        public DateTime MinimumDate { get => (DateTime)GetValue(MinimumDateProperty); set => SetValue(MinimumDateProperty, value); }
        public DateTime MaximumDate { get => (DateTime)GetValue(MaximumDateProperty); set => SetValue(MaximumDateProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        [TypeConverter(typeof(FontSizeConverter))]
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }

        public event EventHandler<DateChangedEventArgs> DateSelected;
    }

    public class TimePicker : View
    {
        public static readonly BindableProperty FormatProperty = BindableProperty.Create(nameof(Format), typeof(string), typeof(TimePicker), "t");
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(TimeSpan), typeof(TimePicker), TimeSpan.Zero, BindingMode.TwoWay);
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(TimePicker), Color.Default);

        public string Format { get => (string)GetValue(FormatProperty); set => SetValue(FormatProperty, value); }
        public TimeSpan Time { get => (TimeSpan)GetValue(TimeProperty); set => SetValue(TimeProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
    }

    public class ValueChangedEventArgs : EventArgs
    {
        public ValueChangedEventArgs(double oldValue, double newValue) { OldValue = oldValue; NewValue = newValue; }
        public double NewValue { get; }
        public double OldValue { get; }
    }

    public class Slider : View
    {
        /// <summary>
        /// This stub has no validation and no propertyChanged on Minimum or Maximum. A Minimum at
        /// or above Maximum is accepted, and an existing Value is not re-clamped. It only gets
        /// clamped the next time Value itself is set. Xamarin.Forms rejects a Minimum that is not
        /// below Maximum and re-clamps Value whenever either bound changes.
        /// </summary>
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(Slider), 0d);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(Slider), 1d);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Slider), 0d, BindingMode.TwoWay,
            coerceValue: (b, v) => Math.Max(((Slider)b).Minimum, Math.Min(((Slider)b).Maximum, (double)v)),
            propertyChanged: (b, o, n) => ((Slider)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class Stepper : View
    {
        /// <summary>
        /// As with Slider in this stub, Minimum and Maximum carry no validation and no change
        /// handler. Narrowing the range leaves Value outside it until Value is set again. For
        /// example, with Value 80, setting Maximum to 50 still reads 80. Xamarin.Forms validates
        /// the bounds and re-clamps Value when they change.
        /// </summary>
        public static readonly BindableProperty MinimumProperty = BindableProperty.Create(nameof(Minimum), typeof(double), typeof(Stepper), 0d);
        public static readonly BindableProperty MaximumProperty = BindableProperty.Create(nameof(Maximum), typeof(double), typeof(Stepper), 100d);
        public static readonly BindableProperty IncrementProperty = BindableProperty.Create(nameof(Increment), typeof(double), typeof(Stepper), 1d);
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(nameof(Value), typeof(double), typeof(Stepper), 0d, BindingMode.TwoWay,
            coerceValue: (b, v) => Math.Max(((Stepper)b).Minimum, Math.Min(((Stepper)b).Maximum, (double)v)),
            propertyChanged: (b, o, n) => ((Stepper)b).ValueChanged?.Invoke(b, new ValueChangedEventArgs((double)o, (double)n)));

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }
        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }
        public double Increment { get => (double)GetValue(IncrementProperty); set => SetValue(IncrementProperty, value); }
        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }

        public event EventHandler<ValueChangedEventArgs> ValueChanged;
    }

    public class ProgressBar : View
    {
        public static readonly BindableProperty ProgressProperty = BindableProperty.Create(nameof(Progress), typeof(double), typeof(ProgressBar), 0d,
            coerceValue: (b, v) => Math.Max(0, Math.Min(1, (double)v)));
        public static readonly BindableProperty ProgressColorProperty = BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(ProgressBar), Color.Default);

        public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }

        /// <summary>
        /// This stub sets Progress at once, so coercion still clamps it to 0..1. It ignores length
        /// and easing and returns an already-completed false. Xamarin.Forms animates Progress to
        /// the target over length milliseconds with the given easing. Its task gives true when the
        /// animation was cancelled.
        /// </summary>
        public Task<bool> ProgressTo(double value, uint length, Easing easing) { Progress = value; return Task.FromResult(false); }
    }

    public class ActivityIndicator : View
    {
        public static readonly BindableProperty IsRunningProperty = BindableProperty.Create(nameof(IsRunning), typeof(bool), typeof(ActivityIndicator), false);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(ActivityIndicator), Color.Default);

        public bool IsRunning { get => (bool)GetValue(IsRunningProperty); set => SetValue(IsRunningProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
    }

    public class BoxView : View
    {
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(BoxView), Color.Default);
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(BoxView), default(CornerRadius));

        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    [TypeConverter(typeof(WebViewSourceTypeConverter))]
    public abstract class WebViewSource : BindableObject
    {
        public static implicit operator WebViewSource(Uri url) => new UrlWebViewSource { Url = url?.AbsoluteUri };
        public static implicit operator WebViewSource(string url) => new UrlWebViewSource { Url = url };
    }

    public class UrlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty UrlProperty = BindableProperty.Create(nameof(Url), typeof(string), typeof(UrlWebViewSource), null);
        public string Url { get => (string)GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
    }

    public class HtmlWebViewSource : WebViewSource
    {
        public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlWebViewSource), null);
        public static readonly BindableProperty BaseUrlProperty = BindableProperty.Create(nameof(BaseUrl), typeof(string), typeof(HtmlWebViewSource), null);
        public string Html { get => (string)GetValue(HtmlProperty); set => SetValue(HtmlProperty, value); }
        public string BaseUrl { get => (string)GetValue(BaseUrlProperty); set => SetValue(BaseUrlProperty, value); }
    }

    public enum WebNavigationEvent { Back = 1, Forward = 2, NewPage = 3, Refresh = 4 }
    public enum WebNavigationResult { Success = 1, Cancel = 2, Timeout = 3, Failure = 4 }

    public class WebNavigationEventArgs : EventArgs
    {
        protected WebNavigationEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) { NavigationEvent = navigationEvent; Source = source; Url = url; }
        public WebNavigationEvent NavigationEvent { get; }
        public WebViewSource Source { get; }
        public string Url { get; }
    }

    public class WebNavigatingEventArgs : WebNavigationEventArgs
    {
        public WebNavigatingEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url) : base(navigationEvent, source, url) { }
        public bool Cancel { get; set; }
    }

    public class WebNavigatedEventArgs : WebNavigationEventArgs
    {
        public WebNavigatedEventArgs(WebNavigationEvent navigationEvent, WebViewSource source, string url, WebNavigationResult result) : base(navigationEvent, source, url) { Result = result; }
        public WebNavigationResult Result { get; }
    }

    public class WebView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(WebViewSource), typeof(WebView), null);
        public static readonly BindableProperty CanGoBackProperty = BindableProperty.Create(nameof(CanGoBack), typeof(bool), typeof(WebView), false);
        public static readonly BindableProperty CanGoForwardProperty = BindableProperty.Create(nameof(CanGoForward), typeof(bool), typeof(WebView), false);

        public WebViewSource Source { get => (WebViewSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public bool CanGoBack => (bool)GetValue(CanGoBackProperty);
        public bool CanGoForward => (bool)GetValue(CanGoForwardProperty);

        public event EventHandler<WebNavigatingEventArgs> Navigating;
        public event EventHandler<WebNavigatedEventArgs> Navigated;

        public void SendNavigating(WebNavigatingEventArgs args) => Navigating?.Invoke(this, args);
        public void SendNavigated(WebNavigatedEventArgs args) => Navigated?.Invoke(this, args);
        /// <summary>
        /// Empty in this stub, so nothing navigates and CanGoBack stays as set. In Xamarin.Forms,
        /// GoBack, GoForward and Reload raise a request that the platform web view handles.
        /// </summary>
        public void GoBack() { }
        public void GoForward() { }
        public void Reload() { }
        /// <summary>
        /// Empty in this stub, so the script is dropped. In Xamarin.Forms the script is passed to
        /// the platform web view to run.
        /// </summary>
        public void Eval(string script) { }
        /// <summary>
        /// This stub always completes with null and never runs the script. Xamarin.Forms hands the
        /// script to the platform web view and returns the string result it produces.
        /// </summary>
        public Task<string> EvaluateJavaScriptAsync(string script) => Task.FromResult<string>(null);
    }
}
