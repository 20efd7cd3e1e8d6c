/*
 * Entry subclass that lets other code raise a backspace event on it through a public method. It
 * also keeps a public clipboard-text field.
 */
using System;
using Xamarin.CommunityToolkit.Effects;
using Xamarin.Forms;

namespace CalbeVio.Controls
{
    #region Custtom Entry class
    public class CustomEntry : Entry
    {
        #region Event handler delegates
        public delegate void BackspaceEventHandler(object sender, EventArgs e);
        #endregion
        #region Custom Methods
        #region Event handlers
        public event BackspaceEventHandler OnBackspace;
        public string TextFromClipboard = "";
        #endregion
        #region Public Methods
        /// <summary>
        /// Forwards the caller's sender and args unchanged, and does nothing when no handler is
        /// attached.
        /// </summary>
        public void OnBackspacePressed(object sender, EventArgs e)
        {
            if (OnBackspace != null) {
                OnBackspace(sender, e);
            }
        }
        #endregion
		#endregion
	}
    #endregion
}
