/*
 * Backs a StackLayout control with three two-way bindable string properties. Each property's
 * change callback pushes the new value into a child element named in the XAML: the title and promo
 * text into labels, and the color into the container's background.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PromoTemplate : StackLayout
    {
        public static readonly BindableProperty Titleproperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(PromoTemplate), null, BindingMode.TwoWay, null, TitleopertyChanged);
        /// <summary>
        /// Runs after the stored value changes, so the Title assignment stores the same value again
        /// before the text is copied into ticketTitle.
        /// </summary>
        static void TitleopertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = (PromoTemplate)bindable;
            current.Title = (string)newValue;
            current.ticketTitle.Text = current.Title;
        }
        public string Title
        {
            get => (string)GetValue(Titleproperty);
            set => SetValue(Titleproperty, value);
        }

        public static readonly BindableProperty promoproperty =
            BindableProperty.Create(nameof(Promo), typeof(string), typeof(PromoTemplate), null, BindingMode.TwoWay, null, promopropertyChanged);
        static void promopropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = (PromoTemplate)bindable;
            current.Promo = (string)newValue;
            current.ticketPromo.Text = current.Promo;
        }
        public string Promo
        {
            get => (string)GetValue(promoproperty);
            set => SetValue(promoproperty, value);
        }
        public static readonly BindableProperty colorproperty =
    BindableProperty.Create(nameof(Color), typeof(string), typeof(PromoTemplate), null, BindingMode.TwoWay, null, colorpropertyChanged);
        /// <summary>
        /// Color holds a resource key rather than a color: for example "Accent" is looked up in
        /// Application.Current.Resources and cast to Color, so a missing key or a non-Color
        /// resource throws here.
        /// </summary>
        static void colorpropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var current = (PromoTemplate)bindable;
            current.Color = (string)newValue;
            current.TicketContainer.BackgroundColor = (Color) Application.Current.Resources[current.Color]; 
        }
        public string Color
        {
            get => (string)GetValue(colorproperty);
            set => SetValue(colorproperty, value);
        }

        public PromoTemplate()
        {
            // Creates the named children that the change callbacks write to.
            InitializeComponent();
        }
    }
}
