/*
 * Renders a row of single-character PIN cells, each a CustomEntry inside a Frame, generated from
 * ListPinCellModel once NumberOfCells is set. Typing, focus and backspace handlers move focus
 * between neighbouring cells, using setUpCellsTemplate to find the current, next and previous
 * frame among the row's children. A full all-digit code, whether pasted into one cell or received
 * through the SMS subscription, is spread across the cells by InsertCode. The shared flags
 * canGoOnNextCell and canCopy keep the text handler from moving focus while a code is being
 * written, and block repeated filling after a fill or a backspace.
 */
using CalbeVio.Models;
using CalbeVio.Services;
using CalbeVio.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CalbeVio.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PinEntryTemplate : StackLayout
    {
        public static readonly BindableProperty NumberOfCellsProperty =
        BindableProperty.Create("NumberOfCells", typeof(int), typeof(PinEntryTemplate), propertyChanged: NumberOfCellsPropertyChanged);

        /// <summary>
        /// Items source for the bindable layout; SetCellList appends one model per cell to it.
        /// </summary>
        public List<PinCellModel> ListPinCellModel = new List<PinCellModel>();

        public int Cells;
        public string codefromSMS;
        public CustomEntry FirstEntry;
        /// <summary>
        /// Set false only while InsertCode writes the current cell, so CustomEntry_TextChanged
        /// skips its focus-advancing step for that change.
        /// </summary>
        bool canGoOnNextCell;
        bool firstentryUnfocus;
        /// <summary>
        /// Gates InsertCode: set true when a cell receives more than one character, false after a
        /// fill and on backspace, so an SMS code is applied only while it is true.
        /// </summary>
        bool canCopy = true;

        public PinEntryTemplate()
        {
            this.InitializeComponent();
            this.BindingContext = this;
            codefromSMS = "codice";

            canGoOnNextCell = true;
            firstentryUnfocus = false;
            CommonServices.ListenToSmsRetriever();
            // The handler stores the received string and, once the cells exist, inserts it
            // starting from the first cell.
            Utilities.Subscribe<string>(this, enumSmsData.SmsRecieved,
            code =>
            {
                codefromSMS = code.ToString();
                if (FirstEntry != null)
                    InsertCode(codefromSMS, FirstEntry);
            });
        }

        private static void NumberOfCellsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The casts below assume every generated child is a Frame whose Content is a
            // CustomEntry, and indexing Children[0] needs at least one cell.
            var control = (PinEntryTemplate)bindable;
            control.Cells = (int)newValue;
            control.SetCellList();
            // Backspace handlers are attached after the items source is set, because only then
            // does stackCollection contain the generated frames.
            BindableLayout.SetItemsSource(control.stackCollection, control.ListPinCellModel);
            foreach (var item in control.stackCollection.Children)
            {
                ((CustomEntry)((Frame)item).Content).OnBackspace += control.EntryBackspaceEventHandlerAsync;
            }
            control.FirstEntry = (CustomEntry)((Frame)control.stackCollection.Children[0]).Content;
        }

        public int NumberOfCells
        {
            get { return (int)GetValue(NumberOfCellsProperty); }
            set { SetValue(NumberOfCellsProperty, value); }
        }


        //Template Functions

        void SetCellList()
        {
            for (int i = 0; i < Cells; i++)
            {
                ListPinCellModel.Add(new PinCellModel() { CellName = $"Entry_{i.ToString()}", CellIndex = i });
            }
        }

        /// <summary>
        /// Highlights the cell's frame with the Dark resource colour.
        /// </summary>
        void CustomEntry_Focused(object sender, FocusEventArgs e)
        {
            CustomEntry myEntry = sender as CustomEntry;

            Frame frame = myEntry.Parent as Frame;
            frame.BorderColor = (Color)Application.Current.Resources["Dark"];
            if (myEntry.Text != null)
            {
                // Clearing on focus means re-entering a filled cell discards its digit, which
                // raises TextChanged with an empty value.
                myEntry.Text = null;
            }

        }

        void CustomEntry_Unfocused(object sender, FocusEventArgs e)
        {
            CustomEntry myEntry = sender as CustomEntry;
            var myEntryObj = setUpCellsTemplate(myEntry);
            myEntryObj.myFrame.BorderColor = (Color)Application.Current.Resources["UltraLightGray"];
        }

        public delegate void PinEntryTemplate_TextChangedHandler(object sender, EventArgs e);

        public event PinEntryTemplate_TextChangedHandler OnTextChangedHandler;

        void CustomEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            CustomEntry myEntry = sender as CustomEntry;
            var myEntryObj = setUpCellsTemplate(myEntry);

            // A non-null value counts as input; a null value counts as removal.
            if (myEntryObj.myEntryValue != null) //inserimento
            {
                // More than one character means a paste, so copying is re-enabled and InsertCode
                // tries to spread the text over the cells.
                if (e.NewTextValue.Length > 1)
                {
                    canCopy = true;
                    InsertCode(myEntryObj.myEntryValue, myEntry);
                }

                if (canGoOnNextCell)
                {
                    if (myEntryObj.nextEntry.Text != null)
                    {
                        // Skips following cells that already hold text, stopping at the last
                        // index. Example with 4 cells: typing in cell 0 while cell 1 is filled and
                        // cell 2 empty moves nextIndex from 1 to 2, so cell 2 gets focus.
                        while (myEntryObj.nextEntry.Text != null && myEntryObj.nextIndex < ListPinCellModel.Count-1)
                        {
                            myEntryObj.nextIndex++;
                            myEntryObj.nextFrame = myEntryObj.FramesList.ElementAt(myEntryObj.nextIndex);
                            myEntryObj.nextEntry = (CustomEntry)((Frame)myEntryObj.nextFrame).Content;
                        }
                    }

                    // nextIndex is 0 only when the current cell is the last one, because
                    // setUpCellsTemplate wraps the next index, so typing in the last cell closes
                    // input.
                    if (myEntryObj.nextIndex == 0 && myEntryObj.myEntryValue != null)
                    {
                        myEntry.Unfocus();
                    }
                    else
                    {
                        if (myEntryObj.myEntryValue != null)
                        {
                            if (myEntryObj.nextEntry.Text == null)
                            {
                                myEntryObj.nextEntry?.Focus();
                            }
                            else
                            {
                                // Reached when every following cell is filled; the loop stopped on
                                // the last cell with text still present.
                                myEntryObj.nextEntry?.Unfocus();
                                myEntry.Unfocus();
                            }
                        }
                    }
                }

            }
            else
            {
                if (myEntryObj.prevEntry.Text == null && myEntryObj.myEntryValue != null)  //rimozione
                {
                    myEntry.Unfocus();
                    myEntryObj.prevEntry?.Focus();
                }
                // When the first cell is emptied, focus stays on it unless firstentryUnfocus is
                // set.
                if(myEntryObj.myFrameIndex == 0 && myEntryObj.myEntryValue == null && firstentryUnfocus)
                {
                    myEntry.Unfocus();

                }else if(myEntryObj.myFrameIndex == 0 && myEntryObj.myEntryValue == null && !firstentryUnfocus)
                {
                    myEntry.Focus();
                }

            }

            // Listeners are notified after every text change, whatever branch ran.
            this.OnTextChangedHandler?.Invoke(sender, e);
        }

        /// <summary>
        /// Fills the cells only when the text has exactly NumberOfCells characters, all ASCII
        /// digits, and canCopy is true; otherwise nothing changes.
        /// </summary>
        void InsertCode(string text, CustomEntry myEntry)
        {
            var myEntryObj = setUpCellsTemplate(myEntry);
            var siblings = ((StackLayout)myEntryObj.myFrame.Parent).Children;
            var idx_currentFrame = siblings.IndexOf(myEntryObj.myFrame);
            char[] texts = text.ToCharArray();
            if (text.Length == NumberOfCells && IsDigitsOnly(text) && canCopy)
            {
                for (int i = 1; i < NumberOfCells; i++)
                {
                    // The walk wraps past the last frame to index 0. Example with 4 cells and
                    // "1234" pasted into cell 2: cells 3, 0 and 1 receive "2", "3" and "4", then
                    // cell 2 gets "1".
                    var idx_nextFrame = (idx_currentFrame + 1) >= siblings.Count ? 0 : idx_currentFrame + 1;
                    var nextFrame = siblings.ElementAt(idx_nextFrame);
                    idx_currentFrame = idx_nextFrame;
                    ((CustomEntry)((Frame)(nextFrame)).Content).Text = texts[i].ToString();
                }
                canCopy = false;
                // The current cell is written last, with advancing suppressed, replacing the
                // pasted multi-character text with its first digit.
                canGoOnNextCell = false;
                string testfinito = texts[0].ToString();
                myEntry.Text = testfinito;
                canGoOnNextCell = true;
            }
        }

        /// <summary>
        /// Disables further pasting, restores the current frame's border, then highlights the
        /// previous cell through CustomEntry_Focused, which also clears that cell's text, before
        /// giving it real focus.
        /// </summary>
        public void EntryBackspaceEventHandlerAsync(object sender, EventArgs e)
        {
            canCopy = false;
            /*
             * HERE WE MANAGE THE BACK OPERATION WITH THE DELETE BUTTON
             * BASICALLY WE UNFOCUS THE ENTRY THE USER IS ON AND WE FOCUS THE ONE
             * BEFORE
             */
            CustomEntry myEntry = sender as CustomEntry;
            var myEntryObj = setUpCellsTemplate(myEntry);
            CustomEntry_Unfocused(myEntry, null);
            CustomEntry_Focused(myEntryObj.prevEntry, null);
            canGoOnNextCell = true;
            myEntryObj.prevEntry.Focus();
        }

        void getTextFromPinEntry(CellsTemplate cellsObj)
        {
            var siblings = stackCollection.Children;
        }

        /// <summary>
        /// Accepts only characters '0' to '9'; an empty string returns true.
        /// </summary>
        bool IsDigitsOnly(string str)
        {
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Snapshot of one cell's position among its sibling frames, built by setUpCellsTemplate
        /// for each handler call.
        /// </summary>
        public class CellsTemplate
        {
            public string myEntryValue { get; set; }

            public Frame myFrame { get; set; }

            public CustomEntry nextEntry { get; set; }

            public CustomEntry prevEntry { get; set; }

            public IList<View> FramesList { get; set; }

            public int myFrameIndex { get; set; }
            public int nextIndex { get; set; }
            public View nextFrame { get; set; }

            public int prevIndex { get; set; }
            public View prevFrame { get; set; }
        }
        public CellsTemplate setUpCellsTemplate(CustomEntry myEntry)
        {
            Frame myFrame = myEntry.Parent as Frame;
            var siblings = ((StackLayout)myFrame.Parent).Children;
            var idx_currentFrame = siblings.IndexOf(myFrame);
            // The next index wraps: with 4 cells, current 3 gives next 0.
            var idx_nextFrame = (idx_currentFrame + 1) >= siblings.Count ? 0 : idx_currentFrame + 1;
            // The previous index clamps at 0, so cell 0 and cell 1 both report cell 0 as previous.
            var idx_prevFrame = (idx_currentFrame - 1) <= 0 ? 0 : idx_currentFrame - 1;
            var nextFrame = siblings.ElementAt(idx_nextFrame) as View;
            var prevFrame = siblings.ElementAt(idx_prevFrame) as View;
            CustomEntry nextEntry = (CustomEntry)((Frame)nextFrame).Content;
            CustomEntry prevEntry = (CustomEntry)((Frame)prevFrame).Content;

            CellsTemplate myCellsTemplate = new CellsTemplate
            {
                myFrame = myFrame,
                nextEntry = nextEntry,
                prevEntry = prevEntry,
                FramesList = siblings,
                myFrameIndex = idx_currentFrame,
                nextIndex = idx_nextFrame,
                nextFrame = nextFrame,
                prevIndex = idx_prevFrame,
                prevFrame = prevFrame,
                myEntryValue = myEntry.Text
            };

            return myCellsTemplate;
        }
    }
}
