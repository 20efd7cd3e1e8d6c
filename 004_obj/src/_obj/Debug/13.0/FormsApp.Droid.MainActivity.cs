/*
 * Android renderers for picker and date picker controls that hide the native underline by swapping
 * in a borderless background. The short picker and the custom picker also copy placeholder text
 * and colour from their Forms element, and keep the field to one line within a pixel width cap.
 * The custom picker handles taps with its own AlertDialog list, which opens on a click, a
 * CallToNativeMethod request from the element, or a focus request. The tapped row becomes
 * SelectedIndex, and IsFocused tracks whether the dialog is open. Every path shares the _dialog
 * field, so a renderer has at most one dialog at a time.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using static Android.Gms.Common.Apis.CommonStatusCodes;
using System.Net.Mime;
using Android.Runtime;
using CalbeVio.Controls;
using Plugin.Media;
using Plugin.Permissions;
using CalbeVio.Helpers;
using CalbeVio;
using System.Security.Permissions;
using Android;
using Android.Content;
using CalbeVio.Utility;
using Newtonsoft.Json.Linq;
using Firebase;
using Android.Gms.Common;
using Android.Util;
using Android.Gms.Tasks;
using Plugin.CurrentActivity;
using Android.Preferences;
using MyApp.Droid;
using Xamarin.Forms.Platform.Android;
using CalbeVio.Pages;
using Android.Graphics.Drawables;
using Android.Net;
using Android.Views;
using Firebase.Messaging;
using Newtonsoft.Json;
using Xamarin.CommunityToolkit.Initializer;
using static Android.Icu.Text.CaseMap;
using Uri = Android.Net.Uri;

namespace FormsApp.Droid
{
    [Obsolete]
    class ShortPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            // Control is the native view created by the base call, so styling runs only after that
            // call and only when a view exists.
            if (Control != null)
            {
                // A GradientDrawable with a zero-width transparent stroke and no fill draws
                // nothing, so using it as the background hides the default underline.
                GradientDrawable shape = new GradientDrawable();
                shape.SetStroke(0, Android.Graphics.Color.Transparent);
                // The hard cast throws InvalidCastException if this renderer is attached to a
                // plain Picker rather than a CustomShortPicker.
                CustomShortPicker element = (CustomShortPicker)Element;
                Control.Hint = element.PlaceHolderText;
                Control.SetHintTextColor(element.PlaceHolderColorText.ToAndroid());
                Control.Background = shape;
                // SetMaxWidth takes raw pixels, so 250 looks narrower on dense screens;
                // SetMaxLines(1) keeps a long selection on one line.
                Control.SetMaxWidth(250);
                Control.SetMaxLines(1);
            }
        }
    }

    /// <summary>
    /// Only the background is replaced; the date dialog and the text stay as the base renderer
    /// draws them.
    /// </summary>
    [Obsolete]
    class CustomDatePickerRenderer : DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                var gd = new GradientDrawable();
                gd.SetStroke(0, Android.Graphics.Color.Transparent);

                Control.Background = gd;
            }
        }
    }

    [Obsolete]
    class CustomPickerRenderer : PickerRenderer
    {
        /// <summary>
        /// The open dialog, or null when none is showing. Both opening methods do nothing while it
        /// is non-null, which stops a second tap from stacking another dialog; the dismiss handler
        /// and focus loss set it back to null.
        /// </summary>
        AlertDialog _dialog;

        /// <summary>
        /// Element seen as IElementController, which exposes SetValueFromRenderer for the read-only
        /// IsFocusedPropertyKey and for writing SelectedIndex from the native side.
        /// </summary>
        IElementController ElementController => Element;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Picker> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                var gd = new GradientDrawable();
                gd.SetStroke(0, Android.Graphics.Color.Transparent);

                Control.Click += Control_Click;

                CustomPicker element = (CustomPicker)Element;
                Control.Hint = element.PlaceHolderText;
                Control.SetHintTextColor(element.PlaceHolderColorText.ToAndroid());
                Control.SetMaxWidth(200);
                Control.SetMaxLines(1);
                Control.Background = gd;
                // Lets shared code open the same dialog without a tap, by raising
                // CallToNativeMethod on the element.
                element.CallToNativeMethod += CustomFocus;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks the click handler so the native view no longer calls into this renderer once
            // it is disposed.
            Control.Click -= Control_Click;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and shows the selection dialog with the same steps as Control_Click; a change to
        /// one should be mirrored in the other.
        /// </summary>
        public void CustomFocus()
        {
            var model = Element;
            if (_dialog == null)
            {
                using (var builder = new AlertDialog.Builder(Context))
                {
                    // Without TitleColor the title is plain text. With it, a ForegroundColorSpan
                    // covers the whole title, e.g. a 5-character title gets the span from 0 to 5.
                    // A null Title becomes an empty string.
                    if (!Element.IsSet(Xamarin.Forms.Picker.TitleColorProperty))
                    {
                        builder.SetTitle(model.Title ?? "");
                    }
                    else
                    {
                        var title = new Android.Text.SpannableString(model.Title ?? "");
                        title.SetSpan(new Android.Text.Style.ForegroundColorSpan(model.TitleColor.ToAndroid()), 0, title.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
                        builder.SetTitle(title);
                    }

                    // Items are copied when the dialog opens, so changes to the Items list while
                    // it is open are not shown.
                    var items = model.Items.ToArray<string>();

                    builder.SetItems(items, (s, by) =>
                    {
                        // by.Which is the zero-based index of the tapped row, so tapping the third
                        // row sets SelectedIndex to 2. A list dialog closes itself after the tap,
                        // which runs the dismiss handler.
                        ElementController.SetValueFromRenderer(Xamarin.Forms.Picker.SelectedIndexProperty, by.Which);
                    });

                    // The Cancel button needs no action of its own: closing the dialog raises
                    // DismissEvent, which clears focus and _dialog.
                    builder.SetNegativeButton(Android.Resource.String.Cancel, (o, args) =>
                    {

                    });

                    // IsFocused is true while the dialog is open and is reset to false on dismiss.
                    ElementController.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    _dialog = builder.Create();
                }

                // Tapping outside cancels the dialog, and that also ends in DismissEvent.
                _dialog.SetCanceledOnTouchOutside(true);
                // Disposes the native dialog and clears the field, so the next click builds a
                // fresh dialog with the current Items and Title. Element can be null here if the
                // renderer lost its element while the dialog was open.
                _dialog.DismissEvent += (sender, args) =>
                {
                    Element?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    _dialog.Dispose();
                    _dialog = null;
                };
                _dialog.Show();
            }
        }
        /// <summary>
        /// Click handler for the native field; it follows the same steps as CustomFocus.
        /// </summary>
        public void Control_Click(object sender, EventArgs e)
        {
            var model = Element;
            if (_dialog == null)
            {
                using (var builder = new AlertDialog.Builder(Context))
                {
                    if (!Element.IsSet(Xamarin.Forms.Picker.TitleColorProperty))
                    {
                        builder.SetTitle(model.Title ?? "");
                    }
                    else
                    {
                        var title = new Android.Text.SpannableString(model.Title ?? "");
                        title.SetSpan(new Android.Text.Style.ForegroundColorSpan(model.TitleColor.ToAndroid()), 0, title.Length(), Android.Text.SpanTypes.ExclusiveExclusive);
                        builder.SetTitle(title);
                    }

                    var items = model.Items.ToArray<string>();

                    builder.SetItems(items, (s, by) =>
                    {
                        ElementController.SetValueFromRenderer(Xamarin.Forms.Picker.SelectedIndexProperty, by.Which);
                    });

                    builder.SetNegativeButton(Android.Resource.String.Cancel, (o, args) =>
                    {

                    });

                    ElementController.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
                    _dialog = builder.Create();
                }

                _dialog.SetCanceledOnTouchOutside(true);
                _dialog.DismissEvent += (o, args) =>
                {
                    Element?.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                    _dialog.Dispose();
                    _dialog = null;
                };
                _dialog.Show();
            }
        }

        /// <summary>
        /// A focus request opens the dialog; an unfocus request closes an open one.
        /// </summary>
        protected override void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            base.OnFocusChangeRequested(sender, e);
            if (e.Focus)
            {
                if (Clickable)
                    CallOnClick();
                (this as IPickerRenderer)?.OnClick();
            }
            else if (_dialog != null)
            {
                // Hide, unlike Dismiss, does not raise DismissEvent, so this branch resets
                // IsFocused, clears native focus and drops _dialog itself.
                _dialog.Hide();
                Element.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
                Control.ClearFocus();
                _dialog = null;
            }
        }
    }
}
