using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls {
    #region Documentation
    /// <summary>
    /// This class represents a TopBar, styled accordingly to the application design.
    /// </summary>
    #endregion
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopBar : StackLayout {
        #region Constructor
        #region Documentation
        /// <summary>
        /// Default constructor.
        /// </summary>
        #endregion
        public TopBar() {
            // This must run first: it builds the child elements from the compiled XAML, and the
            // binding context is applied to those children afterwards.
            InitializeComponent();
            // Setting the context to the control itself lets its own XAML bind to these
            // properties. It also replaces any inherited context, so bindings written on a TopBar
            // element inside a page resolve against the TopBar, not the page's context.
            BindingContext = this;
        }
        #endregion

        #region Events
        #region Documentation
        /// <summary>
        /// Event that handles the back click.
        /// </summary>
        #endregion
        public event BackClickHandler OnBackClicked;
        /// <summary>
        /// This has the same signature as EventHandler, but it is a distinct delegate type, so
        /// handlers must match it exactly.
        /// </summary>
        public delegate void BackClickHandler(object sender, EventArgs e);

        #region Documentation
        /// <summary>
        /// Event that handles the filters' click.
        /// </summary>
        #endregion
        public event FiltersClickHandler OnFiltersClicked;
        public delegate void FiltersClickHandler(object sender, EventArgs e);

        #region Documentation
        /// <summary>
        /// Event that handles the informations' click.
        /// </summary>
        #endregion
        public event InfoClickHandler OnInfoClicked;
        public delegate void InfoClickHandler(object sender, EventArgs e);
        #endregion

        #region Bindable properties
        #region Default
        #region Documentation
        /// <summary>
        /// Bindable property representing the visibility of the filters' icon.
        /// </summary>
        #endregion
        public static readonly BindableProperty ViewFiltersProperty = BindableProperty.Create(nameof(ViewFilters), typeof(bool), typeof(TopBar), default(bool), BindingMode.OneWay);

        #region Documentation
        /// <summary>
        /// Bindable property representing the visibility of the informations' icon.
        /// </summary>
        #endregion
        public static readonly BindableProperty ViewInfoProperty = BindableProperty.Create(nameof(ViewInfo), typeof(bool), typeof(TopBar), default(bool), BindingMode.OneWay);

        #region Documentation
        /// <summary>
        /// Bindable property representing the title of the TopBar.
        /// </summary>
        #endregion
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(TopBar), string.Empty, BindingMode.OneWay);

        #region Documentation
        /// <summary>
        /// Bindable property representing the visibility of the back's icon.
        /// </summary>
        #endregion
        public static readonly BindableProperty ViewBackProperty = BindableProperty.Create(nameof(ViewBack), typeof(bool), typeof(TopBar), default(bool), BindingMode.OneWay);

        #region Documentation
        /// <summary>
        /// Bindable property representing the visibility of the exit's icon.
        /// </summary>
        #endregion
        public static readonly BindableProperty ExitBackProperty = BindableProperty.Create(nameof(ExitBack), typeof(bool), typeof(TopBar), default(bool), BindingMode.OneWay);

        #region Documentation
        /// <summary>
        /// Bindable property representing the visibility of the title's label.
        /// </summary>
        #endregion
        public static readonly BindableProperty ViewLabelProperty = BindableProperty.Create(nameof(ViewLabel), typeof(bool), typeof(TopBar), default(bool), BindingMode.OneWay);
        #endregion

        #region Custom
        #region Documentation
        /// <summary>
        /// Visibility of the filters' icon.
        /// </summary>
        #endregion
        public bool ViewFilters {
            // The cast cannot fail for values set through this property, because the property is
            // registered as bool with a default of false. Every icon starts hidden until set.
            get => (bool)GetValue(ViewFiltersProperty);
            set => SetValue(ViewFiltersProperty, value);
        }

        #region Documentation
        /// <summary>
        /// Visibility of the informations' icon.
        /// </summary>
        #endregion
        public bool ViewInfo {
            get => (bool)GetValue(ViewInfoProperty);
            set => SetValue(ViewInfoProperty, value);
        }

        #region Documentation
        /// <summary>
        /// Title of the TopBar.
        /// </summary>
        #endregion
        public string Title {
            // This returns the empty string, not null, until a value is assigned. Assigning null
            // explicitly is stored as given.
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        #region Documentation
        /// <summary>
        /// Visibility of the back's icon.
        /// </summary>
        #endregion
        public bool ViewBack {
            get => (bool)GetValue(ViewBackProperty);
            set => SetValue(ViewBackProperty, value);
        }

        #region Documentation
        /// <summary>
        /// Visibility of the exit's icon.
        /// </summary>
        #endregion
        public bool ExitBack {
            get => (bool)GetValue(ExitBackProperty);
            set => SetValue(ExitBackProperty, value);
        }

        #region Documentation
        /// <summary>
        /// Visibility of the title's label.
        /// </summary>
        #endregion
        public bool ViewLabel {
            // The title label starts hidden by default, even when Title is set.
            get => (bool)GetValue(ViewLabelProperty);
            set => SetValue(ViewLabelProperty, value);
        }
        #endregion
        #endregion

        #region Documentation
        /// <summary>
        /// Invokes the back icon's event when the icon is tapped.
        /// </summary>
        /// <param name="sender">Object that raises the method</param>
        /// <param name="e">Eventual arguments</param>
        #endregion
        private void BackTapped(object sender, EventArgs e) {
            // The original sender is forwarded unchanged, so subscribers receive the tapped
            // element rather than this TopBar. With no subscribers, the tap does nothing.
            OnBackClicked?.Invoke(sender, e);
        }

        #region Documentation
        /// <summary>
        /// Invokes the filters' icon's event when the icon is tapped.
        /// </summary>
        /// <param name="sender">Object that raises the method</param>
        /// <param name="e">Eventual arguments</param>
        #endregion
        private void FiltersTapped(object sender, EventArgs e) {
            // As with the back tap, the sender is passed through and no subscriber means no
            // effect.
            OnFiltersClicked?.Invoke(sender, e);
        }

        #region Documentation
        /// <summary>
        /// Invokes the informations' icon's event when the icon is tapped.
        /// </summary>
        /// <param name="sender">Object that raises the method</param>
        /// <param name="e">Eventual arguments</param>
        #endregion
        private void InfoTapped(object sender, EventArgs e) {
            // As with the back tap, the sender is passed through and no subscriber means no
            // effect.
            OnInfoClicked?.Invoke(sender, e);
        }
    }
}
