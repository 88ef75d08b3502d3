/*
 * Extends a TextBox so that, on each key release, it asks the SourceData delegate for products
 * matching the typed text and lists them in a read-only grid below the box, with a hint label
 * under the grid. Up and Down move the selected row. Enter, Tab or a click on a cell copies that
 * row's product into SelectedItem, puts its name in Text, hides the grid and raises NameSelected.
 * Escape hides the grid. _formerValue holds the last searched text, so a key release that leaves
 * the text unchanged does nothing. The grid and label join the parent's controls only when first
 * shown, so the box must have a parent by then.
 */
using Inventories.DataAccess.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
namespace Inwentaryzator.WinFormsGUI.CustomControls
{
    public class AutoCompleteProductNamesTextBox : TextBox
    {
        #region Private fields
        /// <summary>
        /// Shows the matches by binding a List&lt;Product&gt; to its Code and Name columns; it
        /// starts hidden.
        /// </summary>
        private  DataGridView _gridView;

        /// <summary>
        /// Hint shown and hidden together with the grid.
        /// </summary>
        private  Label _label;

        /// <summary>
        /// Helper flag
        /// </summary>
        private  bool _isAdded;

        /// <summary>
        /// Helper value
        /// </summary>
        private string _formerValue = string.Empty;

   
    
        
        #endregion

        #region Public properties

        /// <summary>
        /// Typing does not clear this, so it can still hold an earlier pick after Text has changed.
        /// </summary>
        [Browsable(false)]
        public Product SelectedItem { get; private set; }

        /// <summary>
        /// Hidden from the designer's property grid.
        /// </summary>
        [Browsable(false)]
        public bool ShowUnitPrice2
        {
            get { return showUnitPrice2; }
            set { showUnitPrice2 = value; }
        }
        #endregion

        #region Public events
        /// <summary>
        /// Raised after SelectedItem and Text are set and the grid is hidden; the sender is null
        /// when a mouse click made the choice.
        /// </summary>
        public event EventHandler NameSelected;
        #endregion

        #region Public methods
        /// <summary>
        /// Returns the products matching the entered text
        /// </summary>
        public Func<string, IEnumerable<Product>> SourceData;
        #endregion

        #region Constructors, Initialization
        public AutoCompleteProductNamesTextBox()
        {
            // ResetListBox uses _gridView and _label, so they must be built first.
            InitializeComponent();
            ResetListBox();
        }

        /// <summary>
        /// Builds the grid and label without giving them a parent. Grid key presses go to this
        /// box's KeyDown handler, and focus landing on the grid moves to the parent.
        /// </summary>
        private void InitializeComponent()
        {
            _gridView = new DataGridView
            {
                AutoGenerateColumns = false,
                ReadOnly = true,
                ColumnHeadersVisible = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false,
                BackgroundColor = SystemColors.Window,
                AllowUserToResizeColumns = false,
                AllowUserToResizeRows = false
            };
            _gridView.KeyDown += this_KeyDown;
            _gridView.MouseClick += _gridView_MouseClick;
            _gridView.MouseMove += _gridView_MouseMove;
            _gridView.GotFocus += (o, e) => Parent.Focus();
            _gridView.Columns.AddRange(new DataGridViewColumn[]
                                       {
                                           new DataGridViewTextBoxColumn
                                           {
                                               DataPropertyName = "Code",
                                               ReadOnly = true
                                           },
                                           new DataGridViewTextBoxColumn
                                           {
                                               DataPropertyName = "Name",
                                               ReadOnly = true,
                                               AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill
                                           }
                                       });
            KeyDown += this_KeyDown;
            KeyUp += this_KeyUp;
            _label = new Label
            {
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.LightYellow,
                Font = new Font("Microsoft Sans Serif", 10.2F, FontStyle.Italic | FontStyle.Bold, GraphicsUnit.Point),
                Text = "ESC - zamknij okno autopodpowiedzi",
                TextAlign = ContentAlignment.MiddleCenter
            };
        }

        #endregion

        #region Private methods
        void _gridView_MouseMove(object sender, MouseEventArgs e)
        {
            // Only events with a nonzero wheel delta select the row under the pointer.
            if (e.Delta == 0)
            {
                return;
            }
            var hti = _gridView.HitTest(e.X, e.Y);
            if (hti.Type == DataGridViewHitTestType.Cell)
            {
                _gridView.Rows[hti.RowIndex].Selected = true;
            }
        }

        void _gridView_MouseClick(object sender, MouseEventArgs e)
        {
            var hti = _gridView.HitTest(e.X, e.Y);
            if (hti.Type == DataGridViewHitTestType.Cell)
            {
                _gridView.Rows[hti.RowIndex].Selected = true;
                // A click reuses the Return path with a null sender.
                this_KeyDown(null, new KeyEventArgs(Keys.Return));
            }
        }

        private  void ShowListBox()
        {
            // Attaches and positions the controls once; later calls only show them again.
            if (!_isAdded)
            {
                Parent.Controls.Add(_gridView);
                _gridView.Left = Left;
                _gridView.Top = Top + Height;
                _gridView.Width = Width;

                Parent.Controls.Add(_label);
                _label.Top = _gridView.Top + _gridView.Bottom;
                _label.Left = Left;
                _label.Width = Width;

                _isAdded = true;
            }
            _gridView.Visible = true;
            _label.Visible = true;
            // Brings them in front so they draw over neighbouring controls.
            _gridView.BringToFront();
            _label.BringToFront();
        }

        private  void ResetListBox()
        {
            _gridView.Visible = false;
            _label.Visible = false;
        }

        private  void this_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs after every key, arrows included; unchanged text returns early, so moving
            // through rows keeps the list.
            UpdateListBox();
        }

        private  void this_KeyDown(object sender, KeyEventArgs e)
        {
            // Read before the switch so Up and Down step from the current row.
            var selectedItem = _gridView.SelectedRows.Count > 0 ? _gridView.SelectedRows[0] : null;

            switch (e.KeyCode)
            {
                case Keys.Escape:
                    ResetListBox();
                    e.Handled = true;
                    break;
                case Keys.Tab:
                case Keys.Return:
                    if (_gridView.Visible)
                    {
                        if (_gridView.SelectedRows.Count == 0)
                        {
                            // Leaving the key unhandled allows its default behaviour.
                            e.Handled = false;
                            return;
                        }
                        SelectedItem = (Product)_gridView.SelectedRows[0].DataBoundItem;
                        Text = SelectedItem.Name;
                        // The picked name is not searched again when the key comes up.
                        _formerValue = Text;
                        ResetListBox();
                        e.Handled = true;
                        if (NameSelected != null)
                        {
                            NameSelected(sender, new EventArgs());
                        }
                    }
                    break;
                case Keys.Down:
                    if (_gridView.Visible && selectedItem != null)
                    {
                        // Stops at the ends: with 3 rows, Down on index 2 keeps index 2.
                        if (selectedItem.Index < _gridView.Rows.Count - 1)
                        {
                            _gridView.Rows[selectedItem.Index + 1].Selected = true;
                            // Setting CurrentCell also scrolls the row into view.
                            _gridView.CurrentCell = _gridView.Rows[selectedItem.Index + 1].Cells[0];
                        }
                    }
                    // Arrow keys are marked handled even when the grid is hidden.
                    e.Handled = true;
                    break;
                case Keys.Up:
                    if (_gridView.Visible && selectedItem != null)
                    {
                        if (selectedItem.Index > 0)
                        {
                            _gridView.Rows[selectedItem.Index - 1].Selected = true;
                            _gridView.CurrentCell = _gridView.Rows[selectedItem.Index - 1].Cells[0];
                        }
                    }
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// While the grid is visible, Tab counts as input, so KeyDown receives it and picks the row
        /// instead of moving focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData)
            {
                case Keys.Tab:
                    if (_gridView.Visible)
                    {
                        return true;
                    }
                    return false;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Populates the listbox with the items containing the input text.
        /// </summary>
        private void UpdateListBox()
        {
            if (Text == _formerValue)
            {
                return;
            }
            _formerValue = Text;
            if (SourceData != null && Text.Length > 0)
            {
                // Fetches the results once; the same list is tested and then bound.
                List<Product> matchingProducts = SourceData(Text).ToList();

                if (matchingProducts.Any())
                {
                    ShowListBox();
                    // Height is fixed at 200, so the label goes 200 below the grid's top, just
                    // under it.
                    _gridView.Height = 200;
                    _gridView.Width = Width;
                    _gridView.DataSource = matchingProducts;
                    // Preselects the first match so Enter takes it at once.
                    _gridView.Rows[0].Selected = true;

                    _label.Top = _gridView.Top + 200;
                    _label.Width = Width;
                }
                else
                
                {
                    ResetListBox();
                }
            }
            else
            {
                // Empty text or no SourceData hides the grid.
                ResetListBox();
            }

        }
        #endregion
        private bool showUnitPrice2;
    }
}
