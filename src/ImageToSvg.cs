/*
 * Converts PNG, GIF and JPG images into SVG files that embed the image bytes as base64, using a
 * Windows Forms window. For a batch, the folder button calls readImagePath to scan the folder tree
 * into three static lists. The convert button then walks those lists and calls SaveSvg once per
 * image into the chosen output folder. For a single image, a file dropped on the window goes
 * straight to SaveSvg, and its SVG is written beside it.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using ImageToSvgToMif.Properties;

namespace ImageToSvgToMif
{
    public class ImageToSvg : System.Windows.Forms.Form
    {
        /// <summary>
        /// These three lists run in parallel: index i in imagePath, imageName and imagetype
        /// describes the same image, so they must always be added to and cleared together.
        /// </summary>
        private static ArrayList imagePath = new ArrayList();
        private static ArrayList imageName = new ArrayList();
        private static ArrayList imagetype = new ArrayList();
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn选择转换后SVG保存文件夹;
        private System.Windows.Forms.TextBox txtSVG保存的文件夹;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn选择图片文件夹;
        private System.Windows.Forms.TextBox txt要转换的图片文件夹;
        private System.Windows.Forms.Button btn帮助;
        private System.Windows.Forms.Button btn转换;
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ImageToSvg()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit Dispose, not during
            // finalization, and the base form is disposed in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageToSvg));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btn帮助 = new System.Windows.Forms.Button();
            this.btn转换 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn选择转换后SVG保存文件夹 = new System.Windows.Forms.Button();
            this.txtSVG保存的文件夹 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn选择图片文件夹 = new System.Windows.Forms.Button();
            this.txt要转换的图片文件夹 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.btn帮助);
            this.groupBox3.Controls.Add(this.btn转换);
            this.groupBox3.Controls.Add(this.groupBox2);
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Location = new System.Drawing.Point(12, 12);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(474, 172);
            this.groupBox3.TabIndex = 2;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "图片转换为SVG";
            // 
            // btn帮助
            // 
            this.btn帮助.Location = new System.Drawing.Point(298, 142);
            this.btn帮助.Name = "btn帮助";
            this.btn帮助.Size = new System.Drawing.Size(75, 23);
            this.btn帮助.TabIndex = 4;
            this.btn帮助.Text = "帮助&h)";
            this.btn帮助.UseVisualStyleBackColor = true;
            this.btn帮助.Click += new System.EventHandler(this.btn帮助_Click);
            // 
            // btn转换
            // 
            this.btn转换.Location = new System.Drawing.Point(379, 143);
            this.btn转换.Name = "btn转换";
            this.btn转换.Size = new System.Drawing.Size(75, 23);
            this.btn转换.TabIndex = 5;
            this.btn转换.Text = "转换(&t)";
            this.btn转换.UseVisualStyleBackColor = true;
            this.btn转换.Click += new System.EventHandler(this.btn转换_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn选择转换后SVG保存文件夹);
            this.groupBox2.Controls.Add(this.txtSVG保存的文件夹);
            this.groupBox2.Location = new System.Drawing.Point(6, 81);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(454, 55);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择转换后 SVG 保存的文件夹/批量转换时要选择";
            // 
            // btn选择转换后SVG保存文件夹
            // 
            this.btn选择转换后SVG保存文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择转换后SVG保存文件夹.Name = "btn选择转换后SVG保存文件夹";
            this.btn选择转换后SVG保存文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择转换后SVG保存文件夹.TabIndex = 3;
            this.btn选择转换后SVG保存文件夹.Text = "选择(&s)";
            this.btn选择转换后SVG保存文件夹.UseVisualStyleBackColor = true;
            this.btn选择转换后SVG保存文件夹.Click += new System.EventHandler(this.btn选择转换后SVG保存文件夹_Click);
            // 
            // txtSVG保存的文件夹
            // 
            this.txtSVG保存的文件夹.Location = new System.Drawing.Point(7, 21);
            this.txtSVG保存的文件夹.Name = "txtSVG保存的文件夹";
            this.txtSVG保存的文件夹.ReadOnly = true;
            this.txtSVG保存的文件夹.Size = new System.Drawing.Size(360, 21);
            this.txtSVG保存的文件夹.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn选择图片文件夹);
            this.groupBox1.Controls.Add(this.txt要转换的图片文件夹);
            this.groupBox1.Location = new System.Drawing.Point(6, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 55);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择要转换的图片文件夹/转换单个图片到SVG直接拖拽到介面自动转换";
            // 
            // btn选择图片文件夹
            // 
            this.btn选择图片文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择图片文件夹.Name = "btn选择图片文件夹";
            this.btn选择图片文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择图片文件夹.TabIndex = 1;
            this.btn选择图片文件夹.Text = "选择(&i)";
            this.btn选择图片文件夹.UseVisualStyleBackColor = true;
            this.btn选择图片文件夹.Click += new System.EventHandler(this.btn选择图片文件夹_Click);
            // 
            // txt要转换的图片文件夹
            // 
            this.txt要转换的图片文件夹.Location = new System.Drawing.Point(7, 21);
            this.txt要转换的图片文件夹.Name = "txt要转换的图片文件夹";
            this.txt要转换的图片文件夹.ReadOnly = true;
            this.txt要转换的图片文件夹.Size = new System.Drawing.Size(360, 21);
            this.txt要转换的图片文件夹.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 190);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(474, 11);
            this.progressBar1.TabIndex = 3;
            // 
            // ImageToSvg
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(500, 208);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ImageToSvg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageToSvg";
            this.TopMost = true;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.ImageToSvg_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.ImageToSvg_DragEnter);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// 循环获得当前路径下的所有图片
        /// </summary>
        /// <param name="depth">深度</param>
        /// <param name="dirinfo">目录</param>

        public static void readImagePath(int depth, DirectoryInfo dirinfo)
        {
            // Subdirectories are scanned before the directory's own files, so images in deeper
            // folders claim their plain names first when names are de-duplicated.
            DirectoryInfo[] subdirs = dirinfo.GetDirectories();
            for (int i = 0; i < subdirs.Length; i++)
            {
                DirectoryInfo tempdir = subdirs[i];
                readImagePath(depth + 1, tempdir);
            }
            FileInfo[] files = dirinfo.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {

                FileInfo tempfile = files[i];
                // The check ignores case, so ".JPG" and ".Png" also qualify, while ".jpeg" does
                // not.
                if (tempfile.Extension.ToLower() == ".png" || tempfile.Extension.ToLower() == ".gif" || tempfile.Extension.ToLower() == ".jpg")
                {
                    imagePath.Add(dirinfo.FullName + "\\" + tempfile.Name);
                    // Every accepted extension is exactly four characters including the dot, so
                    // removing the last four leaves the base name, for example "photo.png" becomes
                    // "photo".
                    string fil = tempfile.Name.Substring(0, tempfile.Name.Length - 4);
                    string name = fil;
                    // If "photo" is already taken, the loop tries "photo(2)", then "photo(3)", and
                    // so on, until it finds a free name. This keeps the SVGs from overwriting each
                    // other in the single output folder.
                    for (int n = 2; imageName.Contains(name); n++) name = fil + "(" + n + ")";//同名图片另取名，不互相覆盖
                    imageName.Add(name);
                    imagetype.Add(tempfile.Extension);
                }
            }
        }

        public void SaveSvg(string imagepath, string svgpath, string imagestype)
        {
            string imgstring = "";
            FileInfo imgfile = new FileInfo(imagepath);
            // The whole file is read into memory because both the base64 text and the size lookup
            // below need the full bytes.
            FileStream imgstream = imgfile.OpenRead();
            byte[] imgBt = new byte[imgfile.Length];
            imgstream.Read(imgBt, 0, imgBt.Length);
            imgstream.Close();
            try
            {
                imgstring = Convert.ToBase64String(imgBt);
            }
            catch
            {
                imgstring = "";
            }

            // Length is checked again on each pass, so the loop also walks the inserted breaks. A
            // break goes in at index 0, then at 77, 154 and so on. Since each break takes two
            // characters, every line holds 75 base64 characters.
            for (int i = 0; i < imgstring.Length; i++)
            {
                if (i % 77 == 0)
                {
                    imgstring = imgstring.Insert(i, "\r\n");
                }
            }
            //获取图片尺寸
            Image img = Image.FromStream(new MemoryStream(imgBt));
            // The image is decoded from the same bytes only to read its pixel width and height.
            Size imgsize = new Size(img.Width, img.Height);
            img.Dispose();

            //生成新的svg文件
            FileInfo file = new FileInfo(svgpath);
            // Create overwrites any existing file at svgpath.
            FileStream fs = file.Create();
            string str1 = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n<!-- Decoded by Images To SVG converter version 1.0 by converter@mail.example -->\r\n<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 20000303 Stylable//EN\"  \"http://www.w3.org/TR/2000/03/WD-SVG-20000303/DTD/svg-20000303-stylable.dtd\">\r\n";
            // The pixel size is written twice: as the width and height in pt, and as the viewBox.
            // A 640×480 image gives width="640pt" height="480pt" viewBox="0 0 640 480".
            string str2 = "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"" + imgsize.Width + "pt\" height=\"" + imgsize.Height + "pt\" viewBox=\"0 0 " + imgsize.Width + " " + imgsize.Height + "\" xml:space=\"preserve\">\r\n <g id=\"rxt7\" style=\"fill-rule:nonzero;clip-rule:nonzero;stroke:#000000;stroke-miterlimit:4;\">";
            // imagestype is the extension without its dot, so the data URI begins, for example,
            // "data:image/png;base64,".
            string str3 = "\r\n   <image width=\"" + imgsize.Width + "\" height=\"" + imgsize.Height + "\" xlink:href=\"data:image/" + imagestype + ";base64," + imgstring + "\r\n\"/>\r\n</g>\r\n</svg>";
            // ASCII is enough because the markup and the base64 text contain only ASCII
            // characters.
            StreamWriter sw = new StreamWriter(fs, Encoding.ASCII);
            sw.Write(str1);
            sw.Write(str2);
            sw.Write(str3);
            sw.Close();
        }

        private void btn选择图片文件夹_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.Description = "请选择要转换图片文件的文件夹";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // The lists are emptied before a new scan so that images from an earlier folder
                // are not converted again.
                imagetype.Clear();
                imageName.Clear();
                imagePath.Clear();
                txt要转换的图片文件夹.Text = folderBrowserDialog.SelectedPath.ToString();
                DirectoryInfo dirinfo = new DirectoryInfo(folderBrowserDialog.SelectedPath.ToString());
                readImagePath(0, dirinfo);
                progressBar1.Value = 0;
                // Each image moves the bar by one step during conversion, so the bar reaches this
                // maximum when the batch ends.
                progressBar1.Maximum = imageName.Count;
            }
        }

        private void btn选择转换后SVG保存文件夹_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            folderBrowserDialog.ShowNewFolderButton = true;
            folderBrowserDialog.Description = "请选择转换后SVG保存的文件夹";
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Choosing a new output folder resets the bar for the next run.
                progressBar1.Value = 0;
                txtSVG保存的文件夹.Text = folderBrowserDialog.SelectedPath.ToString();
            }
        }

        private void btn转换_Click(object sender, System.EventArgs e)
        {
            // Conversion needs both folders chosen and at least one image found; each missing
            // condition shows its own message.
            if (txt要转换的图片文件夹.Text.Trim() != "")
            {
                if (txtSVG保存的文件夹.Text.Trim() != "")
                {
                    if (imagePath.Count != 0)
                    {
                        int count = 0;
                        progressBar1.Value = 0;
                        for (int i = 0; i < imagePath.Count; i++)
                        {
                            try
                            {
                                // Substring(1, 3) removes the dot, so ".jpg" becomes "jpg". If one
                                // image throws, only that image is skipped and the rest of the
                                // batch continues.
                                SaveSvg(imagePath[i].ToString(), txtSVG保存的文件夹.Text + "\\" + imageName[i] + ".svg", imagetype[i].ToString().Substring(1, 3));
                                count++;
                            }
                            catch (Exception)
                            {
                            }
                            // The bar also moves for images that failed, so it always reaches
                            // Maximum. Only count tracks the successes.
                            progressBar1.Value += 1;
                        }
                        MessageBox.Show("文件转换完成!\n全部转换文件：" + imagePath.Count + "\n转换成功文件：" + count, "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("无可转换图片！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                else
                {
                    MessageBox.Show("请选择转换后SVG保存的文件夹", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            else
            {
                MessageBox.Show("请选择要转换的图片文件夹", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        private void btn帮助_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("ImageToSvg\n此工具是一个可以把图片[*.jpg/*.png/*.gif]转换为SVG格式的小工具\n转换单个图片到SVG直接拖拽到介面自动转换\n您也可以选择一个文件夹，工具可以把文件夹下面的图片转换为SVG\n", "帮助：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            // Opens an ImageTo window and hides this one instead of closing it.
            ImageTo imageTo = new ImageTo();
            imageTo.Show();
            this.Hide();
        }

        private void ImageToSvg_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; anything else shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;
        }

        private void ImageToSvg_DragDrop(object sender, DragEventArgs e)
        {
            // When several files are dropped, only the first one is converted.
            string path = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
            FileInfo file = new FileInfo(path);
            if (file.Extension.Trim().ToLower() == ".png" || file.Extension.Trim().ToLower() == ".gif" || file.Extension.Trim().ToLower() == ".jpg")
            {
                // The SVG is written next to the source with the same base name, for example
                // C:\a\pic.gif becomes C:\a\pic.svg.
                string fil = path.Substring(0, path.Length - 4);
                SaveSvg(path, fil + ".svg", file.Extension.Substring(1, 3));
                MessageBox.Show("文件转换完成！\n" + fil + ".svg", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                MessageBox.Show("不支持此类文件转换！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }
    }
}
