/*
 * A grid control that holds one bindable initiative and raises ClickOnCard when Card_Clicked runs,
 * so pages can react to a tap without touching the card's internals.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CalbeVio.Model;
using Xamarin.CommunityToolkit.Behaviors;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InitiativeCard : Grid
    {
        /// <summary>
        /// No default value is given, so Initiative is null until it is set or bound.
        /// </summary>
        public static readonly BindableProperty InitiativeProperty =
        BindableProperty.Create("Initiative", typeof(CMS_Initiative), typeof(InitiativeCard));

        public CMS_Initiative Initiative
        {
            get { return (CMS_Initiative)GetValue(InitiativeProperty); }
            set { SetValue(InitiativeProperty, value); }
        }

        public delegate void ItemClickHandler(object sender, EventArgs e);

        public event ItemClickHandler ClickOnCard;

        public InitiativeCard()
        {
            InitializeComponent();
        }

        private void Card_Clicked(object sender, EventArgs e)
        {
            // Does nothing if no handler is attached, and passes on the original sender rather
            // than this card.
            ClickOnCard?.Invoke(sender, e);
        }
    }
}
