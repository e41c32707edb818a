namespace AudioLogger.Recorder
{
    partial class RecorderUI
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecorderUI));
            timer1 = new System.Windows.Forms.Timer(components);
            tmrUpdateFreeSpace = new System.Windows.Forms.Timer(components);
            tmrWarningBlink = new System.Windows.Forms.Timer(components);
            tmrDeadBlink = new System.Windows.Forms.Timer(components);
            shapedContainer1 = new LanroTia.ShapedContainer();
            shapedContainer3 = new LanroTia.ShapedContainer();
            panel1 = new System.Windows.Forms.Panel();
            lblNextAction = new System.Windows.Forms.Label();
            lblChannel = new System.Windows.Forms.Label();
            shapedContainer2 = new LanroTia.ShapedContainer();
            shapedContainer5 = new LanroTia.ShapedContainer();
            lblTitle = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            shpContainerRadioName = new LanroTia.ShapedContainer();
            lblRadioName = new System.Windows.Forms.Label();
            shapedContainer4 = new LanroTia.ShapedContainer();
            btnPfl = new System.Windows.Forms.Button();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            led1 = new LanroTia.Led();
            rightMeter = new DaldaRa.Meter();
            leftMeter = new DaldaRa.Meter();
            shpContainerNormal = new LanroTia.ShapedContainer();
            lnkMp3DestinationPath = new System.Windows.Forms.LinkLabel();
            label3 = new System.Windows.Forms.Label();
            lnkWavDestinationPath = new System.Windows.Forms.LinkLabel();
            label2 = new System.Windows.Forms.Label();
            prgMp3FreeSpace = new LanroTia.MultiColorProgressBar();
            prgWavFreeSpace = new LanroTia.MultiColorProgressBar();
            lblMp3FreeSpace = new System.Windows.Forms.Label();
            lblWavFreeSpace = new System.Windows.Forms.Label();
            shpContainerDead = new LanroTia.ShapedContainer();
            lblDeadMessage = new System.Windows.Forms.Label();
            pictureBox3 = new System.Windows.Forms.PictureBox();
            shpContainerWarning = new LanroTia.ShapedContainer();
            lblWarningMessage = new System.Windows.Forms.Label();
            pictureBox2 = new System.Windows.Forms.PictureBox();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            timeTableUI1 = new TimeTableUI();
            shapedContainer1.SuspendLayout();
            shapedContainer3.SuspendLayout();
            panel1.SuspendLayout();
            shapedContainer2.SuspendLayout();
            shpContainerRadioName.SuspendLayout();
            shapedContainer4.SuspendLayout();
            shpContainerNormal.SuspendLayout();
            shpContainerDead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBox3).BeginInit();
            shpContainerWarning.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBox2).BeginInit();
            SuspendLayout();
            // 
            // tmrUpdateFreeSpace
            // 
            tmrUpdateFreeSpace.Enabled = true;
            tmrUpdateFreeSpace.Interval = 5000;
            tmrUpdateFreeSpace.Tick += new System.EventHandler(tmrUpdateFreeSpace_Tick);
            // 
            // tmrWarningBlink
            // 
            tmrWarningBlink.Interval = 1000;
            tmrWarningBlink.Tick += new System.EventHandler(tmrWarningBlink_Tick);
            // 
            // tmrDeadBlink
            // 
            tmrDeadBlink.Interval = 1000;
            tmrDeadBlink.Tick += new System.EventHandler(tmrDeadBlink_Tick);
            // 
            // shapedContainer1
            // 
            shapedContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                                      System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            shapedContainer1.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            shapedContainer1.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            shapedContainer1.BorderWidth = 1F;
            shapedContainer1.Controls.Add(shapedContainer3);
            shapedContainer1.Controls.Add(lblChannel);
            shapedContainer1.Controls.Add(shapedContainer2);
            shapedContainer1.Controls.Add(shpContainerRadioName);
            shapedContainer1.Controls.Add(shapedContainer4);
            shapedContainer1.Controls.Add(linkLabel1);
            shapedContainer1.Controls.Add(led1);
            shapedContainer1.Controls.Add(rightMeter);
            shapedContainer1.Controls.Add(leftMeter);
            shapedContainer1.Controls.Add(shpContainerNormal);
            shapedContainer1.Controls.Add(shpContainerDead);
            shapedContainer1.Controls.Add(shpContainerWarning);
            shapedContainer1.HorizontalPincushion = 0F;
            shapedContainer1.Location = new System.Drawing.Point(3, -3);
            shapedContainer1.Name = "shapedContainer1";
            shapedContainer1.ShapePadding = new System.Windows.Forms.Padding(15);
            shapedContainer1.Size = new System.Drawing.Size(391, 190);
            shapedContainer1.TabIndex = 4;
            shapedContainer1.VerticalPincushion = 0F;
            shapedContainer1.BackColorChanged += new System.EventHandler(shapedContainer1_BackColorChanged);
            // 
            // shapedContainer3
            // 
            shapedContainer3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                      System.Windows.Forms.AnchorStyles.Right;
            shapedContainer3.BackColor = System.Drawing.Color.OldLace;
            shapedContainer3.BorderColor = System.Drawing.SystemColors.HotTrack;
            shapedContainer3.BorderWidth = 1F;
            shapedContainer3.Controls.Add(panel1);
            shapedContainer3.Controls.Add(lblNextAction);
            shapedContainer3.HorizontalPincushion = 0F;
            shapedContainer3.Location = new System.Drawing.Point(64, 45);
            shapedContainer3.Name = "shapedContainer3";
            shapedContainer3.ShapePadding = new System.Windows.Forms.Padding(3);
            shapedContainer3.Size = new System.Drawing.Size(241, 78);
            shapedContainer3.TabIndex = 6;
            shapedContainer3.VerticalPincushion = 0F;
            // 
            // panel1
            // 
            panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                            System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            panel1.AutoScroll = true;
            panel1.BackColor = System.Drawing.Color.PapayaWhip;
            panel1.Controls.Add(timeTableUI1);
            panel1.Location = new System.Drawing.Point(6, 6);
            panel1.Name = "panel1";
            panel1.RightToLeft = System.Windows.Forms.RightToLeft.No;
            panel1.Size = new System.Drawing.Size(229, 54);
            panel1.TabIndex = 19;
            // 
            // lblNextAction
            // 
            lblNextAction.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                                   System.Windows.Forms.AnchorStyles.Right;
            lblNextAction.AutoSize = true;
            lblNextAction.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblNextAction.ForeColor = System.Drawing.Color.DarkGreen;
            lblNextAction.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblNextAction.Location = new System.Drawing.Point(9, 59);
            lblNextAction.Name = "lblNextAction";
            lblNextAction.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblNextAction.Size = new System.Drawing.Size(199, 13);
            lblNextAction.TabIndex = 0;
            lblNextAction.Text = "Next Start: پنج شنبه 31 اردیبهشت 1388\r\n";
            lblNextAction.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // lblChannel
            // 
            lblChannel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                                System.Windows.Forms.AnchorStyles.Right;
            lblChannel.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            lblChannel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblChannel.Location = new System.Drawing.Point(61, 123);
            lblChannel.Name = "lblChannel";
            lblChannel.Size = new System.Drawing.Size(268, 18);
            lblChannel.TabIndex = 1;
            lblChannel.Text = "Primary Device";
            lblChannel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // shapedContainer2
            // 
            shapedContainer2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                      System.Windows.Forms.AnchorStyles.Right;
            shapedContainer2.BackColor = System.Drawing.Color.FromArgb(1, 48, 86);
            shapedContainer2.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            shapedContainer2.BorderWidth = 1F;
            shapedContainer2.Controls.Add(shapedContainer5);
            shapedContainer2.Controls.Add(lblTitle);
            shapedContainer2.Controls.Add(label4);
            shapedContainer2.HorizontalPincushion = 2F;
            shapedContainer2.Location = new System.Drawing.Point(57, -14);
            shapedContainer2.Name = "shapedContainer2";
            shapedContainer2.ShapePadding = new System.Windows.Forms.Padding(10);
            shapedContainer2.Size = new System.Drawing.Size(276, 40);
            shapedContainer2.TabIndex = 5;
            shapedContainer2.VerboseAntiAliase = true;
            shapedContainer2.VerticalPincushion = 0F;
            // 
            // shapedContainer5
            // 
            shapedContainer5.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                      System.Windows.Forms.AnchorStyles.Right;
            shapedContainer5.BackColor = System.Drawing.Color.Empty;
            shapedContainer5.BorderColor = System.Drawing.Color.FromArgb(86, 173, 255);
            shapedContainer5.BorderWidth = 1F;
            shapedContainer5.HorizontalPincushion = 0F;
            shapedContainer5.Location = new System.Drawing.Point(2, 12);
            shapedContainer5.Name = "shapedContainer5";
            shapedContainer5.ShapePadding = new System.Windows.Forms.Padding(0);
            shapedContainer5.Size = new System.Drawing.Size(271, 8);
            shapedContainer5.TabIndex = 18;
            shapedContainer5.VerticalPincushion = 0F;
            // 
            // lblTitle
            // 
            lblTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                              System.Windows.Forms.AnchorStyles.Right;
            lblTitle.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            lblTitle.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Bold);
            lblTitle.ForeColor = System.Drawing.Color.White;
            lblTitle.Location = new System.Drawing.Point(11, 17);
            lblTitle.Name = "lblTitle";
            lblTitle.Size = new System.Drawing.Size(255, 20);
            lblTitle.TabIndex = 0;
            lblTitle.Text = "عنوان";
            lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                            System.Windows.Forms.AnchorStyles.Right;
            label4.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            label4.Font = new System.Drawing.Font("Tahoma", 9F);
            label4.ForeColor = System.Drawing.Color.White;
            label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            label4.Location = new System.Drawing.Point(69, 33);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(140, 10);
            label4.TabIndex = 0;
            label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            label4.Visible = false;
            // 
            // shpContainerRadioName
            // 
            shpContainerRadioName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                           System.Windows.Forms.AnchorStyles.Right;
            shpContainerRadioName.BackColor = System.Drawing.Color.Empty;
            shpContainerRadioName.BorderColor = System.Drawing.Color.FromArgb(192, 0, 0);
            shpContainerRadioName.BorderWidth = 1F;
            shpContainerRadioName.Controls.Add(lblRadioName);
            shpContainerRadioName.HorizontalPincushion = -2F;
            shpContainerRadioName.Location = new System.Drawing.Point(124, 8);
            shpContainerRadioName.Name = "shpContainerRadioName";
            shpContainerRadioName.ShapePadding = new System.Windows.Forms.Padding(5);
            shpContainerRadioName.Size = new System.Drawing.Size(143, 34);
            shpContainerRadioName.TabIndex = 5;
            shpContainerRadioName.VerticalPincushion = 0F;
            shpContainerRadioName.Visible = false;
            shpContainerRadioName.VisibleChanged += new System.EventHandler(shpContainerRadioName_VisibleChanged);
            // 
            // lblRadioName
            // 
            lblRadioName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                  System.Windows.Forms.AnchorStyles.Right;
            lblRadioName.BackColor = System.Drawing.Color.FromArgb(49, 82, 124);
            lblRadioName.Font = new System.Drawing.Font("Tahoma", 9F);
            lblRadioName.ForeColor = System.Drawing.Color.White;
            lblRadioName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblRadioName.Location = new System.Drawing.Point(7, 14);
            lblRadioName.Name = "lblRadioName";
            lblRadioName.Size = new System.Drawing.Size(128, 16);
            lblRadioName.TabIndex = 0;
            lblRadioName.Text = "سراسري";
            lblRadioName.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // shapedContainer4
            // 
            shapedContainer4.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            shapedContainer4.BackColor = System.Drawing.Color.Empty;
            shapedContainer4.BorderWidth = 1F;
            shapedContainer4.Controls.Add(btnPfl);
            shapedContainer4.HorizontalPincushion = 0F;
            shapedContainer4.Location = new System.Drawing.Point(305, 87);
            shapedContainer4.Name = "shapedContainer4";
            shapedContainer4.ShapePadding = new System.Windows.Forms.Padding(13);
            shapedContainer4.Size = new System.Drawing.Size(33, 33);
            shapedContainer4.TabIndex = 8;
            shapedContainer4.VerticalPincushion = 0F;
            // 
            // btnPfl
            // 
            btnPfl.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            btnPfl.FlatAppearance.BorderSize = 0;
            btnPfl.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            btnPfl.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            btnPfl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            btnPfl.Image = ((System.Drawing.Image) (resources.GetObject("btnPfl.Image")));
            btnPfl.Location = new System.Drawing.Point(1, 2);
            btnPfl.Name = "btnPfl";
            btnPfl.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnPfl.Size = new System.Drawing.Size(31, 29);
            btnPfl.TabIndex = 7;
            btnPfl.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            btnPfl.UseVisualStyleBackColor = true;
            btnPfl.Click += new System.EventHandler(button1_Click);
            btnPfl.MouseEnter += new System.EventHandler(button1_MouseEnter);
            btnPfl.MouseLeave += new System.EventHandler(button1_MouseLeave);
            // 
            // linkLabel1
            // 
            linkLabel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            linkLabel1.AutoSize = true;
            linkLabel1.Font = new System.Drawing.Font("Tahoma", 7F);
            linkLabel1.LinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            linkLabel1.Location = new System.Drawing.Point(272, 29);
            linkLabel1.Name = "linkLabel1";
            linkLabel1.Size = new System.Drawing.Size(66, 12);
            linkLabel1.TabIndex = 15;
            linkLabel1.TabStop = true;
            linkLabel1.Text = "Clear Storage";
            linkLabel1.VisitedLinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
            // 
            // led1
            // 
            led1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            led1.Blink = false;
            led1.BlinkDuration = 500;
            led1.Icon = ((System.Drawing.Image) (resources.GetObject("led1.Icon")));
            led1.IconSize = new System.Drawing.Size(35, 35);
            led1.Location = new System.Drawing.Point(306, 52);
            led1.Name = "led1";
            led1.Size = new System.Drawing.Size(31, 49);
            led1.Status = LanroTia.LedStatus.Red;
            led1.TabIndex = 3;
            led1.Title = "";
            // 
            // rightMeter
            // 
            rightMeter.Acceleration = 0.008099352F;
            rightMeter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                                System.Windows.Forms.AnchorStyles.Right;
            rightMeter.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            rightMeter.CriticalRange = -18;
            rightMeter.CriticalRangeColor = System.Drawing.Color.FromArgb(209, 0, 25);
            rightMeter.Enabled = false;
            rightMeter.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            rightMeter.ForeColor = System.Drawing.Color.Navy;
            rightMeter.Location = new System.Drawing.Point(340, 9);
            rightMeter.Margin = new System.Windows.Forms.Padding(0, 5, 22, 5);
            rightMeter.Name = "rightMeter";
            rightMeter.NormalRangeColor = System.Drawing.Color.FromArgb(0, 255, 85);
            rightMeter.PickDelayColor = System.Drawing.Color.FromArgb(255, 255, 0);
            rightMeter.Range = -48;
            rightMeter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            rightMeter.ScaleNumberPositionOffset = -6;
            rightMeter.Size = new System.Drawing.Size(40, 135);
            rightMeter.TabIndex = 10;
            rightMeter.TabStop = false;
            rightMeter.TickCount = 9;
            // 
            // leftMeter
            // 
            leftMeter.Acceleration = 0.008099352F;
            leftMeter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
                               System.Windows.Forms.AnchorStyles.Left;
            leftMeter.BackColor = System.Drawing.Color.FromArgb(243, 242, 255);
            leftMeter.CriticalRange = -18;
            leftMeter.CriticalRangeColor = System.Drawing.Color.FromArgb(209, 0, 25);
            leftMeter.Enabled = false;
            leftMeter.Font = new System.Drawing.Font("Tahoma", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            leftMeter.ForeColor = System.Drawing.Color.Navy;
            leftMeter.Location = new System.Drawing.Point(10, 9);
            leftMeter.Margin = new System.Windows.Forms.Padding(25, 5, 0, 5);
            leftMeter.Name = "leftMeter";
            leftMeter.NormalRangeColor = System.Drawing.Color.FromArgb(0, 255, 85);
            leftMeter.PickDelayColor = System.Drawing.Color.FromArgb(255, 255, 0);
            leftMeter.Range = -48;
            leftMeter.RightToLeft = System.Windows.Forms.RightToLeft.No;
            leftMeter.ScaleNumberPositionOffset = -6;
            leftMeter.Size = new System.Drawing.Size(42, 135);
            leftMeter.TabIndex = 10;
            leftMeter.TabStop = false;
            leftMeter.TickCount = 9;
            leftMeter.TickOnLeft = true;
            // 
            // shpContainerNormal
            // 
            shpContainerNormal.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                                        System.Windows.Forms.AnchorStyles.Right;
            shpContainerNormal.BackColor = System.Drawing.Color.FromArgb(227, 233, 253);
            shpContainerNormal.BorderColor = System.Drawing.SystemColors.HotTrack;
            shpContainerNormal.BorderWidth = 1F;
            shpContainerNormal.Controls.Add(lnkMp3DestinationPath);
            shpContainerNormal.Controls.Add(label3);
            shpContainerNormal.Controls.Add(lnkWavDestinationPath);
            shpContainerNormal.Controls.Add(label2);
            shpContainerNormal.Controls.Add(prgMp3FreeSpace);
            shpContainerNormal.Controls.Add(prgWavFreeSpace);
            shpContainerNormal.Controls.Add(lblMp3FreeSpace);
            shpContainerNormal.Controls.Add(lblWavFreeSpace);
            shpContainerNormal.HorizontalPincushion = 0F;
            shpContainerNormal.Location = new System.Drawing.Point(10, 143);
            shpContainerNormal.Name = "shpContainerNormal";
            shpContainerNormal.ShapePadding = new System.Windows.Forms.Padding(7);
            shpContainerNormal.Size = new System.Drawing.Size(370, 40);
            shpContainerNormal.TabIndex = 6;
            shpContainerNormal.VerticalPincushion = 0F;
            // 
            // lnkMp3DestinationPath
            // 
            lnkMp3DestinationPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                           System.Windows.Forms.AnchorStyles.Right;
            lnkMp3DestinationPath.Font = new System.Drawing.Font("Tahoma", 8F);
            lnkMp3DestinationPath.LinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            lnkMp3DestinationPath.Location = new System.Drawing.Point(35, 20);
            lnkMp3DestinationPath.Name = "lnkMp3DestinationPath";
            lnkMp3DestinationPath.Size = new System.Drawing.Size(155, 15);
            lnkMp3DestinationPath.TabIndex = 19;
            lnkMp3DestinationPath.TabStop = true;
            lnkMp3DestinationPath.Text = "destpath";
            lnkMp3DestinationPath.VisitedLinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            lnkMp3DestinationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkDestinationPath_LinkClicked);
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Font = new System.Drawing.Font("Tahoma", 8F);
            label3.Location = new System.Drawing.Point(8, 21);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(31, 13);
            label3.TabIndex = 20;
            label3.Text = "Mp3:";
            // 
            // lnkWavDestinationPath
            // 
            lnkWavDestinationPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left |
                                           System.Windows.Forms.AnchorStyles.Right;
            lnkWavDestinationPath.Font = new System.Drawing.Font("Tahoma", 8F);
            lnkWavDestinationPath.LinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            lnkWavDestinationPath.Location = new System.Drawing.Point(35, 6);
            lnkWavDestinationPath.Name = "lnkWavDestinationPath";
            lnkWavDestinationPath.Size = new System.Drawing.Size(155, 15);
            lnkWavDestinationPath.TabIndex = 16;
            lnkWavDestinationPath.TabStop = true;
            lnkWavDestinationPath.Text = "destpath";
            lnkWavDestinationPath.VisitedLinkColor = System.Drawing.Color.FromArgb(128, 64, 0);
            lnkWavDestinationPath.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(lnkDestinationPath_LinkClicked);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Font = new System.Drawing.Font("Tahoma", 8F);
            label2.Location = new System.Drawing.Point(8, 7);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(33, 13);
            label2.TabIndex = 18;
            label2.Text = "Wav:";
            // 
            // prgMp3FreeSpace
            // 
            prgMp3FreeSpace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            prgMp3FreeSpace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            prgMp3FreeSpace.Color1 = System.Drawing.Color.LimeGreen;
            prgMp3FreeSpace.Color2 = System.Drawing.Color.LimeGreen;
            prgMp3FreeSpace.Color3 = System.Drawing.Color.LimeGreen;
            prgMp3FreeSpace.CriticalPoints = new int[] {70, 90, 100};
            prgMp3FreeSpace.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Weave;
            prgMp3FreeSpace.Location = new System.Drawing.Point(196, 23);
            prgMp3FreeSpace.Name = "prgMp3FreeSpace";
            prgMp3FreeSpace.SecondaryValue = 0;
            prgMp3FreeSpace.Size = new System.Drawing.Size(99, 10);
            prgMp3FreeSpace.TabIndex = 17;
            prgMp3FreeSpace.Value = 0;
            // 
            // prgWavFreeSpace
            // 
            prgWavFreeSpace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            prgWavFreeSpace.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            prgWavFreeSpace.Color1 = System.Drawing.Color.LimeGreen;
            prgWavFreeSpace.Color2 = System.Drawing.Color.LimeGreen;
            prgWavFreeSpace.Color3 = System.Drawing.Color.LimeGreen;
            prgWavFreeSpace.CriticalPoints = new int[] {70, 90, 100};
            prgWavFreeSpace.HatchStyle = System.Drawing.Drawing2D.HatchStyle.Weave;
            prgWavFreeSpace.Location = new System.Drawing.Point(196, 8);
            prgWavFreeSpace.Name = "prgWavFreeSpace";
            prgWavFreeSpace.SecondaryValue = 0;
            prgWavFreeSpace.Size = new System.Drawing.Size(99, 10);
            prgWavFreeSpace.TabIndex = 17;
            prgWavFreeSpace.Value = 0;
            // 
            // lblMp3FreeSpace
            // 
            lblMp3FreeSpace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblMp3FreeSpace.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblMp3FreeSpace.Location = new System.Drawing.Point(302, 21);
            lblMp3FreeSpace.Margin = new System.Windows.Forms.Padding(0);
            lblMp3FreeSpace.Name = "lblMp3FreeSpace";
            lblMp3FreeSpace.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblMp3FreeSpace.Size = new System.Drawing.Size(56, 13);
            lblMp3FreeSpace.TabIndex = 14;
            lblMp3FreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWavFreeSpace
            // 
            lblWavFreeSpace.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblWavFreeSpace.Font = new System.Drawing.Font("Tahoma", 8.25F);
            lblWavFreeSpace.Location = new System.Drawing.Point(302, 7);
            lblWavFreeSpace.Margin = new System.Windows.Forms.Padding(0);
            lblWavFreeSpace.Name = "lblWavFreeSpace";
            lblWavFreeSpace.RightToLeft = System.Windows.Forms.RightToLeft.No;
            lblWavFreeSpace.Size = new System.Drawing.Size(56, 13);
            lblWavFreeSpace.TabIndex = 14;
            lblWavFreeSpace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // shpContainerDead
            // 
            shpContainerDead.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                                      System.Windows.Forms.AnchorStyles.Right;
            shpContainerDead.BackColor = System.Drawing.Color.Red;
            shpContainerDead.BorderColor = System.Drawing.SystemColors.HotTrack;
            shpContainerDead.BorderWidth = 1F;
            shpContainerDead.Controls.Add(lblDeadMessage);
            shpContainerDead.Controls.Add(pictureBox3);
            shpContainerDead.HorizontalPincushion = 0F;
            shpContainerDead.Location = new System.Drawing.Point(10, 143);
            shpContainerDead.Name = "shpContainerDead";
            shpContainerDead.ShapePadding = new System.Windows.Forms.Padding(7);
            shpContainerDead.Size = new System.Drawing.Size(370, 40);
            shpContainerDead.TabIndex = 17;
            shpContainerDead.VerticalPincushion = 0F;
            shpContainerDead.Click += new System.EventHandler(label1_Click);
            // 
            // lblDeadMessage
            // 
            lblDeadMessage.AutoSize = true;
            lblDeadMessage.Font = new System.Drawing.Font("Arial Black", 11F, System.Drawing.FontStyle.Bold);
            lblDeadMessage.ForeColor = System.Drawing.Color.White;
            lblDeadMessage.Location = new System.Drawing.Point(12, 9);
            lblDeadMessage.Name = "lblDeadMessage";
            lblDeadMessage.Size = new System.Drawing.Size(261, 22);
            lblDeadMessage.TabIndex = 16;
            lblDeadMessage.Text = "Problem with Mp3 destination.";
            lblDeadMessage.Click += new System.EventHandler(label1_Click);
            // 
            // pictureBox3
            // 
            pictureBox3.Image = Properties.Resources.alert;
            pictureBox3.Location = new System.Drawing.Point(323, 5);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new System.Drawing.Size(35, 32);
            pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox3.TabIndex = 17;
            pictureBox3.TabStop = false;
            pictureBox3.Click += new System.EventHandler(label1_Click);
            // 
            // shpContainerWarning
            // 
            shpContainerWarning.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left |
                                         System.Windows.Forms.AnchorStyles.Right;
            shpContainerWarning.BackColor = System.Drawing.Color.Yellow;
            shpContainerWarning.BorderColor = System.Drawing.SystemColors.HotTrack;
            shpContainerWarning.BorderWidth = 1F;
            shpContainerWarning.Controls.Add(lblWarningMessage);
            shpContainerWarning.Controls.Add(pictureBox2);
            shpContainerWarning.HorizontalPincushion = 0F;
            shpContainerWarning.Location = new System.Drawing.Point(10, 143);
            shpContainerWarning.Name = "shpContainerWarning";
            shpContainerWarning.ShapePadding = new System.Windows.Forms.Padding(7);
            shpContainerWarning.Size = new System.Drawing.Size(370, 40);
            shpContainerWarning.TabIndex = 7;
            shpContainerWarning.VerticalPincushion = 0F;
            shpContainerWarning.Visible = false;
            shpContainerWarning.Click += new System.EventHandler(label1_Click);
            // 
            // lblWarningMessage
            // 
            lblWarningMessage.AutoSize = true;
            lblWarningMessage.Font = new System.Drawing.Font("Arial Black", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            lblWarningMessage.ForeColor = System.Drawing.Color.Black;
            lblWarningMessage.Location = new System.Drawing.Point(12, 9);
            lblWarningMessage.Name = "lblWarningMessage";
            lblWarningMessage.Size = new System.Drawing.Size(210, 22);
            lblWarningMessage.TabIndex = 16;
            lblWarningMessage.Text = "Critical Disk Free Space";
            lblWarningMessage.Click += new System.EventHandler(label1_Click);
            // 
            // pictureBox2
            // 
            pictureBox2.Image = Properties.Resources.alert;
            pictureBox2.Location = new System.Drawing.Point(323, 5);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new System.Drawing.Size(35, 32);
            pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            pictureBox2.TabIndex = 17;
            pictureBox2.TabStop = false;
            // 
            // timeTableUI1
            // 
            timeTableUI1.AutoScroll = true;
            timeTableUI1.CellFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (177)));
            timeTableUI1.Dock = System.Windows.Forms.DockStyle.Top;
            timeTableUI1.Font = new System.Drawing.Font("Arial Narrow", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            timeTableUI1.ForeColor = System.Drawing.Color.DarkRed;
            timeTableUI1.HatchColor = System.Drawing.Color.FromArgb(255, 128, 128);
            timeTableUI1.HeaderFont = new System.Drawing.Font("Microsoft Sans Serif", 6.75F);
            timeTableUI1.Location = new System.Drawing.Point(0, 0);
            timeTableUI1.Name = "timeTableUI1";
            timeTableUI1.Size = new System.Drawing.Size(229, 39);
            timeTableUI1.TabIndex = 18;
            // 
            // RecorderUI
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add(shapedContainer1);
            Font = new System.Drawing.Font("Tahoma", 9F);
            Name = "RecorderUI";
            RightToLeft = System.Windows.Forms.RightToLeft.No;
            Size = new System.Drawing.Size(401, 190);
            Load += new System.EventHandler(Recorder_Load);
            shapedContainer1.ResumeLayout(false);
            shapedContainer1.PerformLayout();
            shapedContainer3.ResumeLayout(false);
            shapedContainer3.PerformLayout();
            panel1.ResumeLayout(false);
            shapedContainer2.ResumeLayout(false);
            shpContainerRadioName.ResumeLayout(false);
            shapedContainer4.ResumeLayout(false);
            shpContainerNormal.ResumeLayout(false);
            shpContainerNormal.PerformLayout();
            shpContainerDead.ResumeLayout(false);
            shpContainerDead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBox3).EndInit();
            shpContainerWarning.ResumeLayout(false);
            shpContainerWarning.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) pictureBox2).EndInit();
            ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Timer timer1;
        private LanroTia.Led led1;
        private LanroTia.ShapedContainer shapedContainer1;
        private System.Windows.Forms.Button btnPfl;
        private LanroTia.ShapedContainer shapedContainer4;
        private DaldaRa.Meter rightMeter;
        private DaldaRa.Meter leftMeter;
        private System.Windows.Forms.Label lblWavFreeSpace;
        private LanroTia.ShapedContainer shpContainerNormal;
        private System.Windows.Forms.Timer tmrUpdateFreeSpace;
        private LanroTia.ShapedContainer shpContainerDead;
        private System.Windows.Forms.Label lblDeadMessage;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Timer tmrWarningBlink;
        private System.Windows.Forms.Timer tmrDeadBlink;
        private System.Windows.Forms.Label lblNextAction;
        private LanroTia.ShapedContainer shapedContainer2;
        private LanroTia.ShapedContainer shpContainerRadioName;
        private System.Windows.Forms.Label lblRadioName;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.LinkLabel linkLabel1;
        public System.Windows.Forms.LinkLabel lnkWavDestinationPath;
        private TimeTableUI timeTableUI1;
        private LanroTia.MultiColorProgressBar prgWavFreeSpace;
        private LanroTia.ShapedContainer shapedContainer3;
        private System.Windows.Forms.Panel panel1;
        private LanroTia.ShapedContainer shpContainerWarning;
        private System.Windows.Forms.Label lblWarningMessage;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label lblChannel;
        private System.Windows.Forms.ToolTip toolTip1;
        private LanroTia.ShapedContainer shapedContainer5;
        public System.Windows.Forms.LinkLabel lnkMp3DestinationPath;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private LanroTia.MultiColorProgressBar prgMp3FreeSpace;
        private System.Windows.Forms.Label lblMp3FreeSpace;
    }
}
