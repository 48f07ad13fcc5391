namespace OpenTkMoleView
{
    partial class FormOpenTk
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

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Method required for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOpenTk));
            this.timerFPS = new System.Windows.Forms.Timer(this.components);
            this.textBoxInfo = new System.Windows.Forms.TextBox();
            this.textBoxCommands = new System.Windows.Forms.TextBox();
            this.trackBarAlpha = new System.Windows.Forms.TrackBar();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1ExtendMoleViewEffect = new System.Windows.Forms.CheckBox();
            this.checkBoxInvertBundleUnbundled = new System.Windows.Forms.CheckBox();
            this.radioButtonFilterOnAltitude = new System.Windows.Forms.RadioButton();
            this.radioButtonClusterOnClusterID = new System.Windows.Forms.RadioButton();
            this.textBoxVisualisaitonMode = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonLoadImage = new System.Windows.Forms.Button();
            this.buttonOpenFileBundbled = new System.Windows.Forms.Button();
            this.buttonOpenFileUnbundbled = new System.Windows.Forms.Button();
            this.numericUpDownDownSampling = new System.Windows.Forms.NumericUpDown();
            this.buttonLoadFiles = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxbundled = new System.Windows.Forms.TextBox();
            this.textBoxUnbundled = new System.Windows.Forms.TextBox();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.label5 = new System.Windows.Forms.Label();
            this.checkBoxDisableMoleViewAction = new System.Windows.Forms.CheckBox();
            this.checkBoxSaturation = new System.Windows.Forms.CheckBox();
            this.numericUpDownPushMagnitude = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.numericUpDownAttract = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.buttonSavePicture = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label8 = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.checkBoxShowMap = new System.Windows.Forms.CheckBox();
            this.openFileDialogImage = new System.Windows.Forms.OpenFileDialog();
            this.comboBoxImageFilter = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.checkBoxInvertRightClick = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAlpha)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDownSampling)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPushMagnitude)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAttract)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // timerFPS
            // 
            this.timerFPS.Enabled = true;
            this.timerFPS.Interval = 1000;
            this.timerFPS.Tick += new System.EventHandler(this.timerFPS_Tick);
            // 
            // textBoxInfo
            // 
            this.textBoxInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxInfo.Enabled = false;
            this.textBoxInfo.Location = new System.Drawing.Point(1056, 850);
            this.textBoxInfo.Multiline = true;
            this.textBoxInfo.Name = "textBoxInfo";
            this.textBoxInfo.Size = new System.Drawing.Size(215, 64);
            this.textBoxInfo.TabIndex = 0;
            // 
            // textBoxCommands
            // 
            this.textBoxCommands.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCommands.Enabled = false;
            this.textBoxCommands.Location = new System.Drawing.Point(1056, 585);
            this.textBoxCommands.Multiline = true;
            this.textBoxCommands.Name = "textBoxCommands";
            this.textBoxCommands.Size = new System.Drawing.Size(215, 259);
            this.textBoxCommands.TabIndex = 9;
            this.textBoxCommands.Text = resources.GetString("textBoxCommands.Text");
            // 
            // trackBarAlpha
            // 
            this.trackBarAlpha.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.trackBarAlpha.Location = new System.Drawing.Point(1129, 38);
            this.trackBarAlpha.Maximum = 255;
            this.trackBarAlpha.Name = "trackBarAlpha";
            this.trackBarAlpha.Size = new System.Drawing.Size(139, 45);
            this.trackBarAlpha.TabIndex = 10;
            this.trackBarAlpha.TickFrequency = 55;
            this.trackBarAlpha.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.trackBarAlpha.Scroll += new System.EventHandler(this.trackBarAlpha_Scroll);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1093, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Alpha";
            // 
            // checkBox1ExtendMoleViewEffect
            // 
            this.checkBox1ExtendMoleViewEffect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBox1ExtendMoleViewEffect.AutoSize = true;
            this.checkBox1ExtendMoleViewEffect.Location = new System.Drawing.Point(1104, 146);
            this.checkBox1ExtendMoleViewEffect.Name = "checkBox1ExtendMoleViewEffect";
            this.checkBox1ExtendMoleViewEffect.Size = new System.Drawing.Size(143, 17);
            this.checkBox1ExtendMoleViewEffect.TabIndex = 12;
            this.checkBox1ExtendMoleViewEffect.Text = "Extend MoleView effects";
            this.checkBox1ExtendMoleViewEffect.UseVisualStyleBackColor = true;
            this.checkBox1ExtendMoleViewEffect.CheckedChanged += new System.EventHandler(this.checkBox1OnlyLocalMouseAction_CheckedChanged);
            // 
            // checkBoxInvertBundleUnbundled
            // 
            this.checkBoxInvertBundleUnbundled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxInvertBundleUnbundled.AutoSize = true;
            this.checkBoxInvertBundleUnbundled.Location = new System.Drawing.Point(1104, 100);
            this.checkBoxInvertBundleUnbundled.Name = "checkBoxInvertBundleUnbundled";
            this.checkBoxInvertBundleUnbundled.Size = new System.Drawing.Size(160, 17);
            this.checkBoxInvertBundleUnbundled.TabIndex = 13;
            this.checkBoxInvertBundleUnbundled.Text = "Inverse Bundled/Unbundled";
            this.checkBoxInvertBundleUnbundled.UseVisualStyleBackColor = true;
            this.checkBoxInvertBundleUnbundled.CheckedChanged += new System.EventHandler(this.checkBoxInvertBundleUnbundled_CheckedChanged);
            // 
            // radioButtonFilterOnAltitude
            // 
            this.radioButtonFilterOnAltitude.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonFilterOnAltitude.AutoSize = true;
            this.radioButtonFilterOnAltitude.Checked = true;
            this.radioButtonFilterOnAltitude.Location = new System.Drawing.Point(1108, 234);
            this.radioButtonFilterOnAltitude.Name = "radioButtonFilterOnAltitude";
            this.radioButtonFilterOnAltitude.Size = new System.Drawing.Size(100, 17);
            this.radioButtonFilterOnAltitude.TabIndex = 14;
            this.radioButtonFilterOnAltitude.TabStop = true;
            this.radioButtonFilterOnAltitude.Text = "Filter on Altitude";
            this.radioButtonFilterOnAltitude.UseVisualStyleBackColor = true;
            // 
            // radioButtonClusterOnClusterID
            // 
            this.radioButtonClusterOnClusterID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.radioButtonClusterOnClusterID.AutoSize = true;
            this.radioButtonClusterOnClusterID.Location = new System.Drawing.Point(1108, 257);
            this.radioButtonClusterOnClusterID.Name = "radioButtonClusterOnClusterID";
            this.radioButtonClusterOnClusterID.Size = new System.Drawing.Size(111, 17);
            this.radioButtonClusterOnClusterID.TabIndex = 14;
            this.radioButtonClusterOnClusterID.Text = "Filter on Cluster ID";
            this.radioButtonClusterOnClusterID.UseVisualStyleBackColor = true;
            // 
            // textBoxVisualisaitonMode
            // 
            this.textBoxVisualisaitonMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxVisualisaitonMode.Enabled = false;
            this.textBoxVisualisaitonMode.Location = new System.Drawing.Point(1151, 12);
            this.textBoxVisualisaitonMode.Name = "textBoxVisualisaitonMode";
            this.textBoxVisualisaitonMode.Size = new System.Drawing.Size(117, 20);
            this.textBoxVisualisaitonMode.TabIndex = 15;
            this.textBoxVisualisaitonMode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.buttonLoadImage);
            this.groupBox1.Controls.Add(this.buttonOpenFileBundbled);
            this.groupBox1.Controls.Add(this.buttonOpenFileUnbundbled);
            this.groupBox1.Controls.Add(this.numericUpDownDownSampling);
            this.groupBox1.Controls.Add(this.buttonLoadFiles);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.textBoxbundled);
            this.groupBox1.Controls.Add(this.textBoxUnbundled);
            this.groupBox1.Location = new System.Drawing.Point(1065, 382);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(204, 197);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Files";
            // 
            // buttonLoadImage
            // 
            this.buttonLoadImage.Location = new System.Drawing.Point(119, 158);
            this.buttonLoadImage.Name = "buttonLoadImage";
            this.buttonLoadImage.Size = new System.Drawing.Size(75, 23);
            this.buttonLoadImage.TabIndex = 5;
            this.buttonLoadImage.Text = "Load image";
            this.buttonLoadImage.UseVisualStyleBackColor = true;
            this.buttonLoadImage.Click += new System.EventHandler(this.buttonLoadImage_Click);
            // 
            // buttonOpenFileBundbled
            // 
            this.buttonOpenFileBundbled.Location = new System.Drawing.Point(158, 62);
            this.buttonOpenFileBundbled.Name = "buttonOpenFileBundbled";
            this.buttonOpenFileBundbled.Size = new System.Drawing.Size(36, 20);
            this.buttonOpenFileBundbled.TabIndex = 4;
            this.buttonOpenFileBundbled.Text = "...";
            this.buttonOpenFileBundbled.UseVisualStyleBackColor = true;
            this.buttonOpenFileBundbled.Click += new System.EventHandler(this.buttonOpenFileBundbled_Click);
            // 
            // buttonOpenFileUnbundbled
            // 
            this.buttonOpenFileUnbundbled.Location = new System.Drawing.Point(158, 14);
            this.buttonOpenFileUnbundbled.Name = "buttonOpenFileUnbundbled";
            this.buttonOpenFileUnbundbled.Size = new System.Drawing.Size(36, 20);
            this.buttonOpenFileUnbundbled.TabIndex = 4;
            this.buttonOpenFileUnbundbled.Text = "...";
            this.buttonOpenFileUnbundbled.UseVisualStyleBackColor = true;
            this.buttonOpenFileUnbundbled.Click += new System.EventHandler(this.buttonOpenFileUnbundbled_Click);
            // 
            // numericUpDownDownSampling
            // 
            this.numericUpDownDownSampling.Location = new System.Drawing.Point(36, 153);
            this.numericUpDownDownSampling.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownDownSampling.Name = "numericUpDownDownSampling";
            this.numericUpDownDownSampling.Size = new System.Drawing.Size(42, 20);
            this.numericUpDownDownSampling.TabIndex = 3;
            this.numericUpDownDownSampling.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // buttonLoadFiles
            // 
            this.buttonLoadFiles.Location = new System.Drawing.Point(119, 129);
            this.buttonLoadFiles.Name = "buttonLoadFiles";
            this.buttonLoadFiles.Size = new System.Drawing.Size(75, 23);
            this.buttonLoadFiles.TabIndex = 2;
            this.buttonLoadFiles.Text = "Load trails";
            this.buttonLoadFiles.UseVisualStyleBackColor = true;
            this.buttonLoadFiles.Click += new System.EventHandler(this.buttonLoadFiles_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(14, 135);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(79, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Down sampling";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 66);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(46, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Bundled";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Unbundled";
            // 
            // textBoxbundled
            // 
            this.textBoxbundled.Location = new System.Drawing.Point(6, 79);
            this.textBoxbundled.Multiline = true;
            this.textBoxbundled.Name = "textBoxbundled";
            this.textBoxbundled.Size = new System.Drawing.Size(188, 36);
            this.textBoxbundled.TabIndex = 0;
            // 
            // textBoxUnbundled
            // 
            this.textBoxUnbundled.Location = new System.Drawing.Point(6, 31);
            this.textBoxUnbundled.Multiline = true;
            this.textBoxUnbundled.Name = "textBoxUnbundled";
            this.textBoxUnbundled.Size = new System.Drawing.Size(188, 36);
            this.textBoxUnbundled.TabIndex = 0;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "*.txt";
            this.openFileDialog.Filter = "Text files|*.txt|All files|*.*";
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(1101, 15);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(37, 13);
            this.label5.TabIndex = 11;
            this.label5.Text = "Mode:";
            // 
            // checkBoxDisableMoleViewAction
            // 
            this.checkBoxDisableMoleViewAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxDisableMoleViewAction.AutoSize = true;
            this.checkBoxDisableMoleViewAction.Location = new System.Drawing.Point(1104, 123);
            this.checkBoxDisableMoleViewAction.Name = "checkBoxDisableMoleViewAction";
            this.checkBoxDisableMoleViewAction.Size = new System.Drawing.Size(167, 17);
            this.checkBoxDisableMoleViewAction.TabIndex = 18;
            this.checkBoxDisableMoleViewAction.Text = "Disable MoleView local action";
            this.checkBoxDisableMoleViewAction.UseVisualStyleBackColor = true;
            this.checkBoxDisableMoleViewAction.CheckedChanged += new System.EventHandler(this.checkBoxDisableMoleViewAction_CheckedChanged);
            // 
            // checkBoxSaturation
            // 
            this.checkBoxSaturation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxSaturation.AutoSize = true;
            this.checkBoxSaturation.Location = new System.Drawing.Point(1104, 77);
            this.checkBoxSaturation.Name = "checkBoxSaturation";
            this.checkBoxSaturation.Size = new System.Drawing.Size(125, 17);
            this.checkBoxSaturation.TabIndex = 19;
            this.checkBoxSaturation.Text = "Enable De saturation";
            this.checkBoxSaturation.UseVisualStyleBackColor = true;
            this.checkBoxSaturation.CheckedChanged += new System.EventHandler(this.checkBoxSaturation_CheckedChanged);
            // 
            // numericUpDownPushMagnitude
            // 
            this.numericUpDownPushMagnitude.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownPushMagnitude.DecimalPlaces = 2;
            this.numericUpDownPushMagnitude.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDownPushMagnitude.Location = new System.Drawing.Point(1204, 280);
            this.numericUpDownPushMagnitude.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPushMagnitude.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDownPushMagnitude.Name = "numericUpDownPushMagnitude";
            this.numericUpDownPushMagnitude.Size = new System.Drawing.Size(67, 20);
            this.numericUpDownPushMagnitude.TabIndex = 20;
            this.numericUpDownPushMagnitude.Value = new decimal(new int[] {
            4,
            0,
            0,
            65536});
            this.numericUpDownPushMagnitude.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(1112, 287);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(86, 13);
            this.label6.TabIndex = 21;
            this.label6.Text = "Push magnitude:";
            // 
            // numericUpDownAttract
            // 
            this.numericUpDownAttract.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numericUpDownAttract.DecimalPlaces = 2;
            this.numericUpDownAttract.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDownAttract.Location = new System.Drawing.Point(1204, 301);
            this.numericUpDownAttract.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownAttract.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numericUpDownAttract.Name = "numericUpDownAttract";
            this.numericUpDownAttract.Size = new System.Drawing.Size(67, 20);
            this.numericUpDownAttract.TabIndex = 20;
            this.numericUpDownAttract.Value = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numericUpDownAttract.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label7
            // 
            this.label7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(1105, 303);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(93, 13);
            this.label7.TabIndex = 21;
            this.label7.Text = "Attract magnitude:";
            // 
            // buttonSavePicture
            // 
            this.buttonSavePicture.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSavePicture.Location = new System.Drawing.Point(1092, 355);
            this.buttonSavePicture.Name = "buttonSavePicture";
            this.buttonSavePicture.Size = new System.Drawing.Size(90, 23);
            this.buttonSavePicture.TabIndex = 22;
            this.buttonSavePicture.Text = "Save Picture";
            this.buttonSavePicture.UseVisualStyleBackColor = true;
            this.buttonSavePicture.Click += new System.EventHandler(this.buttonSavePicture_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox1.BackColor = System.Drawing.Color.Black;
            this.pictureBox1.Location = new System.Drawing.Point(1230, 327);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(38, 26);
            this.pictureBox1.TabIndex = 23;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(1126, 333);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(94, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "Backgroung color:";
            // 
            // checkBoxShowMap
            // 
            this.checkBoxShowMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxShowMap.AutoSize = true;
            this.checkBoxShowMap.Checked = true;
            this.checkBoxShowMap.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowMap.Location = new System.Drawing.Point(1204, 359);
            this.checkBoxShowMap.Name = "checkBoxShowMap";
            this.checkBoxShowMap.Size = new System.Drawing.Size(79, 17);
            this.checkBoxShowMap.TabIndex = 24;
            this.checkBoxShowMap.Text = "show maps";
            this.checkBoxShowMap.UseVisualStyleBackColor = true;
            this.checkBoxShowMap.CheckedChanged += new System.EventHandler(this.checkBoxShowMap_CheckedChanged);
            // 
            // openFileDialogImage
            // 
            this.openFileDialogImage.DefaultExt = "*.*";
            this.openFileDialogImage.Filter = "All files|*.*";
            // 
            // comboBoxImageFilter
            // 
            this.comboBoxImageFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxImageFilter.FormattingEnabled = true;
            this.comboBoxImageFilter.Location = new System.Drawing.Point(1179, 202);
            this.comboBoxImageFilter.Name = "comboBoxImageFilter";
            this.comboBoxImageFilter.Size = new System.Drawing.Size(93, 21);
            this.comboBoxImageFilter.TabIndex = 25;
            this.comboBoxImageFilter.SelectedIndexChanged += new System.EventHandler(this.comboBoxImageFilter_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(1109, 205);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(64, 13);
            this.label9.TabIndex = 21;
            this.label9.Text = "Image filter :";
            // 
            // checkBoxInvertRightClick
            // 
            this.checkBoxInvertRightClick.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxInvertRightClick.AutoSize = true;
            this.checkBoxInvertRightClick.Location = new System.Drawing.Point(1104, 170);
            this.checkBoxInvertRightClick.Name = "checkBoxInvertRightClick";
            this.checkBoxInvertRightClick.Size = new System.Drawing.Size(133, 17);
            this.checkBoxInvertRightClick.TabIndex = 26;
            this.checkBoxInvertRightClick.Text = "Invert right click action";
            this.checkBoxInvertRightClick.UseVisualStyleBackColor = true;
            this.checkBoxInvertRightClick.CheckedChanged += new System.EventHandler(this.checkBoxInvertRightClick_CheckedChanged);
            // 
            // FormOpenTk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1276, 986);
            this.Controls.Add(this.checkBoxInvertRightClick);
            this.Controls.Add(this.comboBoxImageFilter);
            this.Controls.Add(this.checkBoxShowMap);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.buttonSavePicture);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.numericUpDownAttract);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.numericUpDownPushMagnitude);
            this.Controls.Add(this.checkBoxSaturation);
            this.Controls.Add(this.checkBoxDisableMoleViewAction);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBoxVisualisaitonMode);
            this.Controls.Add(this.radioButtonClusterOnClusterID);
            this.Controls.Add(this.radioButtonFilterOnAltitude);
            this.Controls.Add(this.checkBoxInvertBundleUnbundled);
            this.Controls.Add(this.checkBox1ExtendMoleViewEffect);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.trackBarAlpha);
            this.Controls.Add(this.textBoxCommands);
            this.Controls.Add(this.textBoxInfo);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormOpenTk";
            this.Text = "Mole View";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAlpha)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDownSampling)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPushMagnitude)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAttract)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Timer timerFPS;
        private System.Windows.Forms.TextBox textBoxInfo;
        private System.Windows.Forms.TextBox textBoxCommands;
        private System.Windows.Forms.TrackBar trackBarAlpha;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox checkBox1ExtendMoleViewEffect;
        private System.Windows.Forms.CheckBox checkBoxInvertBundleUnbundled;
        private System.Windows.Forms.RadioButton radioButtonFilterOnAltitude;
        private System.Windows.Forms.RadioButton radioButtonClusterOnClusterID;
        private System.Windows.Forms.TextBox textBoxVisualisaitonMode;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonOpenFileBundbled;
        private System.Windows.Forms.Button buttonOpenFileUnbundbled;
        private System.Windows.Forms.NumericUpDown numericUpDownDownSampling;
        private System.Windows.Forms.Button buttonLoadFiles;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxbundled;
        private System.Windows.Forms.TextBox textBoxUnbundled;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox checkBoxDisableMoleViewAction;
        private System.Windows.Forms.CheckBox checkBoxSaturation;
        private System.Windows.Forms.NumericUpDown numericUpDownPushMagnitude;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown numericUpDownAttract;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonSavePicture;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.CheckBox checkBoxShowMap;
        private System.Windows.Forms.Button buttonLoadImage;
        private System.Windows.Forms.OpenFileDialog openFileDialogImage;
        private System.Windows.Forms.ComboBox comboBoxImageFilter;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox checkBoxInvertRightClick;
    }
}
