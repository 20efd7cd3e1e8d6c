// Missing own behavior (PinEntryTemplate.xaml): keeps an Entry's text within MaxLength characters.
using Xamarin.Forms;

namespace CalbeVio.Behaviors
{
    public class EntryLengthValidatorBehavior : Behavior<Entry>
    {
        /// <summary>
        /// Default 0 means no limit: OnTextChanged only trims when MaxLength is positive.
        /// </summary>
        public static readonly BindableProperty MaxLengthProperty =
            BindableProperty.Create("MaxLength", typeof(int), typeof(EntryLengthValidatorBehavior), 0);

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        protected override void OnAttachedTo(Entry bindable)
        {
            base.OnAttachedTo(bindable);
            // Subscribed on attach and removed on detach, so trimming stops once the behavior is
            // detached from the Entry.
            bindable.TextChanged += OnTextChanged;
        }

        protected override void OnDetachingFrom(Entry bindable)
        {
            bindable.TextChanged -= OnTextChanged;
            base.OnDetachingFrom(bindable);
        }

        void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            // Example: MaxLength 4 and text "12345" gives "1234". Setting Text raises TextChanged
            // again, but the new length equals MaxLength, so the handler stops there.
            if (MaxLength > 0 && entry.Text != null && entry.Text.Length > MaxLength)
            {
                entry.Text = entry.Text.Substring(0, MaxLength);
            }
        }
    }
}
