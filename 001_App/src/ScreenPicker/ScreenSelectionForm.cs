/*
 * Dialog that lets the user pick a display from a drop-down list, ordered left to right by screen
 * position. Loading fills the list and logs each screen's bounds and working area, then the
 * primary screen's. Each list entry remembers the screen's position in Screen.AllScreens. Every
 * selection change, and the OK click, copies the chosen entry into SelectedScreen and
 * CurrentIndex. The caller reads those after the dialog closes with OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using App.Logging.Engine;
using App.Skins;
using Resources3;

namespace ScreenPicker
{
    public partial class ScreenSelectionForm : Form
    {
        private Screen selectedScreen;
        /// <summary>
        /// Position in Screen.AllScreens, not in the combo; -1 when no entry is selected.
        /// </summary>
        private int currentIndex;
        private System.ComponentModel.IContainer components = null;

        public Screen SelectedScreen
        {
            get { return selectedScreen; }
        }

        public int CurrentIndex
        {
            get { return currentIndex; }
        }

        public ScreenSelectionForm()
        {
            InitializeComponent();
        }

        private void OnLoad(object sender, EventArgs e)
        {
            PopulateScreensCombo();
        }

        private void PopulateScreensCombo()
        {
            // Sorting by left edge lists displays left to right: with screens at x=1920 and x=0,
            // the x=0 screen comes first.
            var querySheen = Screen.AllScreens.OrderBy(s => s.Bounds.Left);

            using (var enumerator = querySheen.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    var currentScreen = enumerator.Current;
                    // Maps the sorted screen back to its position in the unsorted
                    // Screen.AllScreens, so the x=0 screen above may still get index 1.
                    var matchIndex = Array.FindIndex(Screen.AllScreens, s => s.Equals(currentScreen));

                    screensCombo.Items.Add(new ScreenItem(matchIndex, currentScreen));

                    Logger.Log(string.Format(ResourceStrings.GetString(125790), matchIndex, currentScreen.Bounds,
                            currentScreen.WorkingArea),
                        SkinOptions.GetAccentPalette(),
                        Logger.LogLevel.Information,
                        ResourceStrings.GetString(125860),
                        ResourceStrings.GetString(126036),
                        35);
                }
            }

            Logger.Log(string.Format(ResourceStrings.GetString(126080), Screen.PrimaryScreen.Bounds, Screen.PrimaryScreen.WorkingArea),
                SkinOptions.GetAccentPalette(),
                Logger.LogLevel.Information,
                ResourceStrings.GetString(125860),
                ResourceStrings.GetString(126036),
                38);

            screensCombo.DisplayMember = ResourceStrings.GetString(126144);
            // Selecting the first entry raises SelectedIndexChanged, so the properties are set
            // before the user acts; this needs at least one item in the combo.
            screensCombo.SelectedIndex = 0;
        }

        private void HandleScreensComboChange()
        {
            // The "as" cast yields null when nothing is selected, which leaves the screen null and
            // the index -1.
            var screenSelectedItem = screensCombo.SelectedItem as ScreenItem;

            selectedScreen = screenSelectedItem?.GetScreen();

            currentIndex = screenSelectedItem?.Index ?? -1;
        }

        private void OnScreensComboChange(object sender, EventArgs e)
        {
            HandleScreensComboChange();
        }

        private void OnOKButtonClick(object sender, EventArgs e)
        {
            // Reads the selection again so the properties match the combo at the moment OK is
            // clicked.
            HandleScreensComboChange();
            // Setting DialogResult on a modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenSelectionForm));
            this.screenSel = new System.Windows.Forms.Label();
            this.screensCombo = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.screenGroup = new System.Windows.Forms.GroupBox();
            this.screenGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // screenSel
            // 
            this.screenSel.AutoSize = true;
            this.screenSel.Location = new System.Drawing.Point(15, 25);
            this.screenSel.Name = ResourceStrings.GetString(126176);
            this.screenSel.Size = new System.Drawing.Size(227, 13);
            this.screenSel.TabIndex = 6;
            this.screenSel.Text = ResourceStrings.GetString(126194);
            // 
            // screensCombo
            // 
            this.screensCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.screensCombo.FormattingEnabled = true;
            this.screensCombo.Location = new System.Drawing.Point(247, 22);
            this.screensCombo.Name = ResourceStrings.GetString(126292);
            this.screensCombo.Size = new System.Drawing.Size(141, 21);
            this.screensCombo.TabIndex = 7;
            this.screensCombo.SelectedIndexChanged += new System.EventHandler(this.OnScreensComboChange);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 150);
            this.label5.Name = ResourceStrings.GetString(126316);
            this.label5.Size = new System.Drawing.Size(371, 32);
            this.label5.TabIndex = 23;
            this.label5.Text = ResourceStrings.GetString(126334);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 105);
            this.label4.Name = ResourceStrings.GetString(126554);
            this.label4.Size = new System.Drawing.Size(379, 45);
            this.label4.TabIndex = 22;
            this.label4.Text = ResourceStrings.GetString(126572);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(13, 73);
            this.label3.Name = ResourceStrings.GetString(126932);
            this.label3.Size = new System.Drawing.Size(379, 32);
            this.label3.TabIndex = 21;
            this.label3.Text = ResourceStrings.GetString(126950);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 41);
            this.label2.Name = ResourceStrings.GetString(127138);
            this.label2.Size = new System.Drawing.Size(379, 32);
            this.label2.TabIndex = 20;
            this.label2.Text = ResourceStrings.GetString(127156);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = ResourceStrings.GetString(127354);
            this.label1.Size = new System.Drawing.Size(379, 32);
            this.label1.TabIndex = 19;
            this.label1.Text = ResourceStrings.GetString(127372);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(666, 188);
            this.okButton.Name = ResourceStrings.GetString(274);
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 25;
            this.okButton.Text = ResourceStrings.GetString(288);
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.OnOKButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(747, 188);
            this.cancelButton.Name = ResourceStrings.GetString(1840);
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 26;
            this.cancelButton.Text = ResourceStrings.GetString(1862);
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // screenGroup
            // 
            this.screenGroup.Controls.Add(this.screensCombo);
            this.screenGroup.Controls.Add(this.screenSel);
            this.screenGroup.Location = new System.Drawing.Point(404, 11);
            this.screenGroup.Name = ResourceStrings.GetString(6486);
            this.screenGroup.Size = new System.Drawing.Size(415, 164);
            this.screenGroup.TabIndex = 27;
            this.screenGroup.TabStop = false;
            this.screenGroup.Text = ResourceStrings.GetString(127612);
            // 
            // ScreenSelectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(834, 223);
            this.Controls.Add(this.screenGroup);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(ResourceStrings.GetString(1434))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = ResourceStrings.GetString(127662);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = ResourceStrings.GetString(127698);
            this.Load += new System.EventHandler(this.OnLoad);
            this.screenGroup.ResumeLayout(false);
            this.screenGroup.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label screenSel;

        private System.Windows.Forms.ComboBox screensCombo;

        private System.Windows.Forms.Label label5;

        private System.Windows.Forms.Label label4;

        private System.Windows.Forms.Label label3;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Button okButton;

        private System.Windows.Forms.Button cancelButton;

        private System.Windows.Forms.GroupBox screenGroup;

        private partial class ScreenItem
        {
            /// <summary>
            /// Position in Screen.AllScreens, as found when the combo was filled.
            /// </summary>
            private readonly int index;
            private readonly Screen screen;

            public ScreenItem(int index, Screen screen)
            {
                this.index = index;
                this.screen = screen;
            }

            public int Index
            {
                get { return index; }
            }

            public Screen GetScreen()
            {
                return screen;
            }

            /// <summary>
            /// Shows index + 1, so the first screen is numbered 1. For example, index 0 at
            /// 1920x1080 formats with 1, 1920 and 1080.
            /// </summary>
            public string ScreenNameText => string.Format(ResourceStrings.GetString(132018), index + 1, screen.Bounds.Width,
                screen.Bounds.Height);
        }
    }
}
