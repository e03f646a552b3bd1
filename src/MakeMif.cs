/*
 * Converts .png, .gif and .jpg images into .mif files. Each image is Base64-encoded into the image
 * element of an SVG, the SVG is written to disk, and then it is read back and written after a
 * fixed binary header. Images come either from a folder scan, which fills three static parallel
 * lists that the convert button walks, or from a single dropped file. The header pieces are
 * byte-array fields filled by the Load handler, and each SaveMIF call rewrites only the two size
 * fields, so Load must run before any conversion. The static lists are shared by every instance
 * and are cleared only when a new source folder is chosen.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ImageToSvgToMif
{
    /// <summary>
    /// MakeMif 的摘要说明。
    /// </summary>
    public class MakeMif : System.Windows.Forms.Form
    {

        /// <summary>
        /// Holds the whole SVG as bytes for the MIF body; SaveMIF replaces it on every call.
        /// </summary>
        private byte[] FileFS;
        /// <summary>
        /// Twelve-byte blocks set in MakeMif_Load and not changed afterwards; SaveMIF writes Hfile
        /// first and writes H2file after the two repeated index entries.
        /// </summary>
        private byte[] Hfile = new byte[12];
        private byte[] H2file = new byte[12]; 
        private byte[] FileSize = new byte[4]; 
        private byte[] FileSFDT = new byte[4]; 
        private byte[] FileSFZZ = new byte[4]; 
        private byte[] FileWJSS = new byte[4];
        private byte[] FileNum = new byte[4];
        private byte[] FileKs= new byte[4];
        /// <summary>
        /// Per-call size fields: SaveMIF copies in the low four bytes of the SVG length plus 32
        /// here, and of the plain SVG length into FileMIFsizep.
        /// </summary>
        private byte[] FileMIFsize = new byte[4];
        private byte[] FileGD = new byte[4];
        private byte[] FileMIFsizep = new byte[4];
        

        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btn帮助;
        private System.Windows.Forms.Button btn转换;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button btn选择转换后MIF保存文件夹;
        private System.Windows.Forms.TextBox txtMIF保存的文件夹;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btn选择图片文件夹;
        private System.Windows.Forms.TextBox txt要转换的图片文件夹;
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Parallel lists in which index i of each describes the same image. Because they are
        /// static, they outlive the form and are shared with any other MakeMif window.
        /// </summary>
        static  ArrayList imagePath = new ArrayList();
        static  ArrayList imageName = new ArrayList();
        static ArrayList imagetype = new ArrayList();

        

        public MakeMif()
        {

            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();

        }
        /// <summary>
        /// Recursive: subfolders are visited before the files of the folder itself. Matches are
        /// appended to the three static lists at the same index, so they stay parallel. A name
        /// already taken gets "(2)", "(3)"... so that no two images share an output file. depth
        /// is only passed along.
        /// </summary>
        public static void readImagePath(int depth, DirectoryInfo dirinfo)//读取目录中图片文件开始
        {
            DirectoryInfo[] dirs = dirinfo.GetDirectories();
            for (int i = 0; i < dirs.Length; i++)
            {
                DirectoryInfo subdirinfo = dirs[i];
                readImagePath(depth + 1, subdirinfo);
            }
            FileInfo[] files = dirinfo.GetFiles();
            for (int i = 0; i < files.Length; i++)
            {
                FileInfo fileinfo = files[i];

                if (fileinfo.Extension.ToLower() == ".png" || fileinfo.Extension.ToLower() == ".gif" || fileinfo.Extension.ToLower() == ".jpg")
                {
                    imagePath.Add(dirinfo.FullName + "\\" + fileinfo.Name);

                    // Drops the last four characters, the dot and three-letter extension that the
                    // test above allows, so "logo.png" gives "logo".
                    string imagename = fileinfo.Name.Substring(0, fileinfo.Name.Length - 4);
                    string name = imagename;
                    // Example: a.png in a subfolder and a.gif in the chosen folder. The subfolder
                    // is scanned first, so its file keeps "a" and the other becomes "a(2)"; a
                    // third such file would get "a(3)".
                    for (int n = 2; imageName.Contains(name); n++) name = imagename + "(" + n + ")";
                    imageName.Add(name);
                    // Stored with its dot and original case, such as ".PNG"; callers cut out the
                    // three letters with Substring(1, 3).
                    imagetype.Add(fileinfo.Extension);
                }
            }
        }//读取目录中图片文件结束
        /// <summary>
        /// Reads imagepath, creates or overwrites svgpath and then reads it back, and creates or
        /// overwrites mifpath. imagestype is placed as it is after "data:image/". The steps must
        /// run in order (encode, measure, write SVG, write MIF) because the MIF sizes come from the
        /// SVG as stored on disk.
        /// </summary>
        public void SaveMIF(string imagepath, string svgpath, string imagestype, string mifpath)
        {
            //处理图像文件开始
            string Base64Code = ""; //存储转换后数据

            FileInfo File = new FileInfo(imagepath);
            FileStream fs = File.OpenRead();
            byte[] byData = new Byte[File.Length];
            // Reads the whole file in one call and closes it, so a decode failure below leaves no
            // file open.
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

            //换行
            for (int i = 0; i < Base64Code.Length; i++)
            {
                // The string grows by two at each insert while i keeps stepping, so breaks land at
                // i = 0, 77, 154 and so on. The text therefore begins with a line break, and each
                // following line holds 75 Base64 characters. An empty Base64 string skips the
                // loop.
                if (i % 77 == 0)
                {
                    Base64Code = Base64Code.Insert(i, "\r\n");
                }
            }

            // Decodes the bytes read above from their first byte. Only the width and height are
            // used.
            Image image = System.Drawing.Image.FromStream(new MemoryStream(byData));

            Size size = new Size(image.Width, image.Height);
            image.Dispose();
            //处理图像文件结束



            //处理写入SVG开始

            FileInfo SvgFile = new FileInfo(svgpath);
            FileStream s = SvgFile.Create();
            string HeadText0 = "<?xml version=\"1.0\" encoding=\"iso-8859-1\"?>\r\n<!-- Decoded by Images To SVG converter version 1.0 by converter@mail.example -->\r\n<!DOCTYPE svg PUBLIC \"-//W3C//DTD SVG 20000303 Stylable//EN\"  \"http://www.w3.org/TR/2000/03/WD-SVG-20000303/DTD/svg-20000303-stylable.dtd\">\r\n";
            // The size goes into the pt width and height, the viewBox and the image element. A
            // 48x32 image gives width="48pt" height="32pt" viewBox="0 0 48 32".
            string HeadText1 = "<svg xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" width=\"" + size.Width + "pt\" height=\"" + size.Height + "pt\" viewBox=\"0 0 " + size.Width + " " + size.Height + "\" xml:space=\"preserve\">\r\n <g id=\"rxt7\" style=\"fill-rule:nonzero;clip-rule:nonzero;stroke:#000000;stroke-miterlimit:4;\">";
            // The Base64 text, line breaks included, sits inside the href attribute, and one more
            // line break comes before the closing quote.
            string HeadText2 = "\r\n   <image width=\"" + size.Width + "\" height=\"" + size.Height + "\" xlink:href=\"data:image/" + imagestype + ";base64," + Base64Code + "\r\n\"/>\r\n</g>\r\n</svg>";


            // Everything written is fixed ASCII text, decimal numbers or Base64, so each character
            // takes one byte and the file length equals the character count.
            StreamWriter writer = new StreamWriter(s, System.Text.Encoding.ASCII);

            writer.Write(HeadText0);
            writer.Write(HeadText1);
            writer.Write(HeadText2);
            // Closing the writer flushes and closes s. This must happen before the length and
            // bytes of the SVG are read back below.
            writer.Close();
            //处理写入SVG结束

            //处理写入MIF开始


            FileInfo TempsvgFile = new FileInfo(svgpath);

            // GetBytes on the long length gives eight bytes in machine order, and only the low
            // four are kept. A 1000-byte SVG gives 1032, stored as 08 04 00 00 on a little-endian
            // machine; values of 2^32 or more lose their upper bytes.
            byte[] MIFsize = System.BitConverter.GetBytes(TempsvgFile.Length + 32); //解压后的大小
            FileMIFsize[0] = MIFsize[0];
            FileMIFsize[1] = MIFsize[1];
            FileMIFsize[2] = MIFsize[2];
            FileMIFsize[3] = MIFsize[3];

            // The same copy for the plain length: 1000 gives E8 03 00 00 on a little-endian
            // machine.
            byte[] MIFsizep = System.BitConverter.GetBytes(TempsvgFile.Length ); //加压后的大小
            FileMIFsizep[0] = MIFsizep[0];
            FileMIFsizep[1] = MIFsizep[1];
            FileMIFsizep[2] = MIFsizep[2];
            FileMIFsizep[3] = MIFsizep[3];

            FileFS = new byte[TempsvgFile.Length];
            FileStream FilesSVG = new FileStream(svgpath, System.IO.FileMode.Open);
            FilesSVG.Read(FileFS, 0, FileFS.Length);
            FilesSVG.Close();

            FileInfo FileMifName = new FileInfo(mifpath);
            FileStream MifImageMix = FileMifName.Open(FileMode.Create);
            BinaryWriter MifImage = new BinaryWriter(MifImageMix);
            // Written in this order: Hfile (12 bytes), FileNum, FileKs and FileMIFsize twice,
            // H2file (12 bytes), then FileMIFsizep, FileGD, FileWJSS, FileSFDT and FileSFZZ at 4
            // bytes each. The SVG body therefore starts at byte 64.
            MifImage.Write(Hfile, 0, Hfile.Length);
            MifImage.Write(FileNum, 0, FileNum.Length);//文件总数
            MifImage.Write(FileKs, 0, FileKs.Length);
            MifImage.Write(FileMIFsize, 0, FileMIFsize.Length);

            MifImage.Write(FileKs, 0, FileKs.Length);
            MifImage.Write(FileMIFsize, 0, FileMIFsize.Length);

            MifImage.Write(H2file, 0, H2file.Length);
            MifImage.Write(FileMIFsizep, 0, FileMIFsizep.Length);
            MifImage.Write(FileGD, 0, FileGD.Length);

            MifImage.Write(FileWJSS, 0, FileWJSS.Length);
            MifImage.Write(FileSFDT, 0, FileSFDT.Length);
            MifImage.Write(FileSFZZ, 0, FileSFZZ.Length);

            MifImage.Write(FileFS, 0, FileFS.Length);////真实sgv文件

            // Closing the BinaryWriter flushes it and closes MifImageMix, so the second Close has
            // no further effect.
            MifImage.Close();
            MifImageMix.Close();
            //处理写入MIF结束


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
        #region Windows 窗体设计器生成的代码//Windows窗口按钮开始

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MakeMif));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btn帮助 = new System.Windows.Forms.Button();
            this.btn转换 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn选择转换后MIF保存文件夹 = new System.Windows.Forms.Button();
            this.txtMIF保存的文件夹 = new System.Windows.Forms.TextBox();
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
            this.groupBox3.Location = new System.Drawing.Point(12, 11);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(474, 172);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "图片转换为 Mif 图标";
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
            this.groupBox2.Controls.Add(this.btn选择转换后MIF保存文件夹);
            this.groupBox2.Controls.Add(this.txtMIF保存的文件夹);
            this.groupBox2.Location = new System.Drawing.Point(6, 81);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(454, 55);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择转换后 Mif 保存的文件夹/批量转换时要选择";
            this.groupBox2.UseWaitCursor = true;
            // 
            // btn选择转换后MIF保存文件夹
            // 
            this.btn选择转换后MIF保存文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择转换后MIF保存文件夹.Name = "btn选择转换后MIF保存文件夹";
            this.btn选择转换后MIF保存文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择转换后MIF保存文件夹.TabIndex = 3;
            this.btn选择转换后MIF保存文件夹.Text = "选择(&s)";
            this.btn选择转换后MIF保存文件夹.UseVisualStyleBackColor = true;
            this.btn选择转换后MIF保存文件夹.UseWaitCursor = true;
            this.btn选择转换后MIF保存文件夹.Click += new System.EventHandler(this.btn选择转换后MIF保存文件夹_Click);
            // 
            // txtMIF保存的文件夹
            // 
            this.txtMIF保存的文件夹.Location = new System.Drawing.Point(7, 21);
            this.txtMIF保存的文件夹.Name = "txtMIF保存的文件夹";
            this.txtMIF保存的文件夹.ReadOnly = true;
            this.txtMIF保存的文件夹.Size = new System.Drawing.Size(360, 21);
            this.txtMIF保存的文件夹.TabIndex = 2;
            this.txtMIF保存的文件夹.UseWaitCursor = true;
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
            this.groupBox1.Text = "选择要转换的图片文件夹/转换单个图片到MIF直接拖拽到介面自动转换";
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
            this.progressBar1.Location = new System.Drawing.Point(12, 189);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(474, 11);
            this.progressBar1.TabIndex = 6;
            // 
            // MakeMif
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 206);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "MakeMif";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ImageToMif";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MakeMif_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MakeMif_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MakeMif_DragEnter);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion//Windows窗口按钮结束
        /// <summary>//选择图片文件夹按钮事件开始
        /// 
        /// </summary>
        private void btn选择图片文件夹_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog FileFolder = new FolderBrowserDialog();//打开文件夹
            FileFolder.ShowNewFolderButton = true;//允许建立文件夹
            FileFolder.Description = "请选择要转换图片文件的文件夹";

            if (FileFolder.ShowDialog() == DialogResult.OK)
            {

                // The lists are cleared only after OK, so Cancel keeps the earlier selection and
                // its scan results.
                imagetype.Clear();
                imageName.Clear();
                imagePath.Clear();//文件名清空

                txt要转换的图片文件夹.Text = FileFolder.SelectedPath.ToString();


                DirectoryInfo dinfo = new DirectoryInfo(FileFolder.SelectedPath.ToString());//读取文件夹和路径
                // The scan fills the static lists before the maximum of the bar is taken from
                // their count.
                readImagePath(0, dinfo);



                this.progressBar1.Value = 0;
                // The maximum equals the number of images. The convert loop adds one per image,
                // whether or not it succeeds, so the bar ends full.
                this.progressBar1.Maximum = imageName.Count;


            }
        }//选择图片文件夹按钮事件结束
        /// <summary>//转换成MIF文件存放的文件夹按钮单击事件开始
        /// 
        /// </summary>
        private void btn选择转换后MIF保存文件夹_Click(object sender, System.EventArgs e)
        {
            FolderBrowserDialog FileFolder = new FolderBrowserDialog();//打开文件夹
            FileFolder.ShowNewFolderButton = true;//允许建立文件夹
            FileFolder.Description = "请选择转换后MIF保存的文件夹";

            if (FileFolder.ShowDialog() == DialogResult.OK)
            {
                // Empties the bar that an earlier run left full.
                progressBar1.Value = 0;
                txtMIF保存的文件夹.Text = FileFolder.SelectedPath.ToString();
            }
        }//转换成MIF文件存放的文件夹按钮单击事件结束

        private void btn转换_Click(object sender, System.EventArgs e)
        {
            // The checks run in order: a source folder is chosen, an output folder is chosen, and
            // at least one image was found. Each miss shows its own message and converts nothing.
            // A newly opened window starts with both boxes empty, so lists left in the static
            // fields by an earlier window are not used until a folder is chosen again.
            if (txt要转换的图片文件夹.Text.Trim() != "")
            {
                if (txtMIF保存的文件夹.Text.Trim() != "")
                {
                    if (imagePath.Count != 0)
                    {
                        int count=0;
                        progressBar1.Value = 0;

                        for (int i = 0; i < imagePath.Count; i++)
                        {
                            try
                            {
                                // Every image in a batch uses temp.svg in the output folder as its
                                // SVG, so each call overwrites that file and it remains after the
                                // loop. imageName gives the .mif name, so "a(2)" becomes
                                // "a(2).mif".
                                SaveMIF(imagePath[i].ToString(), txtMIF保存的文件夹.Text + "\\" + "temp.svg", imagetype[i].ToString().Substring(1, 3), txtMIF保存的文件夹.Text + "\\" + imageName[i].ToString() + ".mif");//读到的文件一个一个地去转换
                                // Counts only the images converted. One that fails is skipped and
                                // the loop goes on.
                                count = count + 1;
                            }
                            catch (Exception)
                            {
                            }
                            progressBar1.Value = progressBar1.Value + 1;
                        }
                        MessageBox.Show("文件转换完成!" + "\n" + "全部转换文件：" + imagePath.Count + "\n" + "转换成功文件：" + count, "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        MessageBox.Show("无可转换图片！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                    }
                }
                else
                {
                    MessageBox.Show("请选择转换后MIF保存的文件夹", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
            }
            else
            {
                MessageBox.Show("请选择要转换的图片文件夹", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }//转换按钮结束

        private void btn帮助_Click(object sender, System.EventArgs e)
        {
            MessageBox.Show("此工具是一个可以把图片[*.jpg/*.png/*.gif]转换为手机图标的小工具，\n转换单个图片到MIF直接拖拽到介面自动转换\n", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }//帮助按钮单击事件结束

        private void MakeMif_Load(object sender, System.EventArgs e)//窗口初始化事件开始
        {
            // Runs before the form is first shown, so every header array is set before any button
            // or drop can call SaveMIF. The arrays belong to the instance, so each MakeMif window
            // sets its own.
            Hfile[0] = 66;//MIF文件头B
            Hfile[1] = 35;//MIF文件头#
            Hfile[2] = 35;//MIF文件头#
            Hfile[3] = 52;//MIF文件头4
            Hfile[4] = 2;//MIF文件版本
            Hfile[5] = 0;//MIF文件版本
            Hfile[6] = 0;//MIF文件版本
            Hfile[7] = 0;//MIF文件版本
            Hfile[8] = 16;//MIF文件头大小16
            Hfile[9] = 0;//MIF文件头大小 
            Hfile[10] = 0;//MIF文件头大小 
            Hfile[11] = 0;//MIF文件头大小 
            FileNum[0] = 2;//文件数
            FileNum[1] = 0;//文件数
            FileNum[2] = 0;//文件数
            FileNum[3] = 0;//文件数
            FileKs[0] = 32;//索引开始处
            FileKs[1] = 0;//索引开始处
            FileKs[2] = 0;//索引开始处
            FileKs[3] = 0;//索引开始处
            FileGD[0] = 1;//文件URL长度
            FileGD[1] = 0;//文件URL长度
            FileGD[2] = 0;//文件URL长度
            FileGD[3] = 0;//文件URL长度
            H2file[0] = 67;//文件头1
            H2file[1] = 35;//文件头2
            H2file[2] = 35;//文件头3
            H2file[3] = 52;//文件头4
            H2file[4] = 1;//文件存放长度 
            H2file[5] = 0;//文件存放长度2
            H2file[6] = 0;//文件存放长度3
            H2file[7] = 0;//文件存放长度4
            H2file[8] = 32;//文件开始数
            H2file[9] = 0;//文件开始数
            H2file[10] = 0;//文件开始数
            H2file[11] = 0;//文件开始数
            FileWJSS[0] = 0;
            FileWJSS[1] = 0;
            FileWJSS[2] = 0;
            FileWJSS[3] = 0;
            FileSFZZ[0] = 0;
            FileSFZZ[1] = 0;
            FileSFZZ[2] = 0;
            FileSFZZ[3] = 0;
            FileSFDT[0] = 0;
            FileSFDT[1] = 0;
            FileSFDT[2] = 0;
            FileSFDT[3] = 0;
        }//窗口初始化事件结束

        private void MakeMif_DragEnter(object sender, DragEventArgs e)
        {
            // Link only sets the cursor effect. These events fire because AllowDrop is set true in
            // InitializeComponent.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))//判断拖入的数据类型
                e.Effect = DragDropEffects.Link;//为目标添加文件的URL左
            else
                e.Effect = DragDropEffects.None;
        }

        private void MakeMif_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first of the dropped files is taken, and the rest are ignored.
            string FileName = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();//获取文件名                         
            FileInfo fileinfo = new FileInfo(FileName);//获取文件信息
            // Like the folder scan, this compares lowercased, so ".PNG" is accepted here.
            if ((fileinfo.Extension.Trim().ToLower() == ".png") || (fileinfo.Extension.Trim().ToLower() == ".gif") || (fileinfo.Extension.Trim().ToLower() == ".jpg"))//判断文件是否支持
            {

                // Cuts the four characters of the dot and extension that the check guarantees, so
                // C:\img\logo.png gives C:\img\logo. The .svg and .mif are then written next to
                // the image, replacing any files with the same names.
                string SavePath = FileName.Substring(0, FileName.Length - 4);
                // No try block surrounds this call, so an exception skips the completion message
                // below.
                SaveMIF(FileName, SavePath + ".svg", fileinfo.Extension.Substring(1, 3), SavePath + ".mif");

                MessageBox.Show("文件转换完成！" + "\n" + SavePath + ".mif", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("不支持此类文件转换！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
            }
        }
    }
}
