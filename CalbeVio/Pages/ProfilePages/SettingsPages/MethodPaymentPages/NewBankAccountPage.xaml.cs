/*
 * Code-behind for a page that collects a new bank account and lets the user attach a supporting
 * document, either as a PDF from the file picker or as a photo from the gallery or camera. A PDF
 * pick keeps the chosen FileResult in fileUploaded. A photo is read in full and kept as a Base64
 * string in base64Image. Both paths switch the same name label, upload and delete labels and icon
 * to an attached state, and deleting resets them and empties base64Image. Photo actions check
 * device support and then permissions before opening the media picker.
 */
using CalbeVio.Models;
using CalbeVio.ViewModels;
using System;
using System.IO;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Pages.ProfilePages.SettingsPages.MethodPaymentPages
{

    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class NewBankAccountPage : BaseContentPage
    {
        public string base64Image;
        public FileResult fileUploaded;
        public Image image = new Image();
        MethodPaymentsViewModel viewModel = new MethodPaymentsViewModel();
        public NewBankAccountPage()
        {
            // The view model is set as BindingContext before InitializeComponent, so XAML bindings
            // find it when the page is built.
            BindingContext = viewModel;
            InitializeComponent();
        }

        private async void GoToPinPage(object sender, EventArgs e)
        {
            
        }

        public void EnableSendButton(object sender, EventArgs e)
        {
            // Turns the confirm button active by swapping in the "GradientButton" style from
            // application resources and enabling it.
            confirmButton.Style = (Style)Application.Current.Resources["GradientButton"];
            confirmButton.IsEnabled = true;
        }

        private async void deleteButton_Tapped(object sender, EventArgs e)
        {
            nameFileLabel.IsVisible = false;
            uploadLabel.IsVisible = true;
            deleteLabel.IsVisible = false;
            iconUploadDoc.ResourceId = "documentTecnicalRequest.svg";
            base64Image = "";
        }

        private async void downloadModule_Tapped(object sender, EventArgs e)
        {

        }

        private async void uploadDocument_Tapped(object sender, EventArgs e)
        {
            // Only PDF files are offered; Xamarin.Essentials returns null when the user cancels,
            // which leaves the page unchanged.
            var result = await FilePicker.PickAsync(new PickOptions
            {
                FileTypes = FilePickerFileType.Pdf
            });

            if (result != null)
            {
                nameFileLabel.IsVisible = true;
                nameFileLabel.Text = result.FileName;
                iconUploadDoc.ResourceId = "documentoOk.svg";
                uploadLabel.IsVisible = false;
                deleteLabel.IsVisible = true;
                fileUploaded = result;
                // Closing the chooser after a successful pick slides the popup away without
                // waiting for the animation.
                HideUploadPopup(sender, e);
            }
        }

        private void holderAccountSwitch_Toggled(object sender, ToggledEventArgs e)
        {

        }

        private void confirmButton_Clicked(object sender, EventArgs e)
        {

        }

        private async void uploadButtonTapped(object sender, EventArgs e)
        {
            // The overlay is shown first so the frame is visible while it slides to offset 0 over
            // 500 ms.
            UploadOverlay.IsVisible = true;
            await FramePopUpUpload.TranslateTo(0,0,500);
        }

        private async void HideUploadPopup(object sender, EventArgs e)
        {
            // The frame slides 1000 units down over 500 ms, and the overlay is hidden only after
            // that animation completes.
            await FramePopUpUpload.TranslateTo(0, 1000, 500);
            UploadOverlay.IsVisible = false;
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void OnPickPhotoButtonClicked(object sender, EventArgs e)
        {
            if (!Plugin.Media.CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", "Sorry! Permission not granted to photos.", "OK");
                return;
            }

            if (await RequestCameraAndGalleryPermissions() == false)
            {
                return;
            }

            Plugin.Media.Abstractions.MediaFile file = await Plugin.Media.CrossMedia.Current.PickPhotoAsync(new Plugin.Media.Abstractions.PickMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full
            });




            if (file == null)
                return;

            // The lambda calls GetStream each time the image source loads, separately from the
            // stream read below.
            image.Source = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });

            var fileStream = file.GetStream();
            // The buffer is sized from the stream length, so the whole photo becomes one Base64
            // string held in memory.
            byte[] bytes = new byte[fileStream.Length];
            await fileStream.ReadAsync(bytes, 0, (int)fileStream.Length);
            this.base64Image = (Convert.ToBase64String(bytes));

            nameFileLabel.IsVisible = true;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            uploadLabel.IsVisible = false;
            deleteLabel.IsVisible = true;
        }

        private async void OnGetPhotoFromCameraButtonClicked(object sender, EventArgs e)
        {
            if (!Plugin.Media.CrossMedia.Current.IsCameraAvailable ||
                !Plugin.Media.CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", "Sorry! No camera available.", "OK");
                return;
            }

            if (await RequestCameraAndGalleryPermissions() == false)
            {
                return;
            }

            // The photo is taken at full size, stored under the "TestPhotoFolder" directory and
            // also saved to the device album.
            Plugin.Media.Abstractions.MediaFile file = await Plugin.Media.CrossMedia.Current.TakePhotoAsync(new Plugin.Media.Abstractions.StoreCameraMediaOptions
            {
                PhotoSize = Plugin.Media.Abstractions.PhotoSize.Full,
                Directory = "TestPhotoFolder",
                SaveToAlbum = true
            });

            if (file == null)
                return;

            image.Source = ImageSource.FromStream(() =>
            {
                return file.GetStream();
            });

          
            var fileStream = file.GetStream();
            byte[] bytes = new byte[fileStream.Length];
            await fileStream.ReadAsync(bytes, 0, (int)fileStream.Length);
            this.base64Image = (Convert.ToBase64String(bytes));

            nameFileLabel.IsVisible = true;
            uploadLabel.IsVisible = false;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            deleteLabel.IsVisible = true;
        }

        async Task<bool> RequestCameraAndGalleryPermissions()
        {
            // The camera permission is requested first. On iOS, if it is not granted, the photos
            // permission is requested and its status replaces the camera status, so gallery access
            // alone is enough there. On other platforms only the camera status counts.
            var status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.CameraPermission>();
            if (status != Plugin.Permissions.Abstractions.PermissionStatus.Granted && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                status = DeviceInfo.Platform == DevicePlatform.iOS ? await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.PhotosPermission>() : Plugin.Permissions.Abstractions.PermissionStatus.Granted;
            }

            return status == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }
    }
}
