/*
 * Lets the user attach a proof of payment for one bill, either as a PDF chosen with the file
 * picker or as a photo from the gallery or camera. Each picker stores the chosen file in
 * fileUploaded and switches the page to its "file ready" state, which enables the continue button.
 * The delete handler switches it back to the empty state. GoToPinPage later reopens fileUploaded,
 * encodes it as base64 and passes it, with the invoice-number request built in the constructor, to
 * the OTP page. The info and digital-signature popups slide in and out by animating their frames
 * vertically.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using CalbeVio.Helpers;
using CalbeVio.FenrelioApiService;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.ViewModels;
using CalbeVio.Controls;
using CalbeVio.Pages.ProfilePages.SettingsPages;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.PaymentsAndBillsPages
{
    public partial class UploadPaymentDocPage : BaseContentPage
    {
        public string base64Image;
        public FileResult fileUploaded;
        public Image image = new Image();
        /// <summary>
        /// Carries the invoice number of the selected bill, set once in the constructor and handed
        /// unchanged to the OTP page.
        /// </summary>
        RequestJson0520 requestJsonProofPayment = new RequestJson0520();
        PaymentsAndBillsViewModel viewModel = new PaymentsAndBillsViewModel();
		/// <summary>
		/// The binding context is assigned before InitializeComponent, so the bindings declared in
		/// XAML resolve against viewModel as soon as they are created.
		/// </summary>
		public UploadPaymentDocPage(string IDSelectedBill)
        {
            requestJsonProofPayment.invoiceNumber = IDSelectedBill;
            BindingContext = viewModel;
            InitializeComponent();
            Utility.Utilities.TraceAnalyticsPage("page_UPLOADPAYMENTSDOC", null);
        }
        private async void backButton(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        private async void uploadButtonTapped(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            // The popup slides from off-screen to its rest position over 500 ms after the overlay
            // is made visible.
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            // The frame slides down 1000 units first, and only then is the overlay hidden, so the
            // slide-out animation stays visible.
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void deleteButton_Tapped(object sender, EventArgs e)
        {
            // Returns the page to its empty state: the upload prompt and placeholder icon come
            // back, and the gray, disabled continue button blocks going on.
            nameFileLabel.IsVisible = false;
            uploadLabel.IsVisible = true;
            deleteLabel.IsVisible = false;
            iconUploadDoc.ResourceId = "documentTecnicalRequest.svg";
            base64Image = "";
            continueButton.IsEnabled = false;
            continueButton.Style = (Style)Application.Current.Resources["GrayButton"];
        }
        /// <summary>
        /// Requires fileUploaded to be set by one of the pickers. The file is reopened from it and
        /// read whole into memory, and the bytes are sent as base64 with a fixed title and document
        /// type.
        /// </summary>
        private async void GoToPinPage(object sender, EventArgs e)
        {
            ServiceRequest_UploadDocument requestUploadDocument = new ServiceRequest_UploadDocument();
            var stream = await fileUploaded.OpenReadAsync();
            var bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int)stream.Length);
            requestUploadDocument.base64 = System.Convert.ToBase64String(bytes);
            requestUploadDocument.filename = fileUploaded.FileName;
            requestUploadDocument.title = "Attestazione Pagamento";
            requestUploadDocument.documentType = "Contratto";

            OTPProofPaymentsPage subUserOTPView =
                    new OTPProofPaymentsPage (requestUploadDocument, requestJsonProofPayment);
            // The push is not awaited, so this handler returns while the navigation is still
            // running.
            _ = Navigation.PushAsync(subUserOTPView);
        }

        /// <summary>
        /// Flow: check device support, ensure permissions, pick a medium-size photo, then encode it
        /// and switch the UI to the ready state. A null file means the user cancelled, and the page
        /// is left unchanged.
        /// </summary>
        private async void OnPickPhotoButtonClicked(object sender, EventArgs e)  
        {
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", "Sorry! Permission not granted to photos.", "OK");
                return;
            }

            var granted = await RequestCameraAndGalleryPermissions();
            if (!granted)
            {
                return;
            }

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions()
            {
                PhotoSize = PhotoSize.Medium
            });

            if (file == null)
                return;

            // The source reopens the file stream each time it loads, so it does not share the
            // stream read below.
            ImageSource imageSource = ImageSource.FromStream(() => {
                return file.GetStream();
            });

            image.Source = imageSource;
            var stream = file.GetStream();
            var bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int)stream.Length);
            base64Image = System.Convert.ToBase64String(bytes);
            // Wrapping the file path in a FileResult lets GoToPinPage handle photos and PDFs
            // through the same OpenReadAsync path.
            fileUploaded = new FileResult(file.Path);
            nameFileLabel.IsVisible = true;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            uploadLabel.IsVisible = false;
            deleteLabel.IsVisible = true;
            continueButton.IsEnabled = true;
            continueButton.Style = (Style)Application.Current.Resources["GradientButton"];
        }

        /// <summary>
        /// Works the same way as the gallery handler, but first requires both a camera and photo
        /// capture support. It also saves the taken photo to the device album.
        /// </summary>
        private async void OnGetPhotoFromCameraButtonClicked(object sender, EventArgs e)
        {
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", "Sorry! No camera available.", "OK");
                return;
            }

            var Granted = await RequestCameraAndGalleryPermissions();
            if (!Granted)
            {
                return;
            }

            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "TestPhotoFolder",
                SaveToAlbum = true,
                PhotoSize = PhotoSize.Medium
            });

            if (file == null)
                return;

            ImageSource imageSource = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });

            image.Source = imageSource;
            var stream = file.GetStream();
            var bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int)stream.Length);
            base64Image = System.Convert.ToBase64String(bytes);
            fileUploaded = new FileResult(file.Path);

            nameFileLabel.IsVisible = true;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            uploadLabel.IsVisible = false;
            deleteLabel.IsVisible = true;

            continueButton.IsEnabled = true;
            continueButton.Style = (Style)Application.Current.Resources["GradientButton"];


        }

        /// <summary>
        /// If either permission is missing, both are requested together and the fresh results
        /// replace the checked ones. Example: camera granted and storage denied leads to one
        /// request for both, and the method returns true only if both then come back Granted.
        /// </summary>
        async Task<bool> RequestCameraAndGalleryPermissions()
        {
            var cameraStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
            var storageStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
            if (cameraStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted || storageStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Camera, Permission.Storage);
                cameraStatus = results[Permission.Camera];
                storageStatus = results[Permission.Storage];
            }
            return cameraStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted && storageStatus == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }

       
      
        

        /// <summary>
        /// Only PDFs can be chosen here. Unlike the photo handlers, this path shows the file name
        /// and does not fill base64Image, because GoToPinPage encodes from fileUploaded anyway.
        /// </summary>
        private async void uploadDocument_Tapped(object sender, EventArgs e)
        {
            var result = await FilePicker.PickAsync(new PickOptions { FileTypes = FilePickerFileType.Pdf });

            if (result != null)
            {
                nameFileLabel.IsVisible = true;
                nameFileLabel.Text = result.FileName;
                iconUploadDoc.ResourceId = "documentoOk.svg";
                uploadLabel.IsVisible = false;
                deleteLabel.IsVisible = true;
                fileUploaded = result;
                continueButton.IsEnabled = true;
                continueButton.Style = (Style)Application.Current.Resources["GradientButton"];

                // Closing the info popup is started but not awaited, so the UI update above does
                // not wait for the animation.
                HideInfoPopup(sender, e);
            }
        }
        
        private async void sendButton_Clicked(object sender, EventArgs e)
        {
            // Shows the digital-signature overlay and slides its frame into view.
            // HidePopupDigitalSignature reverses this.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        /// <summary>
        /// A single-method contract that returns an image as a stream asynchronously.
        /// </summary>
        public interface IPhotoPickerService
        {
            Task<Stream> GetImageStreamAsync();
        }
    }
}
