/*
 * A Xamarin.Forms page that collects a complaint: an address, an information type, an argument
 * that depends on the type, a message and an attached PDF or photo. Choosing a type loads that
 * type's child arguments and preselects the first one, and EnableSendButton enables sending only
 * when all three pickers have a selection. Tapping send opens a digital-signature popup, and
 * GoToPinPage then base64-encodes the attachment into an upload request. It also builds the
 * complaint request from the pickers' selected indices and pushes an OTP page that carries both
 * requests. The upload handlers set fileUploaded and the delete handler clears it; while it is
 * null, GoToPinPage does nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Plugin.Media;
using Plugin.Media.Abstractions;
using CalbeVio.Controls;
using CalbeVio.Helpers;
using CalbeVio.Model;
using CalbeVio.FenrelioApiService;
using CalbeVio.Pages.ProfilePages.SettingsPages;
using CalbeVio.FenrelioApiService.Requests;
using CalbeVio.Utility;
using CalbeVio.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FileResult = Xamarin.Essentials.FileResult;

namespace CalbeVio.Pages.ProfilePages.SupportPages.NeedHelpPages.OfferAndServicePages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SendComplaint : BaseContentPage
    {
        #region Properties

        /// <summary>
        /// Information types sorted by Order. pickerType shows this list, so
        /// pickerType.SelectedIndex in GoToPinPage points at the same entry here.
        /// </summary>
        private List<CMS_SupportData> InfoTypeList = new List<CMS_SupportData>();

        /// <summary>
        /// Child arguments of the selected type. The list is replaced on each type change and stays
        /// index-aligned with pickerArguments.
        /// </summary>
        public List<CMS_SupportData> Arguments { get; set; }
        /// <summary>
        /// Set by the photo handlers and cleared on delete. GoToPinPage reads the bytes again from
        /// fileUploaded instead of using this value.
        /// </summary>
        public string base64Image;
        public Image image = new Image();
        /// <summary>
        /// The current attachment. Null means nothing is attached, so navigation to the OTP page is
        /// blocked.
        /// </summary>
        public FileResult fileUploaded;
        public ProfileViewModel profileViewModel = new ProfileViewModel();

        #endregion

        public SendComplaint()
        {
            BindingContext = profileViewModel;

            InitializeComponent();

            InfoTypeList = SupportDataHelper.GetDataByType(SupportDataType.TipologiaInformazioni).OrderBy(x => x.Order)
                .ToList();
            Arguments = new List<CMS_SupportData>();

            // GoToPinPage indexes this same listAddressesPDR with pickerAddresses.SelectedIndex,
            // so the picker source and that list must stay identical.
            pickerAddresses.ItemsSource = profileViewModel.listAddressesPDR;
            pickerType.ItemsSource = InfoTypeList;

            Utilities.TraceAnalyticsPage("page_SENDCOMPLAINT", null);
        }

        #region UtilityMethods

        /// <summary>
        /// Ignores its arguments, so it works both as an event handler and as a direct call with
        /// nulls. It swaps between the GradientButton and GrayButton resource styles together with
        /// IsEnabled.
        /// </summary>
        public void EnableSendButton(object sender, EventArgs e)
        {
            var adressSelected = pickerAddresses.SelectedItem;
            var typeSelected = pickerType.SelectedItem;
            var argumentSelected = pickerArguments.SelectedItem;

            if (adressSelected != null && typeSelected != null && argumentSelected != null)
            {
                sendButton.Style = (Style) Application.Current.Resources["GradientButton"];
                sendButton.IsEnabled = true;
            }
            else
            {
                sendButton.Style = (Style) Application.Current.Resources["GrayButton"];
                sendButton.IsEnabled = false;
            }
        }

        #endregion

        #region EventHandler

        void pickerType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The selected type's SupportKey is the parent key used to fetch its child arguments.
            var typeSupportKey = ((CMS_SupportData) ((Picker) sender).SelectedItem).SupportKey;
            Arguments = new List<CMS_SupportData>();

            Arguments = SupportDataHelper.GetDataByParentKey(typeSupportKey).OrderBy(x => x.Order).ToList();

            pickerArguments.ItemsSource = Arguments;
            // Preselecting index 0 means an argument is already chosen after each type change, so
            // the send button can enable without the user opening the argument picker.
            pickerArguments.SelectedIndex = 0;

            stackPickerArguments.IsVisible = true;
            // Recomputes the button state now that the argument selection has changed.
            EnableSendButton(null, null);
        }

        async void sendButton_Tapped(object sender, EventArgs e)
        {
            // The overlay is shown before the popup slides to offset 0 over 500 ms. The hide
            // handlers reverse this: they slide to 1000 first, then hide the overlay once the
            // animation ends.
            OverlayDigitalSignature.IsVisible = true;
            await FramePopUpDigitalSignature.TranslateTo(0, 0, 500);
        }

        async void GoToPinPage(object sender, EventArgs e)
        {
            if (fileUploaded == null)
                return;
            ServiceRequest_UploadDocument requestUpload = new ServiceRequest_UploadDocument();
            Stream stream = await fileUploaded.OpenReadAsync();
            // The whole file is loaded into memory and base64-encoded. For example, a 3,000-byte
            // PDF becomes a 4,000-character string.
            byte[] bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int) stream.Length);
            requestUpload.base64 = Convert.ToBase64String(bytes);
            requestUpload.filename = fileUploaded.FileName;
            // Title and document type both use the same fixed label.
            requestUpload.title = "Modulo Reclamo";
            requestUpload.documentType = "Modulo Reclamo";

            // POD corrispondente all’indirizzo selezionato
            var pdrSelected = profileViewModel.listAddressesPDR[pickerAddresses.SelectedIndex];
            // The POD comes from the selected address, and assetId is then derived from that POD.
            var pod = profileViewModel.getPodPDR(pdrSelected);

            // subject1 and subject2 are the SupportKeys of the selected type and argument, found
            // by picker index. This is equivalent to InfoTypeList[index].SupportKey and
            // Arguments[index].SupportKey.
            RequestJson0525 request = new RequestJson0525()
            {
                podPdr = pod,
                assetId = profileViewModel.getAssetID(pod),
                subject1 = InfoTypeList.Select(x => x.SupportKey).ToList()[pickerType.SelectedIndex],
                subject2 = Arguments.Select(x => x.SupportKey).ToList()[pickerArguments.SelectedIndex],
                // Testo del messaggio
                note = MessageEditorView.Text
            };

            OTPSendComplaintPage otpSendComplaintPage = new OTPSendComplaintPage(requestUpload, request);
            // Not awaited, so the handler returns while navigation is still in progress.
            Navigation.PushAsync(otpSendComplaintPage);
        }

        private async void deleteButton_Tapped(object sender, EventArgs e)
        {
            nameFileLabel.IsVisible = false;
            uploadLabel.IsVisible = true;
            deleteLabel.IsVisible = false;
            iconUploadDoc.ResourceId = "documentTecnicalRequest.svg";
            // Resets the attachment state, so GoToPinPage will not proceed until a new file is
            // attached.
            base64Image = "";
            fileUploaded = null;
        }

        private async void downloadModule_Tapped(object sender, EventArgs e)
        {
            downloadDoc(TranslateHelper.GetTranslateByKey("Lbl_documentComplaintID"));
        }

        private async void uploadDocument_Tapped(object sender, EventArgs e)
        {
            // Only PDFs can be picked. If the user cancels, the result is null and any previous
            // attachment stays in place.
            FileResult result = await FilePicker.PickAsync(new PickOptions {FileTypes = FilePickerFileType.Pdf});

            if (result != null)
            {
                nameFileLabel.IsVisible = true;
                nameFileLabel.Text = result.FileName;
                iconUploadDoc.ResourceId = "documentoOk.svg";
                uploadLabel.IsVisible = false;
                deleteLabel.IsVisible = true;

                fileUploaded = result;

                // A successful pick also closes the upload options popup.
                HideInfoPopup(sender, e);
            }
        }

        // Download pdf
        public async void downloadDoc(string docId)
        {
            // IsBusy shows the loader during the download. removeLoader runs only after the PDF
            // from the "ModuloReclamo" CMS link has been saved as ModuloReclamo.pdf.
            profileViewModel.IsBusy = true;
            await CalbeVio.Utility.Utilities.DownloadPDF(new Uri(Utilities.getCMSLink("ModuloReclamo").Url), this, "ModuloReclamo.pdf");
            profileViewModel.removeLoader();
        }

        private async void uploadButtonTapped(object sender, EventArgs e)
        {
            InfoOverlay.IsVisible = true;
            await FramePopUp.TranslateTo(0, 0, 500);
        }

        private async void HideInfoPopup(object sender, EventArgs e)
        {
            await FramePopUp.TranslateTo(0, 1000, 500);
            InfoOverlay.IsVisible = false;
        }

        private async void HidePopupDigitalSignature(object sender, EventArgs e)
        {
            await FramePopUpDigitalSignature.TranslateTo(0, 1000, 500);
            OverlayDigitalSignature.IsVisible = false;
        }

        private async void OnPickPhotoButtonClicked(object sender, EventArgs e)
        {
            // Gallery flow: check that picking is supported, request permissions, pick a
            // medium-size photo, then store it the same way as a camera photo.
            if (!CrossMedia.Current.IsPickPhotoSupported)
            {
                await DisplayAlert("Photos Not Supported", "Sorry! Permission not granted to photos.", "OK");
                return;
            }

            var permission = await RequestCameraAndGalleryPermissions();
            if (!permission)
                return;

            var file = await CrossMedia.Current.PickPhotoAsync(new PickMediaOptions
            {
                PhotoSize = PhotoSize.Medium
            });

            if (file == null)
                return;

            // The stream factory reopens the file each time the image source is loaded. A separate
            // stream is opened below for the base64 copy.
            image.Source = ImageSource.FromStream(() => { return file.GetStream(); });

            Stream stream = file.GetStream();
            byte[] bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int) stream.Length);
            base64Image = Convert.ToBase64String(bytes);
            // Wrapping the photo path in a FileResult lets GoToPinPage upload photos through the
            // same path as picked PDFs.
            fileUploaded = new FileResult(file.Path);

            nameFileLabel.IsVisible = true;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            uploadLabel.IsVisible = false;
            deleteLabel.IsVisible = true;

            HideInfoPopup(sender, e);
        }

        private async void OnGetPhotoFromCameraButtonClicked(object sender, EventArgs e)
        {
            // Taking a photo requires both an available camera and take-photo support.
            if (!CrossMedia.Current.IsCameraAvailable || !CrossMedia.Current.IsTakePhotoSupported)
            {
                await DisplayAlert("No Camera", "Sorry! No camera available.", "OK");
                return;
            }

            var permission = await RequestCameraAndGalleryPermissions();
            if (!permission)
                return;

            // SaveToAlbum also stores the captured photo in the device album, inside the
            // "TestPhotoFolder" directory.
            var file = await CrossMedia.Current.TakePhotoAsync(new StoreCameraMediaOptions
            {
                Directory = "TestPhotoFolder",
                SaveToAlbum = true,
                PhotoSize = PhotoSize.Medium
            });

            if (file == null)
                return;

            image.Source = ImageSource.FromStream(() => { return file.GetStream(); });

            Stream stream = file.GetStream();
            byte[] bytes = new byte[stream.Length];
            await stream.ReadAsync(bytes, 0, (int) stream.Length);
            base64Image = Convert.ToBase64String(bytes);
            fileUploaded = new FileResult(file.Path);

            nameFileLabel.IsVisible = true;
            uploadLabel.IsVisible = false;
            iconUploadDoc.ResourceId = "documentoOk.svg";
            deleteLabel.IsVisible = true;

            HideInfoPopup(sender, e);
        }

        #endregion

        void AddressPickerFocus(System.Object sender, System.EventArgs e)
        {
            pickerAddresses.CustomFocus();
        }

        void TypePickerFocus(Object sender, System.EventArgs e)
        {
            pickerType.Focus();
        }

        void ArgumentsPickerFocus(Object sender, System.EventArgs e)
        {
            pickerArguments.Focus();
        }

        async System.Threading.Tasks.Task<bool> RequestCameraAndGalleryPermissions()
        {
            // Camera permission is requested for both the gallery and camera flows. On iOS, a
            // granted camera permission is followed by a photos-permission request, and the result
            // reflects that second status. On other platforms only the camera status counts.
            var status = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.CameraPermission>();
            if (status == Plugin.Permissions.Abstractions.PermissionStatus.Granted && DeviceInfo.Platform == DevicePlatform.iOS)
            {
                status = DeviceInfo.Platform == DevicePlatform.iOS ? await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<Plugin.Permissions.PhotosPermission>() : Plugin.Permissions.Abstractions.PermissionStatus.Granted;
            }

            return status == Plugin.Permissions.Abstractions.PermissionStatus.Granted;
        }
    }
}
