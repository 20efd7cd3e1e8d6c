/*
 * Fills the page's gas and light supply lists by binding a layout's items source to a supply
 * collection and giving it a shared item template. The template builds one supply button per item,
 * binds it to that item, hides it through a null-visibility converter on the item's id, and sends
 * taps to a handler chosen by supply kind.
 */
using CarouselView.FormsPlugin.Abstractions;
using Microsoft.AppCenter.Analytics;
using Newtonsoft.Json;
using CalbeVio.Common;
using CalbeVio.Common.Constants;
using CalbeVio.Controls;
using CalbeVio.Controls.Interfaces;
using CalbeVio.Dialogs;
using CalbeVio.Dialogs.ExtraCopySection;
using CalbeVio.Dialogs.ItemSelector;
using CalbeVio.Helpers;
using CalbeVio.Helpers.CustomParametersContent;
using CalbeVio.Helpers.Interfaces;
using CalbeVio.Models;
using CalbeVio.Models.Constants;
using CalbeVio.Models.Extras;
using CalbeVio.Models.FenrelioApiRequests;
using CalbeVio.Models.FenrelioApiResponses;
using CalbeVio.Resources.Common;
using CalbeVio.Resources.Localization;
using CalbeVio.Services.Interfaces;
using CalbeVio.Services.Interfaces.Factories.ExtraCopySectionItemFactory;
using CalbeVio.Services.Interfaces.Factories.ParameterLauncherFactory;
using CalbeVio.Services.Interfaces.Factories.QueryLauncherFactory;
using CalbeVio.ViewModels;
using Sharpnado.Shadows;
using System;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static Plugin.Fingerprint.CrossFingerprint;
using static CalbeVio.Common.Constants.FenrelioConstants;
using static CalbeVio.Controls.CardViewSelector;
using static CalbeVio.Services.CustomServices.BalanceMessageSnackBarService;
using static CalbeVio.Validators.ValidationRules;
using static System.Net.WebRequestMethods;

namespace CalbeVio.Pages
{
	public partial class MainContainerPage : BaseContentPage
	{
        #region templates

        private void BindGasSupplies(BindableObject supplyLayout)
        {
            // nameof only yields the property name string, so the path resolves against whatever
            // BindingContext the layout has at runtime, not necessarily an Address.
            supplyLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(Address.GasSupplies));
            BindableLayout.SetItemTemplate(supplyLayout, CreateSupplyTemplate(GasSupplyTapped));
        }

        private void BindLightSupplies(BindableObject supplyLayout)
        {
            supplyLayout.SetBinding(BindableLayout.ItemsSourceProperty, nameof(Address.LightSupplies));
            BindableLayout.SetItemTemplate(supplyLayout, CreateSupplyTemplate(LightSupplyTapped));
        }

        /// <summary>
        /// The factory lambda runs once per rendered item, so every button gets its own
        /// TapGestureRecognizer while all share the same supplyTapped handler.
        /// </summary>
        private DataTemplate CreateSupplyTemplate(EventHandler supplyTapped)
        {
            return new DataTemplate(() =>
            {
                var supplyButton = new SupplyButtonTemplateWeb();
                // The "." path binds the whole item object, not one of its properties.
                supplyButton.SetBinding(SupplyButtonTemplateWeb.SupplyObjProperty, new Binding(".", BindingMode.TwoWay));
                // The converter is looked up each time an item is built, not cached.
                supplyButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("id", converter: GetNullVisibilityConverter()));

                var tapGesture = new TapGestureRecognizer();
                tapGesture.Tapped += supplyTapped;
                supplyButton.GestureRecognizers.Add(tapGesture);

                return supplyButton;
            });
        }

        private IValueConverter GetNullVisibilityConverter()
        {
            // Page-level resources win over application ones. Without a page entry, the
            // application dictionary's indexer throws KeyNotFoundException if the key is absent
            // there too.
            if (Resources != null && Resources.TryGetValue("nullVisibilityConverter", out object converter))
                return (IValueConverter)converter;
            return (IValueConverter)Application.Current.Resources["nullVisibilityConverter"];
        }
        #endregion //templates
    }
}
