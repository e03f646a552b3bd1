/*
 * A launcher window whose six buttons sit in one group box. Four of them each open another tool
 * window modally, wait for it to close and then dispose it, and two show fixed message boxes.
 * Closing this window ends the message loop of its thread. EncodeBase64 reads a whole file and
 * returns its bytes as a Base64 string, but none of this form's handlers call it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ImageToSvgToMif
{
	/// <summary>
	/// ImageTo 的摘要说明。
	/// </summary>
	public class ImageTo : System.Windows.Forms.Form
	{
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnImageToMif;
        private System.Windows.Forms.Button btnSvgbToSvg;
        private System.Windows.Forms.Button btnSvgToImage;
        private System.Windows.Forms.Button btnImageToSvg;
        private System.Windows.Forms.Button btnAbout;
        private System.Windows.Forms.Button btnHelp;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ImageTo()
        {
            //
            // Windows 窗体设计器支持所必需的
            InitializeComponent();

        }
        /// <summary>
        /// Sizes the buffer from FileInfo.Length and fills it with one Read call, then encodes it;
        /// an empty file gives an empty string. A missing path throws from OpenRead, which is
        /// outside the try block, so the catch only covers the conversion.
        /// </summary>
        public string EncodeBase64(string imagePath)
        {
            string Base64Code = "";
            FileInfo File = new FileInfo(imagePath);
            FileStream fs = File.OpenRead();
            byte[] byData = new Byte[File.Length];
            fs.Read(byData, 0, byData.Length);
            fs.Close();
            try
            {
                Base64Code = Convert.ToBase64String(byData);
            }
            catch
            {
                Base64Code = "";
            }
            return Base64Code;
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void Base64ToImage(string Base64code)
        {
            byte[] b = Convert.FromBase64String(Base64code);
        }

        #region Windows 窗体设计器生成的代码
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageTo));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnImageToMif = new System.Windows.Forms.Button();
            this.btnSvgbToSvg = new System.Windows.Forms.Button();
            this.btnAbout = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnSvgToImage = new System.Windows.Forms.Button();
            this.btnImageToSvg = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnImageToMif);
            this.groupBox1.Controls.Add(this.btnSvgbToSvg);
            this.groupBox1.Controls.Add(this.btnAbout);
            this.groupBox1.Controls.Add(this.btnHelp);
            this.groupBox1.Controls.Add(this.btnSvgToImage);
            this.groupBox1.Controls.Add(this.btnImageToSvg);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(309, 82);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Options";
            // 
            // btnImageToMif
            // 
            this.btnImageToMif.Location = new System.Drawing.Point(6, 49);
            this.btnImageToMif.Name = "btnImageToMif";
            this.btnImageToMif.Size = new System.Drawing.Size(95, 23);
            this.btnImageToMif.TabIndex = 3;
            this.btnImageToMif.Text = "ImageToMif(&m)";
            this.btnImageToMif.UseVisualStyleBackColor = true;
            this.btnImageToMif.Click += new System.EventHandler(this.btnImageToMif_Click);
            // 
            // btnSvgbToSvg
            // 
            this.btnSvgbToSvg.Location = new System.Drawing.Point(107, 49);
            this.btnSvgbToSvg.Name = "btnSvgbToSvg";
            this.btnSvgbToSvg.Size = new System.Drawing.Size(95, 23);
            this.btnSvgbToSvg.TabIndex = 4;
            this.btnSvgbToSvg.Text = "SvgbToSvg(&b)";
            this.btnSvgbToSvg.UseVisualStyleBackColor = true;
            this.btnSvgbToSvg.Click += new System.EventHandler(this.btnSvgbToSvg_Click);
            // 
            // btnAbout
            // 
            this.btnAbout.Location = new System.Drawing.Point(208, 49);
            this.btnAbout.Name = "btnAbout";
            this.btnAbout.Size = new System.Drawing.Size(95, 23);
            this.btnAbout.TabIndex = 5;
            this.btnAbout.Text = "About(&a)";
            this.btnAbout.UseVisualStyleBackColor = true;
            this.btnAbout.Click += new System.EventHandler(this.btnAbout_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.Location = new System.Drawing.Point(208, 20);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(95, 23);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Help(h)";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnSvgToImage
            // 
            this.btnSvgToImage.Location = new System.Drawing.Point(107, 20);
            this.btnSvgToImage.Name = "btnSvgToImage";
            this.btnSvgToImage.Size = new System.Drawing.Size(95, 23);
            this.btnSvgToImage.TabIndex = 1;
            this.btnSvgToImage.Text = "SvgToImage(&s)";
            this.btnSvgToImage.UseVisualStyleBackColor = true;
            this.btnSvgToImage.Click += new System.EventHandler(this.btnSvgToImage_Click);
            // 
            // btnImageToSvg
            // 
            this.btnImageToSvg.Location = new System.Drawing.Point(6, 20);
            this.btnImageToSvg.Name = "btnImageToSvg";
            this.btnImageToSvg.Size = new System.Drawing.Size(95, 23);
            this.btnImageToSvg.TabIndex = 0;
            this.btnImageToSvg.Text = "ImageToSvg(&i)";
            this.btnImageToSvg.UseVisualStyleBackColor = true;
            this.btnImageToSvg.Click += new System.EventHandler(this.btnImageToSvg_Click);
            // 
            // ImageTo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 106);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImageTo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Svg Image To Tool By ToolAuthor";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.ImageForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ImageTo_FormClosing);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        
        #endregion



        private void ImageForm_Load(object sender, System.EventArgs e)
        {
        }

        private void btnImageToSvg_Click(object sender, System.EventArgs e)
        {
            ImageToSvg image = new ImageToSvg();
            // ShowDialog blocks here until the tool window closes. A form shown modally is hidden,
            // not disposed, when it closes, so Dispose follows; the three other launch handlers
            // repeat this pattern.
            image.ShowDialog();
            image.Dispose();
        }
        private void ImageTo_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            Application.ExitThread();//关闭调用过程试探性终止线程的所有窗口
        }
        private void btnSvgToImage_Click(object sender, System.EventArgs e)
        {
            SvgToImage svg = new SvgToImage();
            svg.ShowDialog();
            svg.Dispose();
        }
        private void btnSvgbToSvg_Click(object sender, System.EventArgs e)
        {
            // The SvgbToSvg button opens MainForm, which is shown and disposed the same way.
            MainForm main = new MainForm();
            main.ShowDialog();
            main.Dispose();
        }
        private void btnImageToMif_Click(object sender, System.EventArgs e)
        {
            MakeMif makemif = new MakeMif();
            makemif.ShowDialog();
            makemif.Dispose();
        }
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("ImageToSvg Tool\nImageToMif Tool\nSvgToImage Tool", "About", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }

        private void btnAbout_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("All CopyRight of All converter@mail.example\n2009.07.15\nCode by C#", "About", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
}
