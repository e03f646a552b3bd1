/*
 * Pulls base64-embedded raster images out of SVG files and writes them as image files, either for
 * one dropped file or for every SVG under a chosen folder tree. Choosing the source folder fills
 * the static svgpath and svgname lists through readSvgPath. The convert button then calls
 * SaveImage for each entry. SaveImage writes the decoded bytes to a file with no extension and
 * records the format in imagetype. A second pass renames each output by appending that format. The
 * three lists are indexed in parallel, so the source folder must be chosen before converting.
 */
using System;

namespace ImageToSvgToMif
{
    public class SvgToImage : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的設計工具變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        /// <param name="disposing">如果應該處置受控資源則為 true，否則為 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 設計工具產生的程式碼

        /// <summary>
        /// 設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
        /// 這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SvgToImage));
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.btn帮助 = new System.Windows.Forms.Button();
            this.btn转换 = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.btn选择转换后图片保存的文件夹 = new System.Windows.Forms.Button();
            this.txt选择转换后的图片保存文件夹 = new System.Windows.Forms.TextBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.btn选择要转换为图片的SVG文件夹 = new System.Windows.Forms.Button();
            this.txt选择要转换的SVG的文件夹 = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.groupBox4.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.btn帮助);
            this.groupBox4.Controls.Add(this.btn转换);
            this.groupBox4.Controls.Add(this.groupBox5);
            this.groupBox4.Controls.Add(this.groupBox6);
            this.groupBox4.Location = new System.Drawing.Point(12, 12);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(474, 172);
            this.groupBox4.TabIndex = 2;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "SVG 转换为图片";
            // 
            // btn帮助
            // 
            this.btn帮助.Location = new System.Drawing.Point(298, 142);
            this.btn帮助.Name = "btn帮助";
            this.btn帮助.Size = new System.Drawing.Size(75, 23);
            this.btn帮助.TabIndex = 4;
            this.btn帮助.Text = "帮助(h)";
            this.btn帮助.UseVisualStyleBackColor = true;
            this.btn帮助.Click += new System.EventHandler(this.btn帮助_Click);
            // 
            // btn转换
            // 
            this.btn转换.Location = new System.Drawing.Point(379, 142);
            this.btn转换.Name = "btn转换";
            this.btn转换.Size = new System.Drawing.Size(75, 23);
            this.btn转换.TabIndex = 5;
            this.btn转换.Text = "转换(&t)";
            this.btn转换.UseVisualStyleBackColor = true;
            this.btn转换.Click += new System.EventHandler(this.btn转换_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.btn选择转换后图片保存的文件夹);
            this.groupBox5.Controls.Add(this.txt选择转换后的图片保存文件夹);
            this.groupBox5.Location = new System.Drawing.Point(6, 81);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(454, 55);
            this.groupBox5.TabIndex = 0;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "选择转换后图片保存的文件夹/批量转换时要选择";
            // 
            // btn选择转换后图片保存的文件夹
            // 
            this.btn选择转换后图片保存的文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择转换后图片保存的文件夹.Name = "btn选择转换后图片保存的文件夹";
            this.btn选择转换后图片保存的文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择转换后图片保存的文件夹.TabIndex = 3;
            this.btn选择转换后图片保存的文件夹.Text = "选择(&s)";
            this.btn选择转换后图片保存的文件夹.UseVisualStyleBackColor = true;
            this.btn选择转换后图片保存的文件夹.Click += new System.EventHandler(this.btn选择转换后图片保存的文件夹_Click);
            // 
            // txt选择转换后的图片保存文件夹
            // 
            this.txt选择转换后的图片保存文件夹.Location = new System.Drawing.Point(7, 21);
            this.txt选择转换后的图片保存文件夹.Name = "txt选择转换后的图片保存文件夹";
            this.txt选择转换后的图片保存文件夹.ReadOnly = true;
            this.txt选择转换后的图片保存文件夹.Size = new System.Drawing.Size(360, 21);
            this.txt选择转换后的图片保存文件夹.TabIndex = 2;
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.btn选择要转换为图片的SVG文件夹);
            this.groupBox6.Controls.Add(this.txt选择要转换的SVG的文件夹);
            this.groupBox6.Location = new System.Drawing.Point(6, 20);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Size = new System.Drawing.Size(454, 55);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "选择要要转换为图片的SVG文件夹/转换单个SVG到图片直接拖拽到介面自动转换";
            // 
            // btn选择要转换为图片的SVG文件夹
            // 
            this.btn选择要转换为图片的SVG文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择要转换为图片的SVG文件夹.Name = "btn选择要转换为图片的SVG文件夹";
            this.btn选择要转换为图片的SVG文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择要转换为图片的SVG文件夹.TabIndex = 1;
            this.btn选择要转换为图片的SVG文件夹.Text = "选择(&i)";
            this.btn选择要转换为图片的SVG文件夹.UseVisualStyleBackColor = true;
            this.btn选择要转换为图片的SVG文件夹.Click += new System.EventHandler(this.btn选择要转换为图片的SVG文件夹_Click);
            // 
            // txt选择要转换的SVG的文件夹
            // 
            this.txt选择要转换的SVG的文件夹.Location = new System.Drawing.Point(7, 21);
            this.txt选择要转换的SVG的文件夹.Name = "txt选择要转换的SVG的文件夹";
            this.txt选择要转换的SVG的文件夹.ReadOnly = true;
            this.txt选择要转换的SVG的文件夹.Size = new System.Drawing.Size(360, 21);
            this.txt选择要转换的SVG的文件夹.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 190);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(474, 11);
            this.progressBar1.TabIndex = 4;
            // 
            // SvgToImage
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 206);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.groupBox4);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "SvgToImage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SvgToImage";
            this.TopMost = true;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SvgToImage_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.SvgToImage_DragEnter);
            this.groupBox4.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public SvgToImage()
        {
            InitializeComponent();
        }
        System.Windows.Forms.GroupBox groupBox4;
        System.Windows.Forms.Button btn帮助;
        System.Windows.Forms.Button btn转换;
        System.Windows.Forms.GroupBox groupBox5;
        System.Windows.Forms.Button btn选择转换后图片保存的文件夹;
        System.Windows.Forms.TextBox txt选择转换后的图片保存文件夹;
        System.Windows.Forms.GroupBox groupBox6;
        System.Windows.Forms.Button btn选择要转换为图片的SVG文件夹;
        System.Windows.Forms.TextBox txt选择要转换的SVG的文件夹;
        System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Holds the format taken from each data URI, such as png or jpeg. It is cleared before
        /// every run so that index i lines up with svgpath[i].
        /// </summary>
        static System.Collections.ArrayList imagetype = new System.Collections.ArrayList();
        /// <summary>
        /// Full paths of every .svg file found by the last folder scan, in scan order.
        /// </summary>
        static System.Collections.ArrayList svgpath = new System.Collections.ArrayList();
        /// <summary>
        /// Output base names without an extension, at the same indexes as svgpath, kept unique
        /// within one scan.
        /// </summary>
        static System.Collections.ArrayList svgname = new System.Collections.ArrayList();
        /// <summary>
        /// Recurses depth-first, visiting all subfolders before the current folder's own files.
        /// Only the extension is matched, ignoring case.
        /// </summary>
        public static void readSvgPath(int depth, System.IO.DirectoryInfo dirinfo)
        {
            foreach (System.IO.DirectoryInfo deepinfo in dirinfo.GetDirectories())
            {
                readSvgPath(depth + 1, deepinfo);
            }
            foreach (System.IO.FileInfo fileinfo in dirinfo.GetFiles())
            {
                if (fileinfo.Extension.ToLower() == ".svg")
                {
                    svgpath.Add(dirinfo.FullName + "\\" + fileinfo.Name);
                    // The extension already equals ".svg", so dropping the last 4 characters
                    // leaves the bare name.
                    string filename = fileinfo.Name.Substring(0, fileinfo.Name.Length - 4);
                    string name = filename;
                    // For example, three files named logo.svg in different folders become logo,
                    // logo(2) and logo(3). The match is case-sensitive, so Logo and logo both stay
                    // unchanged.
                    for (int n = 2; svgname.Contains(name); n++) name = filename + "(" + n + ")";//同名SVG另取名，不互相覆盖
                    svgname.Add(name);
                }
            }
        }
        /// <summary>
        /// 保存图片
        /// </summary>
        private void SaveImage(string svgpath, string saveimagepath)
        {
            // Every exception is swallowed here. A failure shows up to callers only as a missing
            // output file and possibly no new imagetype entry.
            try
            {
                System.IO.FileInfo fileinfo = new System.IO.FileInfo(svgpath);
                if (fileinfo.Extension.ToLower() == ".svg")
                {
                    System.IO.FileStream svgfilestream = fileinfo.OpenRead();
                    System.IO.StreamReader svgstreamread = new System.IO.StreamReader(svgfilestream);
                    string svgcontent = "";
                    // Lines are joined without separators, so a base64 payload split across lines
                    // still decodes as one string.
                    while (!svgstreamread.EndOfStream)
                    {
                        svgcontent += svgstreamread.ReadLine();
                    }
                    svgstreamread.Close();
                    svgfilestream.Close();
                    int startindex = svgcontent.IndexOf("xlink:href=\"data:image/");//找到图片编码开始的地方
                    int endindex = svgcontent.IndexOf("\"/>", startindex);//找到图片编码结束的地方
                    string baseimagecodes = "";
                    if (endindex != -1)
                    {
                        // 23 is the length of the searched prefix up to and including
                        // "data:image/". The substring therefore starts at the format, as in
                        // png;base64,...
                        baseimagecodes = svgcontent.Substring(startindex + 23, endindex - startindex - 23);
                    }
                    else
                    {
                        // When no closing quote and slash-bracket follows the start, the last
                        // quote-slash pair in the whole content ends the payload instead.
                        endindex = svgcontent.LastIndexOf("\"/");//找到图片编码结束的地方
                        baseimagecodes = svgcontent.Substring(startindex + 23, endindex - startindex - 23);
                    }
                    int typeendindex = baseimagecodes.IndexOf(";");//图片格式 的结束 地方 基本上 是 这样 ==> jpeg;base64,/9j/ 会取出jpeg
                    // The format is recorded before decoding. If the base64 later fails to parse,
                    // the entry still exists even though no file is written.
                    imagetype.Add(baseimagecodes.Substring(0, typeendindex));
                    int imagecodesstart = baseimagecodes.IndexOf("base64,");//取出图片编码开始位置 ==> ;base64,/9j/ 会取出/9j/
                    // 7 is the length of "base64,". For jpeg;base64,/9j/ this leaves /9j/.
                    string imagecodes = baseimagecodes.Substring(imagecodesstart + 7, baseimagecodes.Length - 7 - imagecodesstart);
                    byte[] bytes = System.Convert.FromBase64String(imagecodes);//把字符串转换成二进制
                    System.IO.FileInfo saveimage = new System.IO.FileInfo(saveimagepath);
                    // FileInfo.Create truncates any existing file at this path, so a rerun
                    // overwrites the earlier extensionless output.
                    System.IO.FileStream filestream = saveimage.Create();
                    System.IO.BinaryWriter write = new System.IO.BinaryWriter(filestream);
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        write.Write(bytes[i]);//再把二进制保存为图片
                    }
                    // Closing the BinaryWriter also closes the underlying FileStream.
                    write.Close();
                }
            }
            catch (Exception)
            {
            }
        }
        //选择SVG文件夹路径
        private void btn选择要转换为图片的SVG文件夹_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.Description = "请选择要转换SVG文件的文件夹";
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Both lists are emptied so a new scan does not mix in files from the previous
                // folder.
                svgname.Clear();
                svgpath.Clear();
                this.txt选择要转换的SVG的文件夹.Text = fbd.SelectedPath.ToString();
                System.IO.DirectoryInfo dirinfo = new System.IO.DirectoryInfo(fbd.SelectedPath.ToString());
                readSvgPath(0, dirinfo);
                this.progressBar1.Value = 0;
                // The maximum equals the number of files found, because the first conversion pass
                // adds one step per file.
                this.progressBar1.Maximum = svgpath.Count;
            }
        }
        //选择转换后图片保存的文件夹
        private void btn选择转换后图片保存的文件夹_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.Description = "请选择转换后图片保存的文件夹";
            if (fbd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Only the bar is reset here. The scanned lists stay as they are.
                this.progressBar1.Value = 0;
                this.txt选择转换后的图片保存文件夹.Text = fbd.SelectedPath.ToString();
            }
        }
        //开始转换
        private void btn转换_Click(object sender, EventArgs e)
        {
            // The checks run in order: source folder, then output folder, then at least one
            // scanned SVG.
            if (this.txt选择要转换的SVG的文件夹.Text.Trim() != "")
            {
                if (this.txt选择转换后的图片保存文件夹.Text.Trim() != "")
                {
                    if (svgpath.Count > 0)
                    {
                        this.progressBar1.Value = 0;
                        imagetype.Clear();
                        for (int i = 0; i < svgpath.Count; i++)
                        {
                            // Each output goes straight into the chosen folder under its unique
                            // name, without the source subfolder structure.
                            SaveImage(svgpath[i].ToString(), this.txt选择转换后的图片保存文件夹.Text + "\\" + svgname[i].ToString());
                            if (imagetype.Count == i) imagetype.Add("png");//转换失败未记下格式时补一个，使下标与 svgpath 对齐
                            this.progressBar1.Value += 1;
                        }

                        // The rename pass advances the bar only on success, so it may stop short
                        // of full.
                        this.progressBar1.Value = 0;
                        int successcount = 0;
                        for (int i = 0; i < svgpath.Count; i++)
                        {
                            // An extensionless file at this path means SaveImage succeeded for
                            // entry i.
                            if (System.IO.File.Exists(this.txt选择转换后的图片保存文件夹.Text + "\\" + svgname[i].ToString()))
                            {
                                try
                                {
                                    // Copy with overwrite, then Delete, works as a rename that
                                    // replaces any older output with the same extension. For
                                    // example, out\logo becomes out\logo.png.
                                    System.IO.File.Copy(this.txt选择转换后的图片保存文件夹.Text + "\\" + svgname[i].ToString(), this.txt选择转换后的图片保存文件夹.Text + "\\" + svgname[i].ToString() + "." + imagetype[i].ToString(), true);
                                    System.IO.File.Delete(this.txt选择转换后的图片保存文件夹.Text + "\\" + svgname[i].ToString());
                                    successcount++;
                                    this.progressBar1.Value += 1;
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                        System.Windows.Forms.MessageBox.Show("转换完成!\n全部转换文件：" + svgpath.Count + "\n转换成功文件：" + successcount, "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("没有可以转换的SVG文件!", "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("请选择转换后图片保存的文件夹!", "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }

            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请选择要转换SVG的文件夹！", "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
        //帮助 
        private void btn帮助_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("此工具是一个可以把SVG格式的图片转换为[*.jpg/*.png/*.gif]格式\n转换单个SVG到图片直接拖拽到介面自动转换\n您也可以选择一个文件夹，工具可以把文件夹下面的SVG转换为图片\n如果您的SVG是主题中SVGB转换过来的，\n这样的SVG格式是无法转换为图片的\n对于SVG格式，有太多种了，此工具只支持转换原BASE64的SVG转换", "帮助：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
        }
        //拖入文件
        private void SvgToImage_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Link is accepted for any file drop. Whether the file is an SVG is checked only on
            // drop.
            if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop)) e.Effect = System.Windows.Forms.DragDropEffects.Link;
            else e.Effect = System.Windows.Forms.DragDropEffects.None;
        }
        //释放文件
        private void SvgToImage_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Clearing makes index 0 belong to this drop's single SaveImage call.
            imagetype.Clear();
            // Only the first file is converted when several are dropped.
            string FilePath = (e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as Array).GetValue(0).ToString();
            System.IO.FileInfo fileinfo = new System.IO.FileInfo(FilePath);
            if (fileinfo.Extension.Trim().ToLower() == ".svg")
            {
                // The image is written beside the source. For example, C:\a\icon.svg gives
                // C:\a\icon, which is then renamed to something like C:\a\icon.jpeg.
                string savepath = FilePath.Substring(0, FilePath.Length - 4);
                SaveImage(FilePath, savepath);
                // A missing output means SaveImage failed and its exception was hidden, so the
                // user is told this SVG kind is unsupported.
                if (System.IO.File.Exists(savepath))
                {
                    System.IO.File.Copy(savepath, savepath + "." + imagetype[0].ToString(), true);
                    try
                    {
                        System.IO.File.Delete(savepath);
                    }
                    catch (Exception)
                    {
                    }
                    System.Windows.Forms.MessageBox.Show("文件转换完成！\n"+ savepath + "." + imagetype[0].ToString(), "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("不支持此类SVG转换！", "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("不支持此类文件转换！", "提示信息：", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }
    }
}
