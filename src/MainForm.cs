/*
 * Reads a binary SVG file (*.svgb) and writes it out as SVG text, either for every .svgb file
 * under a chosen folder or for a single file dropped on the window. The static constructor turns
 * the attribute table into a lookup keyed by attribute number before any conversion runs. SaveSvg
 * loads the whole file into svgbdata and checks the header. ReadElement then walks the element
 * tree recursively, calling ReadAttribute and the typed readers, which all advance the shared
 * cursor svgbindex. Malformed input surfaces as an exception that SaveSvg turns into false before
 * anything is written.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace ImageToSvgToMif
{
    /// <summary>
    /// SvgbToSvg：把手机主题的二进制SVG（*.svgb）转换为SVG文本。
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Builds the fixed-size window with an input folder box and picker, an output folder box
        /// and picker, Help and Convert buttons and a progress bar, and hooks up the click,
        /// DragEnter and DragDrop handlers. AllowDrop is what lets files be dropped onto the form.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.btn帮助 = new System.Windows.Forms.Button();
            this.btn转换 = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btn选择转换后SVG保存的文件夹 = new System.Windows.Forms.Button();
            this.txt转换后SVG保存的文件夹 = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btn选择要转换的SVGB文件夹 = new System.Windows.Forms.Button();
            this.txt要转换的SVGB文件夹 = new System.Windows.Forms.TextBox();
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
            this.groupBox3.Text = "SVGB 转换为 SVG";
            // 
            // btn帮助
            // 
            this.btn帮助.Location = new System.Drawing.Point(298, 142);
            this.btn帮助.Name = "btn帮助";
            this.btn帮助.Size = new System.Drawing.Size(75, 23);
            this.btn帮助.TabIndex = 4;
            this.btn帮助.Text = "帮助(&h)";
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
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.btn选择转换后SVG保存的文件夹);
            this.groupBox2.Controls.Add(this.txt转换后SVG保存的文件夹);
            this.groupBox2.Location = new System.Drawing.Point(6, 81);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(454, 55);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "选择转换后 SVG 保存的文件夹/批量转换时要选择";
            // 
            // btn选择转换后SVG保存的文件夹
            // 
            this.btn选择转换后SVG保存的文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择转换后SVG保存的文件夹.Name = "btn选择转换后SVG保存的文件夹";
            this.btn选择转换后SVG保存的文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择转换后SVG保存的文件夹.TabIndex = 3;
            this.btn选择转换后SVG保存的文件夹.Text = "选择(&s)";
            this.btn选择转换后SVG保存的文件夹.UseVisualStyleBackColor = true;
            this.btn选择转换后SVG保存的文件夹.Click += new System.EventHandler(this.btn选择转换后SVG保存的文件夹_Click);
            // 
            // txt转换后SVG保存的文件夹
            // 
            this.txt转换后SVG保存的文件夹.Location = new System.Drawing.Point(7, 21);
            this.txt转换后SVG保存的文件夹.Name = "txt转换后SVG保存的文件夹";
            this.txt转换后SVG保存的文件夹.ReadOnly = true;
            this.txt转换后SVG保存的文件夹.Size = new System.Drawing.Size(360, 21);
            this.txt转换后SVG保存的文件夹.TabIndex = 2;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btn选择要转换的SVGB文件夹);
            this.groupBox1.Controls.Add(this.txt要转换的SVGB文件夹);
            this.groupBox1.Location = new System.Drawing.Point(6, 20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(454, 55);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择要转换的SVGB文件夹/转换单个SVGB到SVG直接拖拽到介面自动转换";
            // 
            // btn选择要转换的SVGB文件夹
            // 
            this.btn选择要转换的SVGB文件夹.Location = new System.Drawing.Point(373, 19);
            this.btn选择要转换的SVGB文件夹.Name = "btn选择要转换的SVGB文件夹";
            this.btn选择要转换的SVGB文件夹.Size = new System.Drawing.Size(75, 23);
            this.btn选择要转换的SVGB文件夹.TabIndex = 1;
            this.btn选择要转换的SVGB文件夹.Text = "选择(&i)";
            this.btn选择要转换的SVGB文件夹.UseVisualStyleBackColor = true;
            this.btn选择要转换的SVGB文件夹.Click += new System.EventHandler(this.btn选择要转换的SVGB文件夹_Click);
            // 
            // txt要转换的SVGB文件夹
            // 
            this.txt要转换的SVGB文件夹.Location = new System.Drawing.Point(7, 21);
            this.txt要转换的SVGB文件夹.Name = "txt要转换的SVGB文件夹";
            this.txt要转换的SVGB文件夹.ReadOnly = true;
            this.txt要转换的SVGB文件夹.Size = new System.Drawing.Size(360, 21);
            this.txt要转换的SVGB文件夹.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 190);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(474, 11);
            this.progressBar1.TabIndex = 4;
            // 
            // MainForm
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
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SvgbToSvg";
            this.TopMost = true;
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MainForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MainForm_DragEnter);
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public MainForm()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Runs after the static field initializers, so svgbattribute already exists. Each entry's
        /// first four characters are its hexadecimal number, and the split gives [number, layout,
        /// name, enum pairs...]. For example, "0003 enum32 visibility 0:visible 1:hidden
        /// 3:collapse" is stored under key 3.
        /// </summary>
        static MainForm()
        {
            foreach (string attribute in svgbattributes)
            {
                svgbattribute[Convert.ToInt32(attribute.Substring(0, 4), 16)] = attribute.Split(' ');
            }
        }
        System.Windows.Forms.GroupBox groupBox3;
        System.Windows.Forms.Button btn帮助;
        System.Windows.Forms.Button btn转换;
        System.Windows.Forms.GroupBox groupBox2;
        System.Windows.Forms.Button btn选择转换后SVG保存的文件夹;
        System.Windows.Forms.TextBox txt转换后SVG保存的文件夹;
        System.Windows.Forms.GroupBox groupBox1;
        System.Windows.Forms.Button btn选择要转换的SVGB文件夹;
        System.Windows.Forms.TextBox txt要转换的SVGB文件夹;
        System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Parallel lists filled by readSvgbPath: entry i of svgbpath is a full input path and
        /// entry i of svgbname is that file's name without ".svgb". They are static, so they
        /// outlive a window instance until the folder button clears them.
        /// </summary>
        static ArrayList svgbpath = new ArrayList();
        static ArrayList svgbname = new ArrayList();

        //元素记号 0x00-0x30，null 为未知记号
        static readonly string[] svgbelement = { "svg", "altGlyph", "altGlyphDef", "defs", "desc", null, null, "title", "font-face-name", "font-face-src", "font-face-uri", "g", "glyphRef", "vkern", null, "switch",
            "view", "hkern", "a", "font", "font-face", "glyph", "image", "missing-glyph", "style", "text", "use", "circle", "ellipse", "line", "path", "polygon",
            "polyline", "rect", "animate", "animateColor", "animateMotion", "animateTransform", "set", "mpath", "linearGradient", "radialGradient", "stop", null, null, "discard", "solidColor", "animation", "audio" };
        //属性编号 数值布局 属性名 [枚举值:名称 ...]；不在表中的编号布局未定，不能转换
        static readonly string[] svgbattributes = { "0000 fill fill", "0001 color stroke", "0002 number stroke-width", "0003 enum32 visibility 0:visible 1:hidden 3:collapse",
            "0004 string font-family", "0005 number font-size", "0006 enum32 font-style 0:normal 1:italic 2:oblique 3:inherit",
            "0007 enum32 font-weight 0:normal 1:bold 2:bolder 3:lighter 4:100 5:200 6:300 7:400 8:500 9:600 10:700 11:800 12:900 13:inherit",
            "0008 numbers stroke-dasharray", "0009 enum32 display 0:inline 16:none", "000a string fill-rule", "000b string stroke-linecap", "000c string stroke-linejoin",
            "000d number stroke-dashoffset", "000e number stroke-miterlimit", "000f color color", "0010 enum32 text-anchor 0:start 1:middle 2:end",
            "0011 enum32 text-decoration 0:none 1:underline 2:overline 3:line-through", "0016 number fill-opacity", "0017 number stroke-opacity", "0018 number opacity",
            "0019 number textLength", "001a size width", "001b size height", "001c number r", "001d number rx", "001e number ry", "001f number horiz-adv-x",
            "0022 number ascent", "0023 number descent", "002b number units-per-em", "002e number cx", "002f number cy", "0030 xy y", "0031 xy x",
            "0032 number y1", "0033 number y2", "0034 number x1", "0035 number x2", "0036 number k", "0042 transform transform", "004c number version",
            "004e points points", "004f path d", "0051 color stop-color", "0052 number fx", "0053 number fy", "0054 number offset",
            "0055 enum8 spreadMethod 0:pad 1:reflect 2:repeat", "0056 enum8 gradientUnits 0:userSpaceOnUse 1:objectBoundingBox", "0057 number stop-opacity",
            "0058 viewBox viewBox", "0059 string baseProfile", "005a enum8 zoomAndPan 0:disable", "005b enum16 preserveAspectRatio 512:none",
            "005c string id", "005d string xml:base", "005e string xml:lang", "005f string xml:space", "0060 strings requiredExtensions",
            "0061 strings requiredFeatures", "0062 strings systemLanguage", "006d href xlink:href", "006f dur dur", "0070 number repeatCount",
            "0071 time repeatDur", "0085 number volume", "0086 number audio-level" };
        /// <summary>
        /// Maps an attribute number (int) to its split table entry. ReadAttribute treats a missing
        /// key as an attribute whose layout is unknown.
        /// </summary>
        static Hashtable svgbattribute = new Hashtable();
        /// <summary>
        /// Decoding state for the file being converted: the whole file, the read position that
        /// every Read* method advances, and the version 1 to 4 that picks the number and colour
        /// encodings. SaveSvg resets all three, so conversions on one instance must not overlap.
        /// </summary>
        byte[] svgbdata;
        int svgbindex;
        int svgbversion;

        /// <summary>
        /// Depth-first scan: subfolders are read before this folder's own files, so deeper files
        /// come first in the lists. The extension test ignores case, and the stored name drops the
        /// last five characters, the ".svgb".
        /// </summary>
        public static void readSvgbPath(int depth, DirectoryInfo dirinfo)
        {
            foreach (DirectoryInfo deepinfo in dirinfo.GetDirectories())
            {
                readSvgbPath(depth + 1, deepinfo);
            }
            foreach (FileInfo fileinfo in dirinfo.GetFiles())
            {
                if (fileinfo.Extension.ToLower() == ".svgb")
                {
                    svgbpath.Add(dirinfo.FullName + "\\" + fileinfo.Name);
                    svgbname.Add(fileinfo.Name.Substring(0, fileinfo.Name.Length - 5));
                }
            }
        }
        /// <summary>
        /// 把SVGB文件转换为SVG文件。不是SVGB、文件提前结束或含有布局未定的记号/属性时不写文件，返回 false
        /// </summary>
        public bool SaveSvg(string svgbpath, string svgpath)
        {
            try
            {
                svgbdata = File.ReadAllBytes(svgbpath);
                // Reading starts right after the four header bytes. A file shorter than four bytes
                // fails on the first index and ends in the catch.
                svgbindex = 4;
                svgbversion = svgbdata[0] - 0xCB;//CC-CF 为版本1-4
                if (svgbversion < 1 || svgbversion > 4 || svgbdata[1] != 0x56 || svgbdata[2] != 0xFA || svgbdata[3] != 0x03)
                {
                    return false;
                }
                StringBuilder svg = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                // Exactly one root element is read at depth 0, and the byte after it must be 0xFF.
                // Bytes after that marker are not examined.
                ReadElement(svg, 0);
                if (ReadByte() != 0xFF)//文件结束
                {
                    return false;
                }
                // File.WriteAllText writes UTF-8 by default, matching the XML declaration.
                File.WriteAllText(svgpath, svg.Append("\r\n").ToString());
                return true;
            }
            catch (Exception)
            {
                // Index, argument and FormatException errors from the readers end here as false,
                // as do I/O errors while reading or writing.
                return false;
            }
        }
        //元素：记号、属性、E8 03、子元素或文字、FE
        private void ReadElement(StringBuilder svg, int depth)
        {
            // The token byte indexes svgbelement directly. A null slot throws FormatException, and
            // a byte past the table's end throws IndexOutOfRangeException; SaveSvg catches both.
            string element = svgbelement[ReadByte()];
            if (element == null)
            {
                throw new FormatException("未知的元素记号");
            }
            svg.Append("\r\n").Append(' ', depth * 2).Append('<').Append(element);
            // Only the root gets the SVG and XLink namespace declarations, which any xlink:href
            // attribute below it relies on.
            if (depth == 0)
            {
                svg.Append(" xmlns=\"http://www.w3.org/2000/svg\" xmlns:xlink=\"http://www.w3.org/1999/xlink\"");
            }
            // Attribute numbers are 16-bit values read until 1000, the E8 03 marker. Each value is
            // XML-escaped inside its quotes.
            for (int id = ReadUInt16(); id != 1000; id = ReadUInt16())
            {
                string name;
                string value = ReadAttribute(id, element, out name);
                svg.Append(' ').Append(name).Append("=\"").Append(SecurityElement.Escape(value)).Append('"');
            }
            // content records whether the start tag has been closed with '>', and children whether
            // a nested element was written. Text-only elements keep their closing tag on the same
            // line.
            bool content = false;
            bool children = false;
            for (int next = ReadByte(); next != 0xFE; next = ReadByte())
            {
                if (!content)
                {
                    svg.Append('>');
                    content = true;
                }
                if (next == 0xFD)
                {
                    svg.Append(SecurityElement.Escape(ReadString()));
                }
                else
                {
                    // Any byte other than 0xFD or 0xFE is a child's element token, so the cursor
                    // steps back one byte and the recursive call reads it again.
                    svgbindex--;
                    ReadElement(svg, depth + 1);
                    children = true;
                }
            }
            // With no text and no children the element is self-closed, e.g. <rect x="1"/>.
            if (!content)
            {
                svg.Append("/>");
                return;
            }
            // Nested elements put the closing tag on its own line at this element's indent of two
            // spaces per depth.
            if (children)
            {
                svg.Append("\r\n").Append(' ', depth * 2);
            }
            svg.Append("</").Append(element).Append('>');
        }
        /// <summary>
        /// Sets name from the table entry and decodes the value by the entry's layout word,
        /// entry[1]. Layouts not matched in the switch are enums and fall through to the value:name
        /// pairs.
        /// </summary>
        private string ReadAttribute(int id, string element, out string name)
        {
            string[] entry = (string[])svgbattribute[id];
            if (entry == null)
            {
                throw new FormatException("布局未定的属性");
            }
            name = entry[2];
            // Inside solidColor, numbers 0 and 0x16 (fill and fill-opacity elsewhere) are written
            // as solid-color and solid-opacity.
            if (element == "solidColor" && (id == 0x0000 || id == 0x0016))
            {
                name = id == 0 ? "solid-color" : "solid-opacity";
            }
            switch (entry[1])
            {
                case "number":
                    return ReadNumber();
                case "color":
                    return ReadColor();
                case "string":
                    return ReadString();
                case "numbers":
                case "strings":
                    // Items are joined with a comma for systemLanguage and with a space for every
                    // other list.
                    return ReadList(entry[1] == "numbers", name == "systemLanguage" ? "," : " ");
                case "fill":
                    // Flag 0 means a colour follows, and flag 1 means a referenced id follows and
                    // is wrapped as url(#id); e.g. id "g1" gives url(#g1).
                    int flag = ReadByte();
                    if (flag > 1)
                    {
                        throw new FormatException("未知的填充");
                    }
                    return flag == 0 ? ReadColor() : "url(#" + ReadString() + ")";
                case "size":
                    // Only the root svg element stores a unit byte before the number: 0 for plain
                    // and 1 for percent, e.g. unit 1 with 100 gives "100%".
                    if (element != "svg")
                    {
                        return ReadNumber();
                    }
                    int unit = ReadByte();
                    if (unit > 1)
                    {
                        throw new FormatException("未知的单位");
                    }
                    return ReadNumber() + (unit == 1 ? "%" : "");
                case "xy":
                    // On text, x and y hold a list of positions; on other elements they hold a
                    // single number.
                    return element == "text" ? ReadList(true, " ") : ReadNumber();
                case "points":
                case "path":
                    return ReadPath(entry[1] == "points");
                case "viewBox":
                    return ReadNumber() + " " + ReadNumber() + " " + ReadNumber() + " " + ReadNumber();
                case "transform":
                    // The six numbers arrive as a c e b d f and are reordered into
                    // matrix(a,b,c,d,e,f). The 32-bit kind that follows is read only to move past
                    // it.
                    string[] n = { ReadNumber(), ReadNumber(), ReadNumber(), ReadNumber(), ReadNumber(), ReadNumber() };//a c e b d f
                    ReadInt32();//变换种类
                    return "matrix(" + n[0] + "," + n[3] + "," + n[1] + "," + n[4] + "," + n[2] + "," + n[5] + ")";
                case "href":
                    string href = ReadString();
                    // A reference on use carries a second string, which is skipped.
                    if (element == "use")
                    {
                        ReadString();
                    }
                    return href;
                case "dur":
                    // The duration is followed by one byte that is skipped.
                    string dur = ReadTime();
                    ReadByte();
                    return dur;
                case "time":
                    return ReadTime();
            }
            //枚举：enum8、enum16 或 enum32，值不在表中不能转换
            int value = entry[1] == "enum8" ? ReadByte() : entry[1] == "enum16" ? ReadUInt16() : ReadInt32();
            // Matches on the "value:" prefix, so 1 finds "1:bold" but not "13:inherit". For
            // example, display value 16 yields "none".
            for (int i = 3; i < entry.Length; i++)
            {
                if (entry[i].StartsWith(value + ":"))
                {
                    return entry[i].Substring(entry[i].IndexOf(':') + 1);
                }
            }
            throw new FormatException("未知的枚举值");
        }
        //路径：命令数、命令、数值数、数值；0 M,1 L,2 Q,3 C,4 Z
        private string ReadPath(bool points)
        {
            // All command bytes come first, then all numbers, and each block is prefixed by a
            // 16-bit count.
            int[] commands = new int[ReadUInt16()];
            for (int i = 0; i < commands.Length; i++)
            {
                commands[i] = ReadByte();
            }
            string[] values = new string[ReadUInt16()];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = ReadNumber();
            }
            ArrayList path = new ArrayList();
            int index = 0;
            // For points the commands are ignored and the numbers are paired as x,y.
            if (points)
            {
                for (; index < values.Length; index += 2)
                {
                    path.Add(values[index] + "," + values[index + 1]);
                }
            }
            else
            {
                // Each command letter is followed by its operand count from {2,2,4,6,0}. For
                // example, commands 0,1,4 with numbers 0 0 10 0 give "M 0 0 L 10 0 Z". A command
                // above 4, or too few numbers, throws an index exception.
                foreach (int command in commands)
                {
                    path.Add("MLQCZ"[command].ToString());
                    for (int i = new int[] { 2, 2, 4, 6, 0 }[command]; i > 0; i--)
                    {
                        path.Add(values[index++]);
                    }
                }
            }
            return string.Join(" ", (string[])path.ToArray(typeof(string)));
        }
        //列表：个数字节，然后数值或字符串
        private string ReadList(bool numbers, string separator)
        {
            // The count is one byte, so a list holds at most 255 items.
            string[] list = new string[ReadByte()];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = numbers ? ReadNumber() : ReadString();
            }
            return string.Join(separator, list);
        }
        private string ReadNumber()
        {
            // Versions 1 and 4 store a 32-bit float. Versions 2 and 3 store 16.16 fixed point,
            // e.g. 0x00018000 = 98304 / 65536 = 1.5.
            double value = svgbversion == 1 || svgbversion == 4 ? BitConverter.ToSingle(svgbdata, svgbindex) : BitConverter.ToInt32(svgbdata, svgbindex) / 65536.0;
            svgbindex += 4;
            return FormatNumber(value);
        }
        private static string FormatNumber(double value)
        {
            // Rounds to four decimals and drops trailing zeros, e.g. 1.50000 gives "1.5". Adding
            // 0.0 turns a negative zero from rounding into positive zero, and the invariant
            // culture keeps '.' as the decimal mark under any system locale.
            return (Math.Round(value, 4) + 0.0).ToString("0.####", CultureInfo.InvariantCulture);
        }
        //颜色：最高字节 0 颜色，1 none，2 currentColor；版本1、2为 BGR
        private string ReadColor()
        {
            // The top byte selects the kind. A word with its top bit set is negative after the
            // shift and is rejected as unknown.
            int word = ReadInt32();
            if (word >> 24 == 1)
            {
                return "none";
            }
            if (word >> 24 == 2)
            {
                return "currentColor";
            }
            if (word >> 24 != 0)
            {
                throw new FormatException("未知的颜色");
            }
            if (svgbversion <= 2)
            {
                // Versions 1 and 2 keep blue in the low byte, so the outer bytes swap: 0x00332211
                // becomes 0x112233 and prints "#112233". word >> 16 holds only the high colour
                // byte because the top byte is 0 here.
                word = (word & 0xFF) << 16 | (word & 0xFF00) | (word >> 16);
            }
            return "#" + word.ToString("x6");
        }
        private string ReadTime()
        {
            int milliseconds = ReadInt32();
            // Stored in milliseconds, with int.MaxValue meaning indefinite; e.g. 1500 gives
            // "1.5s".
            return milliseconds == int.MaxValue ? "indefinite" : FormatNumber(milliseconds / 1000.0) + "s";
        }
        private string ReadString()
        {
            // The length byte counts bytes of UTF-16LE text, not characters, so 4 means two
            // characters.
            int length = ReadByte();
            string text = Encoding.Unicode.GetString(svgbdata, svgbindex, length);
            svgbindex += length;
            return text;
        }
        private int ReadByte()
        {
            return svgbdata[svgbindex++];
        }
        private int ReadUInt16()
        {
            // The cursor moves first and the value is then read from the bytes just passed. Past
            // the end, the array index or BitConverter throws, and SaveSvg catches it.
            svgbindex += 2;
            return BitConverter.ToUInt16(svgbdata, svgbindex - 2);
        }
        private int ReadInt32()
        {
            svgbindex += 4;
            return BitConverter.ToInt32(svgbdata, svgbindex - 4);
        }
        //选择SVGB文件夹路径
        private void btn选择要转换的SVGB文件夹_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.Description = "请选择要转换SVGB文件的文件夹";
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // The lists are cleared before rescanning so a second pick replaces the first. The
                // progress bar's maximum becomes the number of files found.
                svgbname.Clear();
                svgbpath.Clear();
                this.txt要转换的SVGB文件夹.Text = fbd.SelectedPath.ToString();
                readSvgbPath(0, new DirectoryInfo(fbd.SelectedPath.ToString()));
                this.progressBar1.Value = 0;
                this.progressBar1.Maximum = svgbpath.Count;
            }
        }
        //选择转换后SVG保存的文件夹
        private void btn选择转换后SVG保存的文件夹_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = true;
            fbd.Description = "请选择转换后SVG保存的文件夹";
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                this.progressBar1.Value = 0;
                this.txt转换后SVG保存的文件夹.Text = fbd.SelectedPath.ToString();
            }
        }
        //开始转换
        private void btn转换_Click(object sender, EventArgs e)
        {
            if (this.txt要转换的SVGB文件夹.Text.Trim() == "")
            {
                MessageBox.Show("请选择要转换SVGB的文件夹！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (this.txt转换后SVG保存的文件夹.Text.Trim() == "")
            {
                MessageBox.Show("请选择转换后SVG保存的文件夹!", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (svgbpath.Count == 0)
            {
                MessageBox.Show("没有可以转换的SVGB文件!", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Conversion runs on the UI thread, one file at a time, writing name + ".svg" into
                // the output folder. A failed file is left out of the success count but does not
                // stop the loop.
                this.progressBar1.Value = 0;
                int successstring = 0;
                for (int i = 0; i < svgbpath.Count; i++)
                {
                    if (SaveSvg(svgbpath[i].ToString(), this.txt转换后SVG保存的文件夹.Text + "\\" + svgbname[i].ToString() + ".svg"))
                    {
                        successstring++;
                    }
                    this.progressBar1.Value += 1;
                }
                MessageBox.Show("转换完成!\n全部转换文件：" + svgbpath.Count + "\n转换成功文件：" + successstring, "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        //帮助
        private void btn帮助_Click(object sender, EventArgs e)
        {
            MessageBox.Show("SvgbToSvg\n此工具是一个可以把主题中的SVGB[*.svgb]转换为SVG格式的小工具\n转换单个SVGB到SVG直接拖拽到介面自动转换\n您也可以选择一个文件夹，工具可以把文件夹(包括子文件夹)下面的SVGB转换为SVG\n不是SVGB或含有无法识别内容的文件不会转换", "帮助：", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        //拖入文件
        private void MainForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get an effect. Without a non-None effect here, DragDrop is not
            // raised.
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) e.Effect = DragDropEffects.Link;
            else e.Effect = DragDropEffects.None;
        }
        //释放文件
        private void MainForm_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first of several dropped files is converted.
            string FilePath = (e.Data.GetData(DataFormats.FileDrop) as Array).GetValue(0).ToString();
            if (new FileInfo(FilePath).Extension.ToLower() == ".svgb")
            {
                // The output sits beside the input, with the last five characters (".svgb")
                // replaced by ".svg".
                string savepath = FilePath.Substring(0, FilePath.Length - 5) + ".svg";
                if (SaveSvg(FilePath, savepath))
                {
                    MessageBox.Show("文件转换完成！\n" + savepath, "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show("不支持此类SVGB转换！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            else
            {
                MessageBox.Show("不支持此类文件转换！", "提示信息：", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
