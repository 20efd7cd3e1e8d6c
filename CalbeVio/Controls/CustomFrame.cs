using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    /**
    /// <summary>
    /// Custom frame class where we can set radius, color, IsClippedToBounds, CornerRadius of a frame
    /// The Frame not to clip its inside view, so that it can add shadow.
    /// </summary>
    **/
    #region Custom Frame class
    public class CustomFrame : Frame
    {
        #region Custom Frame constructor
        /// <summary>
        /// The constructor's default look is no radius, a shadow, and a white background.
        /// </summary>
        public CustomFrame()
        {
            // Sets Frame's own radius, which the CornerRadius property below hides.
            base.CornerRadius = 0;
            this.HasShadow = true;
            // Requires a "White" Color in the application resources; otherwise the indexer throws.
            this.BackgroundColor = (Color)Application.Current.Resources["White"];
            IsClippedToBounds = false;
        }
        #endregion
        /// <summary>
        /// Hides Frame.CornerRadius with a per-corner CornerRadius value.
        /// </summary>
        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(propertyName: "CustomFrame",
            returnType: typeof(CornerRadius),
            declaringType: typeof(DatePicker),
            defaultValue: null);
        /// <summary>
        /// These are plain CLR properties, so XAML can set them once but cannot bind them.
        /// </summary>
        public int BorderRadius { get; set; }
        public Color SoftGlowColor { get; set; }
        public double BlurRadius { get; set; }
        public bool HasGlow { get; set; }
        public bool FadeView { get; set; }
    }
    #endregion
}
