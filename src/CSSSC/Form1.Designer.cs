namespace CSSSC
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.toolWin = new System.Windows.Forms.TabControl();
            this.desc = new System.Windows.Forms.TabPage();
            this.descRT = new System.Windows.Forms.RichTextBox();
            this.preview = new System.Windows.Forms.TabPage();
            this.previewIMG = new System.Windows.Forms.PictureBox();
            this.skinsList = new System.Windows.Forms.ListBox();
            this.main_action = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.currentState = new System.Windows.Forms.Label();
            this.setGamedir = new System.Windows.Forms.Button();
            this.updatebut = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.filterBox = new System.Windows.Forms.ComboBox();
            this.toolWin.SuspendLayout();
            this.desc.SuspendLayout();
            this.preview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.previewIMG)).BeginInit();
            this.SuspendLayout();
            // 
            // toolWin
            // 
            this.toolWin.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.toolWin.Controls.Add(this.desc);
            this.toolWin.Controls.Add(this.preview);
            this.toolWin.Location = new System.Drawing.Point(331, 12);
            this.toolWin.Name = "toolWin";
            this.toolWin.SelectedIndex = 0;
            this.toolWin.Size = new System.Drawing.Size(473, 318);
            this.toolWin.TabIndex = 0;
            // 
            // desc
            // 
            this.desc.Controls.Add(this.descRT);
            this.desc.Location = new System.Drawing.Point(4, 22);
            this.desc.Name = "desc";
            this.desc.Padding = new System.Windows.Forms.Padding(3);
            this.desc.Size = new System.Drawing.Size(465, 292);
            this.desc.TabIndex = 0;
            this.desc.Text = "Описание";
            this.desc.UseVisualStyleBackColor = true;
            // 
            // descRT
            // 
            this.descRT.Location = new System.Drawing.Point(6, 3);
            this.descRT.Name = "descRT";
            this.descRT.ReadOnly = true;
            this.descRT.Size = new System.Drawing.Size(454, 283);
            this.descRT.TabIndex = 0;
            this.descRT.Text = "";
            // 
            // preview
            // 
            this.preview.Controls.Add(this.previewIMG);
            this.preview.Location = new System.Drawing.Point(4, 22);
            this.preview.Name = "preview";
            this.preview.Padding = new System.Windows.Forms.Padding(3);
            this.preview.Size = new System.Drawing.Size(465, 292);
            this.preview.TabIndex = 1;
            this.preview.Text = "Превью";
            this.preview.UseVisualStyleBackColor = true;
            // 
            // previewIMG
            // 
            this.previewIMG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.previewIMG.Location = new System.Drawing.Point(6, 9);
            this.previewIMG.Name = "previewIMG";
            this.previewIMG.Size = new System.Drawing.Size(453, 280);
            this.previewIMG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.previewIMG.TabIndex = 0;
            this.previewIMG.TabStop = false;
            // 
            // skinsList
            // 
            this.skinsList.BackColor = System.Drawing.SystemColors.MenuText;
            this.skinsList.ForeColor = System.Drawing.SystemColors.Info;
            this.skinsList.FormattingEnabled = true;
            this.skinsList.Location = new System.Drawing.Point(12, 38);
            this.skinsList.Name = "skinsList";
            this.skinsList.Size = new System.Drawing.Size(309, 407);
            this.skinsList.TabIndex = 1;
            this.skinsList.SelectedIndexChanged += new System.EventHandler(this.skinsList_SelectedIndexChanged);
            // 
            // main_action
            // 
            this.main_action.Location = new System.Drawing.Point(491, 336);
            this.main_action.Name = "main_action";
            this.main_action.Size = new System.Drawing.Size(309, 38);
            this.main_action.TabIndex = 2;
            this.main_action.Text = "Скачать";
            this.main_action.UseVisualStyleBackColor = true;
            this.main_action.Click += new System.EventHandler(this.main_action_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(491, 394);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(313, 48);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 3;
            // 
            // currentState
            // 
            this.currentState.AutoSize = true;
            this.currentState.Location = new System.Drawing.Point(496, 377);
            this.currentState.Name = "currentState";
            this.currentState.Size = new System.Drawing.Size(0, 13);
            this.currentState.TabIndex = 4;
            this.currentState.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // setGamedir
            // 
            this.setGamedir.Location = new System.Drawing.Point(327, 395);
            this.setGamedir.Name = "setGamedir";
            this.setGamedir.Size = new System.Drawing.Size(158, 48);
            this.setGamedir.TabIndex = 5;
            this.setGamedir.Text = "Выбрать папку с игрой";
            this.setGamedir.UseVisualStyleBackColor = true;
            this.setGamedir.Click += new System.EventHandler(this.setGamedir_Click);
            // 
            // updatebut
            // 
            this.updatebut.Location = new System.Drawing.Point(327, 336);
            this.updatebut.Name = "updatebut";
            this.updatebut.Size = new System.Drawing.Size(158, 38);
            this.updatebut.TabIndex = 6;
            this.updatebut.Text = "Обновить";
            this.updatebut.UseVisualStyleBackColor = true;
            this.updatebut.Click += new System.EventHandler(this.updatebut_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // filterBox
            // 
            this.filterBox.CausesValidation = false;
            this.filterBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterBox.Location = new System.Drawing.Point(12, 11);
            this.filterBox.Name = "filterBox";
            this.filterBox.Size = new System.Drawing.Size(309, 21);
            this.filterBox.TabIndex = 7;
            this.filterBox.SelectedIndexChanged += new System.EventHandler(this.filterBox_SelectedIndexChanged);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(807, 451);
            this.Controls.Add(this.filterBox);
            this.Controls.Add(this.updatebut);
            this.Controls.Add(this.setGamedir);
            this.Controls.Add(this.currentState);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.main_action);
            this.Controls.Add(this.skinsList);
            this.Controls.Add(this.toolWin);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "CS:SO SkinChanger";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.toolWin.ResumeLayout(false);
            this.desc.ResumeLayout(false);
            this.preview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.previewIMG)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
