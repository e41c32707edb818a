namespace LanroTia {
    using System;
    
    
    public partial class Player {
        private System.ComponentModel.IContainer components = null;
        
        protected ShapedContainer shapedContainer1;
        
        protected System.Windows.Forms.GroupBox groupBox1;
        
        protected System.Windows.Forms.Label lblName;
        
        protected ColorProgressBar cpbPlaying;
        
        protected System.Windows.Forms.Label lblDuration;
        
        protected System.Windows.Forms.Label lblFrequency;
        
        protected System.Windows.Forms.Label lblAverage;
        
        protected System.Windows.Forms.Label lblChannelCount;
        
        protected System.Windows.Forms.Label lblBitsPerSample;
        
        protected System.Windows.Forms.Label lblPlay;
        
        protected System.Windows.Forms.Label lblStop;
        
        protected System.Windows.Forms.TrackBar trkBar;
        
        protected System.Windows.Forms.Label lblPause;
        
        protected System.Windows.Forms.Timer timer1;
        
        protected System.Windows.Forms.NumericUpDown numericUpDown1;
        
        protected System.Windows.Forms.Label label1;
        
        protected System.Windows.Forms.TrackBar trkBarVolume;
        
        protected System.Windows.Forms.NumericUpDown numVolum;
        
        protected System.Windows.Forms.Label label2;
        
        protected System.Windows.Forms.Label label4;
        
        protected System.Windows.Forms.Label label3;
        
        protected DaldaRa.Meter meterLeft;
        
        protected DaldaRa.Meter meterRight;
        
        protected TimeViewer tmvElapsed;
        
        protected TimeViewer tmvRemaining;
        
        protected System.Windows.Forms.Label lblMarkIn;

        protected System.Windows.Forms.Label lblMarkOut;

        protected override void Dispose(bool disposing) {
            if (disposing && (this.components != null)) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.shapedContainer1 = new LanroTia.ShapedContainer();
            this.numericUpDown1 = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.tmvElapsed = new LanroTia.TimeViewer();
            this.tmvRemaining = new LanroTia.TimeViewer();
            this.meterLeft = new DaldaRa.Meter();
            this.meterRight = new DaldaRa.Meter();
            this.trkBar = new System.Windows.Forms.TrackBar();
            this.label4 = new System.Windows.Forms.Label();
            this.trkBarVolume = new System.Windows.Forms.TrackBar();
            this.numVolum = new System.Windows.Forms.NumericUpDown();
            this.cpbPlaying = new ColorProgressBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblChannelCount = new System.Windows.Forms.Label();
            this.lblDuration = new System.Windows.Forms.Label();
            this.lblBitsPerSample = new System.Windows.Forms.Label();
            this.lblFrequency = new System.Windows.Forms.Label();
            this.lblAverage = new System.Windows.Forms.Label();
            this.lblMarkOut = new System.Windows.Forms.Label();
            this.lblMarkIn = new System.Windows.Forms.Label();
            this.lblPause = new System.Windows.Forms.Label();
            this.lblPlay = new System.Windows.Forms.Label();
            this.lblStop = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.shapedContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBarVolume)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVolum)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // shapedContainer1
            // 
            this.shapedContainer1.BackColor = System.Drawing.Color.DarkSlateGray;
            this.shapedContainer1.Controls.Add(this.numericUpDown1);
            this.shapedContainer1.Controls.Add(this.label1);
            this.shapedContainer1.Controls.Add(this.tmvElapsed);
            this.shapedContainer1.Controls.Add(this.tmvRemaining);
            this.shapedContainer1.Controls.Add(this.meterLeft);
            this.shapedContainer1.Controls.Add(this.meterRight);
            this.shapedContainer1.Controls.Add(this.trkBar);
            this.shapedContainer1.Controls.Add(this.label4);
            this.shapedContainer1.Controls.Add(this.trkBarVolume);
            this.shapedContainer1.Controls.Add(this.numVolum);
            this.shapedContainer1.Controls.Add(this.cpbPlaying);
            this.shapedContainer1.Controls.Add(this.groupBox1);
            this.shapedContainer1.Controls.Add(this.lblMarkOut);
            this.shapedContainer1.Controls.Add(this.lblMarkIn);
            this.shapedContainer1.Controls.Add(this.lblPause);
            this.shapedContainer1.Controls.Add(this.lblPlay);
            this.shapedContainer1.Controls.Add(this.lblStop);
            this.shapedContainer1.Controls.Add(this.label3);
            this.shapedContainer1.Controls.Add(this.label2);
            this.shapedContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shapedContainer1.HorizontalPincushion = 0F;
            this.shapedContainer1.Location = new System.Drawing.Point(0, 0);
            this.shapedContainer1.Name = "shapedContainer1";
            this.shapedContainer1.ShapePadding = new System.Windows.Forms.Padding(4);
            this.shapedContainer1.Size = new System.Drawing.Size(546, 215);
            this.shapedContainer1.TabIndex = 0;
            this.shapedContainer1.VerticalPincushion = 0F;
            this.shapedContainer1.BackColorChanged += new System.EventHandler(this.shapedContainer1_BackColorChanged);
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.numericUpDown1.Enabled = false;
            this.numericUpDown1.Location = new System.Drawing.Point(434, 100);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new System.Drawing.Size(44, 21);
            this.numericUpDown1.TabIndex = 41;
            this.numericUpDown1.ValueChanged += new System.EventHandler(this.numericUpDown1_ValueChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(417, 103);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(18, 13);
            this.label1.TabIndex = 42;
            this.label1.Text = "%";
            // 
            // tmvElapsed
            // 
            this.tmvElapsed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
            this.tmvElapsed.AutoSize = true;
            this.tmvElapsed.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tmvElapsed.DigitHeight = 15;
            this.tmvElapsed.ForeColor = System.Drawing.Color.PaleGreen;
            this.tmvElapsed.Location = new System.Drawing.Point(71, 149);
            this.tmvElapsed.Margin = new System.Windows.Forms.Padding(0);
            this.tmvElapsed.Name = "tmvElapsed";
            this.tmvElapsed.OffSegmentAlpha = ((byte)(80));
            this.tmvElapsed.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tmvElapsed.RoundingMode = RoundingMode.ToGreaterRoundTime;
            this.tmvElapsed.Size = new System.Drawing.Size(61, 16);
            this.tmvElapsed.TabIndex = 47;
            this.tmvElapsed.TimeFormat = TimeFormats.ThreeMinuteDigit;
            // 
            // tmvRemaining
            // 
            this.tmvRemaining.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
            this.tmvRemaining.AutoSize = true;
            this.tmvRemaining.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tmvRemaining.DigitHeight = 15;
            this.tmvRemaining.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(197)))), ((int)(((byte)(67)))));
            this.tmvRemaining.Location = new System.Drawing.Point(415, 149);
            this.tmvRemaining.Margin = new System.Windows.Forms.Padding(0);
            this.tmvRemaining.Name = "tmvRemaining";
            this.tmvRemaining.OffSegmentAlpha = ((byte)(80));
            this.tmvRemaining.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tmvRemaining.Size = new System.Drawing.Size(61, 16);
            this.tmvRemaining.TabIndex = 47;
            this.tmvRemaining.TimeFormat = TimeFormats.ThreeMinuteDigit;
            // 
            // meterLeft
            // 
            this.meterLeft.Acceleration = 0.0124406F;
            this.meterLeft.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left))));
            this.meterLeft.BackColor = System.Drawing.Color.DarkSlateGray;
            this.meterLeft.CriticalRange = -18;
            this.meterLeft.Enabled = false;
            this.meterLeft.Font = new System.Drawing.Font("Tahoma", 6F);
            this.meterLeft.ForeColor = System.Drawing.Color.White;
            this.meterLeft.Location = new System.Drawing.Point(6, 7);
            this.meterLeft.Margin = new System.Windows.Forms.Padding(24, 3, 3, 3);
            this.meterLeft.Name = "meterLeft";
            this.meterLeft.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.meterLeft.Range = -48;
            this.meterLeft.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.meterLeft.ScaleNumberPositionOffset = -5;
            this.meterLeft.Size = new System.Drawing.Size(53, 198);
            this.meterLeft.TabIndex = 46;
            this.meterLeft.TabStop = false;
            this.meterLeft.TickCount = 8;
            this.meterLeft.TickOnLeft = true;
            // 
            // meterRight
            // 
            this.meterRight.Acceleration = 0.0124406F;
            this.meterRight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right))));
            this.meterRight.BackColor = System.Drawing.Color.DarkSlateGray;
            this.meterRight.CriticalRange = -18;
            this.meterRight.Enabled = false;
            this.meterRight.Font = new System.Drawing.Font("Tahoma", 6F);
            this.meterRight.ForeColor = System.Drawing.Color.White;
            this.meterRight.Location = new System.Drawing.Point(487, 7);
            this.meterRight.Margin = new System.Windows.Forms.Padding(3, 3, 24, 3);
            this.meterRight.Name = "meterRight";
            this.meterRight.PickDelayColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(0)))));
            this.meterRight.Range = -48;
            this.meterRight.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.meterRight.ScaleNumberPositionOffset = -5;
            this.meterRight.Size = new System.Drawing.Size(53, 198);
            this.meterRight.TabIndex = 46;
            this.meterRight.TabStop = false;
            this.meterRight.TickCount = 8;
            // 
            // trkBar
            // 
            this.trkBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkBar.BackColor = System.Drawing.Color.DarkSlateGray;
            this.trkBar.Enabled = false;
            this.trkBar.Location = new System.Drawing.Point(103, 98);
            this.trkBar.Name = "trkBar";
            this.trkBar.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.trkBar.Size = new System.Drawing.Size(319, 45);
            this.trkBar.SmallChange = 5;
            this.trkBar.TabIndex = 39;
            this.trkBar.TickFrequency = 5;
            this.trkBar.Scroll += new System.EventHandler(this.trkBar_Scroll);
            this.trkBar.EnabledChanged += new System.EventHandler(this.trkBar_EnabledChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(66, 103);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 45;
            this.label4.Text = "Speed";
            // 
            // trkBarVolume
            // 
            this.trkBarVolume.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.trkBarVolume.BackColor = System.Drawing.Color.DarkSlateGray;
            this.trkBarVolume.Enabled = false;
            this.trkBarVolume.Location = new System.Drawing.Point(103, 66);
            this.trkBarVolume.Maximum = 100;
            this.trkBarVolume.Name = "trkBarVolume";
            this.trkBarVolume.RightToLeftLayout = true;
            this.trkBarVolume.Size = new System.Drawing.Size(319, 45);
            this.trkBarVolume.SmallChange = 5;
            this.trkBarVolume.TabIndex = 44;
            this.trkBarVolume.TickFrequency = 5;
            this.trkBarVolume.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.trkBarVolume.Value = 100;
            this.trkBarVolume.Scroll += new System.EventHandler(this.trkBarVolume_Scroll);
            this.trkBarVolume.EnabledChanged += new System.EventHandler(this.trkBarVolume_EnabledChanged);
            // 
            // numVolum
            // 
            this.numVolum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.numVolum.Enabled = false;
            this.numVolum.Location = new System.Drawing.Point(434, 74);
            this.numVolum.Name = "numVolum";
            this.numVolum.Size = new System.Drawing.Size(44, 21);
            this.numVolum.TabIndex = 41;
            this.numVolum.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numVolum.ValueChanged += new System.EventHandler(this.numVolum_ValueChanged_1);
            // 
            // cpbPlaying
            // 
            this.cpbPlaying.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cpbPlaying.BackColor = System.Drawing.Color.Transparent;
            this.cpbPlaying.BorderWidth = 0;
            this.cpbPlaying.ElapsedColor = System.Drawing.Color.Goldenrod;
            this.cpbPlaying.Location = new System.Drawing.Point(57, 166);
            this.cpbPlaying.MaxValue = ((uint)(100u));
            this.cpbPlaying.MinValue = ((uint)(0u));
            this.cpbPlaying.Name = "cpbPlaying";
            this.cpbPlaying.OutOfMarkNotPlayedColor = System.Drawing.Color.DarkGray;
            this.cpbPlaying.OutOfMarkPlayedColor = System.Drawing.Color.DimGray;
            this.cpbPlaying.RemainingColor = System.Drawing.Color.Gainsboro;
            this.cpbPlaying.Size = new System.Drawing.Size(433, 34);
            this.cpbPlaying.TabIndex = 32;
            this.cpbPlaying.UserClickGeneratesRequest = true;
            this.cpbPlaying.Value = ((uint)(0u));
            this.cpbPlaying.XOffset = 70;
            this.cpbPlaying.YOffsetFactor = 0.2F;
            this.cpbPlaying.ValueChangeRequested += new System.EventHandler<ValueChangeRequestedEventArgs>(this.cpbPlaying_ValueChangeRequested);
            this.cpbPlaying.MouseMoveOnProgress += new System.EventHandler<MouseMoveOnProgressEventArgs>(this.cpbPlaying_MouseMoveOnProgress);
            this.cpbPlaying.MouseEnter += new System.EventHandler(this.cpbPlaying_MouseEnter);
            this.cpbPlaying.MouseLeave += new System.EventHandler(this.cpbPlaying_MouseLeave);
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.lblChannelCount);
            this.groupBox1.Controls.Add(this.lblDuration);
            this.groupBox1.Controls.Add(this.lblBitsPerSample);
            this.groupBox1.Controls.Add(this.lblFrequency);
            this.groupBox1.Controls.Add(this.lblAverage);
            this.groupBox1.Location = new System.Drawing.Point(79, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.groupBox1.Size = new System.Drawing.Size(388, 50);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblName.Location = new System.Drawing.Point(1, 11);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(386, 15);
            this.lblName.TabIndex = 0;
            this.lblName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblChannelCount
            // 
            this.lblChannelCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblChannelCount.Font = new System.Drawing.Font("Webdings", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblChannelCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblChannelCount.Location = new System.Drawing.Point(58, 30);
            this.lblChannelCount.Margin = new System.Windows.Forms.Padding(0);
            this.lblChannelCount.Name = "lblChannelCount";
            this.lblChannelCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblChannelCount.Size = new System.Drawing.Size(27, 17);
            this.lblChannelCount.TabIndex = 37;
            // 
            // lblDuration
            // 
            this.lblDuration.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblDuration.AutoSize = true;
            this.lblDuration.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblDuration.Location = new System.Drawing.Point(284, 32);
            this.lblDuration.Name = "lblDuration";
            this.lblDuration.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblDuration.Size = new System.Drawing.Size(0, 13);
            this.lblDuration.TabIndex = 0;
            // 
            // lblBitsPerSample
            // 
            this.lblBitsPerSample.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblBitsPerSample.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblBitsPerSample.Location = new System.Drawing.Point(101, 32);
            this.lblBitsPerSample.Name = "lblBitsPerSample";
            this.lblBitsPerSample.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblBitsPerSample.Size = new System.Drawing.Size(55, 13);
            this.lblBitsPerSample.TabIndex = 0;
            // 
            // lblFrequency
            // 
            this.lblFrequency.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblFrequency.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblFrequency.Location = new System.Drawing.Point(162, 32);
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblFrequency.Size = new System.Drawing.Size(53, 13);
            this.lblFrequency.TabIndex = 0;
            // 
            // lblAverage
            // 
            this.lblAverage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top)));
            this.lblAverage.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.lblAverage.Location = new System.Drawing.Point(221, 32);
            this.lblAverage.Name = "lblAverage";
            this.lblAverage.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblAverage.Size = new System.Drawing.Size(51, 13);
            this.lblAverage.TabIndex = 0;
            // 
            // lblMarkOut
            // 
            this.lblMarkOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblMarkOut.Enabled = false;
            this.lblMarkOut.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblMarkOut.ForeColor = System.Drawing.Color.Lavender;
            this.lblMarkOut.Location = new System.Drawing.Point(296, 144);
            this.lblMarkOut.Margin = new System.Windows.Forms.Padding(0);
            this.lblMarkOut.Name = "lblMarkOut";
            this.lblMarkOut.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMarkOut.Size = new System.Drawing.Size(26, 23);
            this.lblMarkOut.TabIndex = 40;
            this.lblMarkOut.Text = "5";
            this.lblMarkOut.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMarkOut.Visible = false;
            this.lblMarkOut.Click += new System.EventHandler(this.lblMarkOut_Click);
            this.lblMarkOut.MouseEnter += new System.EventHandler(this.label2_MouseEnter);
            this.lblMarkOut.MouseLeave += new System.EventHandler(this.lblPause_MouseLeave);
            this.lblMarkOut.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblMarkOut_MouseMove);
            // 
            // lblMarkIn
            // 
            this.lblMarkIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblMarkIn.Enabled = false;
            this.lblMarkIn.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblMarkIn.ForeColor = System.Drawing.Color.Lavender;
            this.lblMarkIn.Location = new System.Drawing.Point(275, 142);
            this.lblMarkIn.Margin = new System.Windows.Forms.Padding(0);
            this.lblMarkIn.Name = "lblMarkIn";
            this.lblMarkIn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMarkIn.Size = new System.Drawing.Size(26, 23);
            this.lblMarkIn.TabIndex = 40;
            this.lblMarkIn.Text = "6";
            this.lblMarkIn.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblMarkIn.Visible = false;
            this.lblMarkIn.Click += new System.EventHandler(this.lblMarkIn_Click);
            this.lblMarkIn.MouseEnter += new System.EventHandler(this.label2_MouseEnter);
            this.lblMarkIn.MouseLeave += new System.EventHandler(this.lblPause_MouseLeave);
            this.lblMarkIn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblMarkOut_MouseMove);
            // 
            // lblPause
            // 
            this.lblPause.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblPause.Enabled = false;
            this.lblPause.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblPause.ForeColor = System.Drawing.Color.Lavender;
            this.lblPause.Location = new System.Drawing.Point(251, 142);
            this.lblPause.Margin = new System.Windows.Forms.Padding(0);
            this.lblPause.Name = "lblPause";
            this.lblPause.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPause.Size = new System.Drawing.Size(26, 23);
            this.lblPause.TabIndex = 40;
            this.lblPause.Text = ";";
            this.lblPause.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblPause.Visible = false;
            this.lblPause.Click += new System.EventHandler(this.lblPause_Click);
            this.lblPause.MouseEnter += new System.EventHandler(this.label2_MouseEnter);
            this.lblPause.MouseLeave += new System.EventHandler(this.lblPause_MouseLeave);
            // 
            // lblPlay
            // 
            this.lblPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblPlay.Enabled = false;
            this.lblPlay.Font = new System.Drawing.Font("Webdings", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblPlay.ForeColor = System.Drawing.Color.Lavender;
            this.lblPlay.Location = new System.Drawing.Point(251, 144);
            this.lblPlay.Margin = new System.Windows.Forms.Padding(0);
            this.lblPlay.Name = "lblPlay";
            this.lblPlay.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblPlay.Size = new System.Drawing.Size(26, 23);
            this.lblPlay.TabIndex = 38;
            this.lblPlay.Text = "4";
            this.lblPlay.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblPlay.Click += new System.EventHandler(this.lblPlay_Click);
            this.lblPlay.MouseEnter += new System.EventHandler(this.label2_MouseEnter);
            this.lblPlay.MouseLeave += new System.EventHandler(this.lblPause_MouseLeave);
            // 
            // lblStop
            // 
            this.lblStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.lblStop.Enabled = false;
            this.lblStop.Font = new System.Drawing.Font("Webdings", 17.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.lblStop.ForeColor = System.Drawing.Color.Lavender;
            this.lblStop.Location = new System.Drawing.Point(225, 142);
            this.lblStop.Margin = new System.Windows.Forms.Padding(0);
            this.lblStop.Name = "lblStop";
            this.lblStop.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblStop.Size = new System.Drawing.Size(26, 23);
            this.lblStop.TabIndex = 38;
            this.lblStop.Text = "<";
            this.lblStop.Click += new System.EventHandler(this.lblStop_Click);
            this.lblStop.MouseEnter += new System.EventHandler(this.label2_MouseEnter);
            this.lblStop.MouseLeave += new System.EventHandler(this.lblPause_MouseLeave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(66, 80);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 13);
            this.label3.TabIndex = 45;
            this.label3.Text = "Volume";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Webdings", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.label2.Location = new System.Drawing.Point(416, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 20);
            this.label2.TabIndex = 42;
            this.label2.Text = "X";
            // 
            // Player
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.shapedContainer1);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "Player";
            this.Size = new System.Drawing.Size(546, 215);
            this.Load += new System.EventHandler(this.Player_Load);
            this.SizeChanged += new System.EventHandler(this.Player_SizeChanged);
            this.shapedContainer1.ResumeLayout(false);
            this.shapedContainer1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trkBarVolume)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVolum)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
