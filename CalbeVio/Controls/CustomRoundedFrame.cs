/*
 * Frame subclass that adds two bindable radii, one each for the top-left and top-right corners.
 * Both start at zero, so the corners are square until set. The class only stores the radii.
 * Nothing here draws the rounded corners, so that work has to read these properties.
 */
using System.Security.Cryptography.X509Certificates;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    /**
    /// <summary>
    /// Custom frame class where we can set the top left and top right corner radius of a frame
    /// </summary>
    **/
    #region Custom Frame class
    public class CustomRoundedFrame : Frame
    {
        /// <summary>
        /// The getter casts the stored object to double, which is why both defaults are written as
        /// 0.0 rather than 0.
        /// </summary>
        public double TopLeftCornerRadius
        {
            get { return (double)GetValue(TopLeftCornerRadiusProperty); }
            set { SetValue(TopLeftCornerRadiusProperty, value); }
        }
        public double TopRightCornerRadius
        {
            get { return (double)GetValue(TopRightCornerRadiusProperty); }
            set { SetValue(TopRightCornerRadiusProperty, value); }
        }

        /// <summary>
        /// Both radii use zero as their default, so a corner left unset stays square.
        /// </summary>
        public static readonly BindableProperty TopLeftCornerRadiusProperty = BindableProperty.Create(propertyName: "TopLeftCornerRadius",
            returnType: typeof(double),
            declaringType: typeof(CustomFrame),
            defaultValue: 0.0);
        public static readonly BindableProperty TopRightCornerRadiusProperty = BindableProperty.Create(propertyName: "TopRightCornerRadius",
            returnType: typeof(double),
            declaringType: typeof(CustomFrame),
            defaultValue: 0.0);
    }
    #endregion
}
