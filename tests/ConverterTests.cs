/*
 * Exercises the three image converter windows through the handlers and methods their buttons and
 * drops call, then checks the files left on disk. Each test gets its own temporary folder holding
 * a small PNG, created in the constructor and removed in Dispose. Handlers run by reflection while
 * a timer closes the message boxes they show. The windows' static lists and the open-form scan are
 * process-wide, so the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageToSvgToMif.Tests
{
    // The three image converters, through the methods their windows call.
    public class ConverterTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh GUID-named folder.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "converter-" + Guid.NewGuid().ToString("N"));
        readonly string png;

        public ConverterTests()
        {
            Directory.CreateDirectory(folder);
            png = Path.Combine(folder, "icon.png");
            // A 5x3 bitmap, so the size checks can tell width from height.
            using (Bitmap bitmap = new Bitmap(5, 3))
            {
                bitmap.SetPixel(1, 2, Color.Red);
                bitmap.Save(png, ImageFormat.Png);
            }
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        // Runs a window's click or drop handler as the window does, closing each message box it shows.
        static void Run(Form window, string handler, EventArgs args)
        {
            // A WinForms timer ticks only while messages are pumped, which a modal message box
            // does. Each box is therefore closed soon after it opens, and the handler can return.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.GetType().Name == "MessageBoxForm").ToArray())
                        box.Close();
                };
                timer.Start();
                // Handlers are private instance methods, and sender is passed as null.
                window.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, args });
            }
        }

        static void Drop(Form window, string handler, string file)
        {
            Run(window, handler, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { file }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link));
        }

        // Scans input into the window's lists as its folder button does, fills both folder boxes and clicks 转换.
        static void ConvertFolder(Form window, string scan, string inputBox, string outputBox, string input, string output)
        {
            // Every private static ArrayList on the window type is cleared first, since these
            // lists outlive window instances and a scan appends to them.
            foreach (FieldInfo list in window.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(field => field.FieldType == typeof(ArrayList)))
                ((ArrayList)list.GetValue(null)).Clear();
            // The text boxes are set directly; read-only blocks only user edits.
            window.GetType().GetMethod(scan).Invoke(null, new object[] { 0, new DirectoryInfo(input) });
            ((TextBox)window.GetType().GetField(inputBox, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).Text = input;
            ((TextBox)window.GetType().GetField(outputBox, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window)).Text = output;
            // The output folder must exist before the convert click writes into it.
            Directory.CreateDirectory(output);
            Run(window, "btn转换_Click", EventArgs.Empty);
        }

        static string[] Names(string directory)
        {
            // Ordinal sort gives a fixed order, e.g. "icon(2).gif" before "icon.png" because '('
            // sorts before '.'.
            return Directory.GetFiles(directory).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal).ToArray();
        }

        string Images(params string[] goodThenBad)
        {
            // Every name but the last gets a copy of the PNG, with subfolders such as "sub"
            // created on the way. The last name gets plain text so its conversion fails. At least
            // one name is required.
            string input = Path.Combine(folder, "images");
            foreach (string name in goodThenBad.Take(goodThenBad.Length - 1))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(input, name)));
                File.Copy(png, Path.Combine(input, name));
            }
            File.WriteAllText(Path.Combine(input, goodThenBad.Last()), "not an image");
            return input;
        }

        [Fact]
        public void ImageToSvgEmbedsTheImageWithItsSize()
        {
            string svg = Path.Combine(folder, "icon.svg");
            new ImageToSvg().SaveSvg(png, svg, "png");

            string text = File.ReadAllText(svg);
            Assert.Contains("width=\"5pt\" height=\"3pt\" viewBox=\"0 0 5 3\"", text);
            // 22 is the length of "data:image/png;base64,". The payload runs up to the last "/>,
            // and line breaks are removed before decoding.
            int start = text.IndexOf("data:image/png;base64,") + 22;
            string payload = text.Substring(start, text.LastIndexOf("\"/>") - start);
            Assert.Equal(File.ReadAllBytes(png), Convert.FromBase64String(payload.Replace("\r\n", "")));

            // A null XmlResolver stops loading from fetching external references.
            XmlDocument document = new XmlDocument { XmlResolver = null };
            document.Load(svg);
            Assert.Equal("http://www.w3.org/2000/svg", document.DocumentElement.NamespaceURI);
            Assert.StartsWith("data:image/png;base64,", ((XmlElement)document.GetElementsByTagName("image")[0]).GetAttribute("href", "http://www.w3.org/1999/xlink"));
        }

        [Fact]
        public void ImageToSvgConvertsAFolderPastAnImageItCannotRead()
        {
            string output = Path.Combine(folder, "svg");
            // bad.png holds text, so only icon.svg is expected, and the run must carry on past it.
            ConvertFolder(new ImageToSvg(), "readImagePath", "txt要转换的图片文件夹", "txtSVG保存的文件夹", Images("icon.png", "bad.png"), output);

            Assert.Equal(new[] { "icon.svg" }, Names(output));
        }

        [Fact]
        public void SvgToImageWritesTheEmbeddedImageBack()
        {
            string svg = Path.Combine(folder, "icon.svg");
            string image = Path.Combine(folder, "back");
            new ImageToSvg().SaveSvg(png, svg, "png");

            // SaveImage is private, and its target path has no extension. The last entry of the
            // static imagetype list should record "png".
            typeof(SvgToImage).GetMethod("SaveImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new SvgToImage(), new object[] { svg, image });

            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(image));
            ArrayList types = (ArrayList)typeof(SvgToImage).GetField("imagetype", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal("png", types[types.Count - 1]);
        }

        [Fact]
        public void SvgToImageConvertsAFolderKeepingEachTypeAndSameNamedFiles()
        {
            string input = Path.Combine(folder, "svg"), output = Path.Combine(folder, "images");
            string gif = Path.Combine(folder, "icon.gif");
            using (Image image = Image.FromFile(png))
                image.Save(gif, ImageFormat.Gif);
            Directory.CreateDirectory(Path.Combine(input, "sub"));
            new ImageToSvg().SaveSvg(png, Path.Combine(input, "sub", "icon.svg"), "png");
            new ImageToSvg().SaveSvg(gif, Path.Combine(input, "icon.svg"), "gif");
            // broken.svg has no embedded image and should produce nothing. Two icon.svg files in
            // different folders should give icon.png and icon(2).gif, each keeping its own format.
            File.WriteAllText(Path.Combine(input, "broken.svg"), "<svg/>");

            ConvertFolder(new SvgToImage(), "readSvgPath", "txt选择要转换的SVG的文件夹", "txt选择转换后的图片保存文件夹", input, output);

            Assert.Equal(new[] { "icon(2).gif", "icon.png" }, Names(output));
            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(Path.Combine(output, "icon.png")));
            Assert.Equal(File.ReadAllBytes(gif), File.ReadAllBytes(Path.Combine(output, "icon(2).gif")));
        }

        [Fact]
        public void SvgToImageDropConvertsTheSameFileAgain()
        {
            string drop = Path.Combine(folder, "drop"), svg = Path.Combine(drop, "icon.svg");
            Directory.CreateDirectory(drop);
            new ImageToSvg().SaveSvg(png, svg, "png");
            using (SvgToImage window = new SvgToImage())
            {
                // Dropping the same SVG twice should overwrite icon.png rather than add a numbered
                // copy.
                Drop(window, "SvgToImage_DragDrop", svg);
                Drop(window, "SvgToImage_DragDrop", svg);
            }

            Assert.Equal(new[] { "icon.png", "icon.svg" }, Names(drop));
            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(Path.Combine(drop, "icon.png")));
        }

        [Fact]
        public void ImageToMifWrapsTheSvgAfterTheWindowLoads()
        {
            string svg = Path.Combine(folder, "temp.svg");
            string mif = Path.Combine(folder, "icon.mif");
            using (MakeMif window = new MakeMif())
            {
                // Showing the window raises its Load event before SaveMIF runs.
                window.Show();
                window.SaveMIF(png, svg, "png", mif);
            }

            byte[] svgBytes = File.ReadAllBytes(svg);
            byte[] mifBytes = File.ReadAllBytes(mif);
            // Expected layout: "B##4" at 0, 2 at 12, two 8-byte entries at 16 and 24 holding 32
            // and the SVG length + 32, "C##4" at 32, the SVG length at 44, and the SVG bytes from
            // 64 on.
            Assert.Equal("B##4", System.Text.Encoding.ASCII.GetString(mifBytes, 0, 4));
            Assert.Equal(2, BitConverter.ToInt32(mifBytes, 12));
            for (int entry = 16; entry < 32; entry += 8)
            {
                Assert.Equal(32, BitConverter.ToInt32(mifBytes, entry));
                Assert.Equal(svgBytes.Length + 32, BitConverter.ToInt32(mifBytes, entry + 4));
            }
            Assert.Equal("C##4", System.Text.Encoding.ASCII.GetString(mifBytes, 32, 4));
            Assert.Equal(svgBytes.Length, BitConverter.ToInt32(mifBytes, 44));
            Assert.Equal(64 + svgBytes.Length, mifBytes.Length);
            Assert.Equal(svgBytes, mifBytes.Skip(64).ToArray());
            Assert.Contains("xmlns:xlink=\"http://www.w3.org/1999/xlink\"", File.ReadAllText(svg));
        }

        [Fact]
        public void ImageToMifConvertsAFolderKeepingSameNamedImagesAndPastAnImageItCannotRead()
        {
            string output = Path.Combine(folder, "mif");
            using (MakeMif window = new MakeMif())
            {
                window.Show();
                ConvertFolder(window, "readImagePath", "txt要转换的图片文件夹", "txtMIF保存的文件夹", Images("icon.png", "sub/icon.png", "icon.jpg", "bad.png"), output);
            }

            // Three icon images should become icon.mif, icon(2).mif and icon(3).mif, bad.png
            // should give nothing, and temp.svg should remain in the output folder.
            Assert.Equal(new[] { "icon(2).mif", "icon(3).mif", "icon.mif", "temp.svg" }, Names(output));
        }
    }
}
