namespace BoF3Viewer
{
  partial class MainForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.menuStrip = new System.Windows.Forms.MenuStrip();
      this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openGraphicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openPaletteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this.saveImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.exportAnimationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.entriesLabel = new System.Windows.Forms.Label();
      this.entriesListBox = new System.Windows.Forms.ListBox();
      this.charactersLabel = new System.Windows.Forms.Label();
      this.mapListBox = new System.Windows.Forms.ListBox();
      this.paddingXLabel = new System.Windows.Forms.Label();
      this.paddingXNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.paddingYLabel = new System.Windows.Forms.Label();
      this.paddingYNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.blockLabel = new System.Windows.Forms.Label();
      this.blockNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.paletteLabel = new System.Windows.Forms.Label();
      this.paletteNumericUpDown = new System.Windows.Forms.NumericUpDown();
      this.equalWidthsCheckBox = new System.Windows.Forms.CheckBox();
      this.bordersCheckBox = new System.Windows.Forms.CheckBox();
      this.unusedCheckBox = new System.Windows.Forms.CheckBox();
      this.color0CheckBox = new System.Windows.Forms.CheckBox();
      this.picturePanel = new System.Windows.Forms.Panel();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.listingTextBox = new System.Windows.Forms.TextBox();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.graphicsFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.paletteFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.menuStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.paddingXNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.paddingYNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.blockNumericUpDown)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.paletteNumericUpDown)).BeginInit();
      this.picturePanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
      this.SuspendLayout();
      // 
      // menuStrip
      // 
      this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
      this.menuStrip.Location = new System.Drawing.Point(0, 0);
      this.menuStrip.Name = "menuStrip";
      this.menuStrip.Size = new System.Drawing.Size(784, 24);
      this.menuStrip.TabIndex = 0;
      // 
      // fileToolStripMenuItem
      // 
      this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.openGraphicsToolStripMenuItem,
            this.openPaletteToolStripMenuItem,
            this.toolStripSeparator1,
            this.saveImageToolStripMenuItem,
            this.exportAnimationsToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
      this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
      this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
      this.fileToolStripMenuItem.Text = "&File";
      // 
      // openToolStripMenuItem
      // 
      this.openToolStripMenuItem.Name = "openToolStripMenuItem";
      this.openToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.openToolStripMenuItem.Text = "&Open...";
      this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
      // 
      // openGraphicsToolStripMenuItem
      // 
      this.openGraphicsToolStripMenuItem.Name = "openGraphicsToolStripMenuItem";
      this.openGraphicsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.openGraphicsToolStripMenuItem.Text = "Open &graphics...";
      this.openGraphicsToolStripMenuItem.Click += new System.EventHandler(this.openGraphicsToolStripMenuItem_Click);
      // 
      // openPaletteToolStripMenuItem
      // 
      this.openPaletteToolStripMenuItem.Name = "openPaletteToolStripMenuItem";
      this.openPaletteToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.openPaletteToolStripMenuItem.Text = "Open &palette...";
      this.openPaletteToolStripMenuItem.Click += new System.EventHandler(this.openPaletteToolStripMenuItem_Click);
      // 
      // toolStripSeparator1
      // 
      this.toolStripSeparator1.Name = "toolStripSeparator1";
      this.toolStripSeparator1.Size = new System.Drawing.Size(177, 6);
      // 
      // saveImageToolStripMenuItem
      // 
      this.saveImageToolStripMenuItem.Name = "saveImageToolStripMenuItem";
      this.saveImageToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.saveImageToolStripMenuItem.Text = "&Save image...";
      this.saveImageToolStripMenuItem.Click += new System.EventHandler(this.saveImageToolStripMenuItem_Click);
      // 
      // exportAnimationsToolStripMenuItem
      // 
      this.exportAnimationsToolStripMenuItem.Name = "exportAnimationsToolStripMenuItem";
      this.exportAnimationsToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.exportAnimationsToolStripMenuItem.Text = "&Export animations...";
      this.exportAnimationsToolStripMenuItem.Click += new System.EventHandler(this.exportAnimationsToolStripMenuItem_Click);
      // 
      // toolStripSeparator2
      // 
      this.toolStripSeparator2.Name = "toolStripSeparator2";
      this.toolStripSeparator2.Size = new System.Drawing.Size(177, 6);
      // 
      // exitToolStripMenuItem
      // 
      this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
      this.exitToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
      this.exitToolStripMenuItem.Text = "E&xit";
      this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
      // 
      // entriesLabel
      // 
      this.entriesLabel.AutoSize = true;
      this.entriesLabel.Location = new System.Drawing.Point(12, 30);
      this.entriesLabel.Name = "entriesLabel";
      this.entriesLabel.Size = new System.Drawing.Size(42, 13);
      this.entriesLabel.TabIndex = 1;
      this.entriesLabel.Text = "Entries:";
      // 
      // entriesListBox
      // 
      this.entriesListBox.FormattingEnabled = true;
      this.entriesListBox.HorizontalScrollbar = true;
      this.entriesListBox.Location = new System.Drawing.Point(12, 46);
      this.entriesListBox.Name = "entriesListBox";
      this.entriesListBox.Size = new System.Drawing.Size(300, 134);
      this.entriesListBox.TabIndex = 2;
      this.entriesListBox.SelectedIndexChanged += new System.EventHandler(this.entriesListBox_SelectedIndexChanged);
      // 
      // charactersLabel
      // 
      this.charactersLabel.AutoSize = true;
      this.charactersLabel.Location = new System.Drawing.Point(12, 188);
      this.charactersLabel.Name = "charactersLabel";
      this.charactersLabel.Size = new System.Drawing.Size(61, 13);
      this.charactersLabel.TabIndex = 3;
      this.charactersLabel.Text = "Characters:";
      // 
      // mapListBox
      // 
      this.mapListBox.FormattingEnabled = true;
      this.mapListBox.Location = new System.Drawing.Point(12, 204);
      this.mapListBox.Name = "mapListBox";
      this.mapListBox.Size = new System.Drawing.Size(300, 134);
      this.mapListBox.TabIndex = 4;
      this.mapListBox.SelectedIndexChanged += new System.EventHandler(this.option_Changed);
      // 
      // paddingXLabel
      // 
      this.paddingXLabel.AutoSize = true;
      this.paddingXLabel.Location = new System.Drawing.Point(12, 350);
      this.paddingXLabel.Name = "paddingXLabel";
      this.paddingXLabel.Size = new System.Drawing.Size(58, 13);
      this.paddingXLabel.TabIndex = 5;
      this.paddingXLabel.Text = "Padding X:";
      // 
      // paddingXNumericUpDown
      // 
      this.paddingXNumericUpDown.Location = new System.Drawing.Point(92, 348);
      this.paddingXNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.paddingXNumericUpDown.Name = "paddingXNumericUpDown";
      this.paddingXNumericUpDown.Size = new System.Drawing.Size(60, 20);
      this.paddingXNumericUpDown.TabIndex = 6;
      this.paddingXNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this.paddingXNumericUpDown.ValueChanged += new System.EventHandler(this.option_Changed);
      // 
      // paddingYLabel
      // 
      this.paddingYLabel.AutoSize = true;
      this.paddingYLabel.Location = new System.Drawing.Point(168, 350);
      this.paddingYLabel.Name = "paddingYLabel";
      this.paddingYLabel.Size = new System.Drawing.Size(58, 13);
      this.paddingYLabel.TabIndex = 7;
      this.paddingYLabel.Text = "Padding Y:";
      // 
      // paddingYNumericUpDown
      // 
      this.paddingYNumericUpDown.Location = new System.Drawing.Point(252, 348);
      this.paddingYNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.paddingYNumericUpDown.Name = "paddingYNumericUpDown";
      this.paddingYNumericUpDown.Size = new System.Drawing.Size(60, 20);
      this.paddingYNumericUpDown.TabIndex = 8;
      this.paddingYNumericUpDown.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this.paddingYNumericUpDown.ValueChanged += new System.EventHandler(this.option_Changed);
      // 
      // blockLabel
      // 
      this.blockLabel.AutoSize = true;
      this.blockLabel.Location = new System.Drawing.Point(12, 378);
      this.blockLabel.Name = "blockLabel";
      this.blockLabel.Size = new System.Drawing.Size(37, 13);
      this.blockLabel.TabIndex = 9;
      this.blockLabel.Text = "Block:";
      // 
      // blockNumericUpDown
      // 
      this.blockNumericUpDown.Location = new System.Drawing.Point(92, 376);
      this.blockNumericUpDown.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.blockNumericUpDown.Name = "blockNumericUpDown";
      this.blockNumericUpDown.Size = new System.Drawing.Size(60, 20);
      this.blockNumericUpDown.TabIndex = 10;
      this.blockNumericUpDown.ValueChanged += new System.EventHandler(this.option_Changed);
      // 
      // paletteLabel
      // 
      this.paletteLabel.AutoSize = true;
      this.paletteLabel.Location = new System.Drawing.Point(168, 378);
      this.paletteLabel.Name = "paletteLabel";
      this.paletteLabel.Size = new System.Drawing.Size(43, 13);
      this.paletteLabel.TabIndex = 11;
      this.paletteLabel.Text = "Palette:";
      // 
      // paletteNumericUpDown
      // 
      this.paletteNumericUpDown.Location = new System.Drawing.Point(252, 376);
      this.paletteNumericUpDown.Maximum = new decimal(new int[] {
            0,
            0,
            0,
            0});
      this.paletteNumericUpDown.Name = "paletteNumericUpDown";
      this.paletteNumericUpDown.Size = new System.Drawing.Size(60, 20);
      this.paletteNumericUpDown.TabIndex = 12;
      this.paletteNumericUpDown.ValueChanged += new System.EventHandler(this.option_Changed);
      // 
      // equalWidthsCheckBox
      // 
      this.equalWidthsCheckBox.AutoSize = true;
      this.equalWidthsCheckBox.Checked = true;
      this.equalWidthsCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
      this.equalWidthsCheckBox.Location = new System.Drawing.Point(12, 406);
      this.equalWidthsCheckBox.Name = "equalWidthsCheckBox";
      this.equalWidthsCheckBox.Size = new System.Drawing.Size(89, 17);
      this.equalWidthsCheckBox.TabIndex = 13;
      this.equalWidthsCheckBox.Text = "Equal widths";
      this.equalWidthsCheckBox.UseVisualStyleBackColor = true;
      this.equalWidthsCheckBox.CheckedChanged += new System.EventHandler(this.option_Changed);
      // 
      // bordersCheckBox
      // 
      this.bordersCheckBox.AutoSize = true;
      this.bordersCheckBox.Location = new System.Drawing.Point(168, 406);
      this.bordersCheckBox.Name = "bordersCheckBox";
      this.bordersCheckBox.Size = new System.Drawing.Size(62, 17);
      this.bordersCheckBox.TabIndex = 14;
      this.bordersCheckBox.Text = "Borders";
      this.bordersCheckBox.UseVisualStyleBackColor = true;
      this.bordersCheckBox.CheckedChanged += new System.EventHandler(this.option_Changed);
      // 
      // unusedCheckBox
      // 
      this.unusedCheckBox.AutoSize = true;
      this.unusedCheckBox.Location = new System.Drawing.Point(12, 430);
      this.unusedCheckBox.Name = "unusedCheckBox";
      this.unusedCheckBox.Size = new System.Drawing.Size(97, 17);
      this.unusedCheckBox.TabIndex = 15;
      this.unusedCheckBox.Text = "Unused frames";
      this.unusedCheckBox.UseVisualStyleBackColor = true;
      this.unusedCheckBox.CheckedChanged += new System.EventHandler(this.option_Changed);
      // 
      // color0CheckBox
      // 
      this.color0CheckBox.AutoSize = true;
      this.color0CheckBox.Location = new System.Drawing.Point(168, 430);
      this.color0CheckBox.Name = "color0CheckBox";
      this.color0CheckBox.Size = new System.Drawing.Size(62, 17);
      this.color0CheckBox.TabIndex = 16;
      this.color0CheckBox.Text = "Colour 0";
      this.color0CheckBox.UseVisualStyleBackColor = true;
      this.color0CheckBox.CheckedChanged += new System.EventHandler(this.option_Changed);
      // 
      // picturePanel
      // 
      this.picturePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.picturePanel.AutoScroll = true;
      this.picturePanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.picturePanel.Controls.Add(this.pictureBox);
      this.picturePanel.Location = new System.Drawing.Point(324, 30);
      this.picturePanel.Name = "picturePanel";
      this.picturePanel.Size = new System.Drawing.Size(448, 350);
      this.picturePanel.TabIndex = 17;
      // 
      // pictureBox
      // 
      this.pictureBox.Location = new System.Drawing.Point(0, 0);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(100, 50);
      this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
      this.pictureBox.TabIndex = 0;
      this.pictureBox.TabStop = false;
      // 
      // listingTextBox
      // 
      this.listingTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.listingTextBox.Font = new System.Drawing.Font("Courier New", 8.25F);
      this.listingTextBox.Location = new System.Drawing.Point(324, 386);
      this.listingTextBox.Multiline = true;
      this.listingTextBox.Name = "listingTextBox";
      this.listingTextBox.ReadOnly = true;
      this.listingTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.listingTextBox.Size = new System.Drawing.Size(448, 163);
      this.listingTextBox.TabIndex = 18;
      this.listingTextBox.WordWrap = false;
      // 
      // openFileDialog
      // 
      this.openFileDialog.Filter = "EMI archives (*.emi)|*.emi|All files (*.*)|*.*";
      // 
      // graphicsFileDialog
      // 
      this.graphicsFileDialog.Filter = "4-bit graphics, IM4 (*.*)|*.*|8-bit graphics, IM8 (*.*)|*.*";
      this.graphicsFileDialog.Title = "Open graphics";
      // 
      // paletteFileDialog
      // 
      this.paletteFileDialog.Filter = "All files (*.*)|*.*";
      this.paletteFileDialog.Title = "Open palette";
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.DefaultExt = "png";
      this.saveFileDialog.Filter = "PNG images (*.png)|*.png";
      // 
      // MainForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(784, 561);
      this.Controls.Add(this.entriesLabel);
      this.Controls.Add(this.entriesListBox);
      this.Controls.Add(this.charactersLabel);
      this.Controls.Add(this.mapListBox);
      this.Controls.Add(this.paddingXLabel);
      this.Controls.Add(this.paddingXNumericUpDown);
      this.Controls.Add(this.paddingYLabel);
      this.Controls.Add(this.paddingYNumericUpDown);
      this.Controls.Add(this.blockLabel);
      this.Controls.Add(this.blockNumericUpDown);
      this.Controls.Add(this.paletteLabel);
      this.Controls.Add(this.paletteNumericUpDown);
      this.Controls.Add(this.equalWidthsCheckBox);
      this.Controls.Add(this.bordersCheckBox);
      this.Controls.Add(this.unusedCheckBox);
      this.Controls.Add(this.color0CheckBox);
      this.Controls.Add(this.picturePanel);
      this.Controls.Add(this.listingTextBox);
      this.Controls.Add(this.menuStrip);
      this.MainMenuStrip = this.menuStrip;
      this.Name = "MainForm";
      this.Text = "BoF3Viewer";
      this.menuStrip.ResumeLayout(false);
      this.menuStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.paddingXNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.paddingYNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.blockNumericUpDown)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.paletteNumericUpDown)).EndInit();
      this.picturePanel.ResumeLayout(false);
      this.picturePanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.MenuStrip menuStrip;
    private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openGraphicsToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem openPaletteToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
    private System.Windows.Forms.ToolStripMenuItem saveImageToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem exportAnimationsToolStripMenuItem;
    private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
    private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
    private System.Windows.Forms.Label entriesLabel;
    private System.Windows.Forms.ListBox entriesListBox;
    private System.Windows.Forms.Label charactersLabel;
    private System.Windows.Forms.ListBox mapListBox;
    private System.Windows.Forms.Label paddingXLabel;
    private System.Windows.Forms.NumericUpDown paddingXNumericUpDown;
    private System.Windows.Forms.Label paddingYLabel;
    private System.Windows.Forms.NumericUpDown paddingYNumericUpDown;
    private System.Windows.Forms.Label blockLabel;
    private System.Windows.Forms.NumericUpDown blockNumericUpDown;
    private System.Windows.Forms.Label paletteLabel;
    private System.Windows.Forms.NumericUpDown paletteNumericUpDown;
    private System.Windows.Forms.CheckBox equalWidthsCheckBox;
    private System.Windows.Forms.CheckBox bordersCheckBox;
    private System.Windows.Forms.CheckBox unusedCheckBox;
    private System.Windows.Forms.CheckBox color0CheckBox;
    private System.Windows.Forms.Panel picturePanel;
    private System.Windows.Forms.PictureBox pictureBox;
    private System.Windows.Forms.TextBox listingTextBox;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.OpenFileDialog graphicsFileDialog;
    private System.Windows.Forms.OpenFileDialog paletteFileDialog;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
  }
}
