/*
 * Tests MainForm's conversion of SVGB binary files to SVG text, and its scan of a folder tree for
 * SVGB files. Each test gets its own instance, so each has its own temporary folder: the
 * constructor creates it and Dispose deletes it. Inputs are either template files shipped beside
 * the test assembly or byte sequences written as hex, run through SaveSvg, with the resulting SVG
 * checked as parsed XML or as substrings.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Xunit;

namespace ImageToSvgToMif.Tests
{
    public class SvgbToSvgTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" format is 32 hex digits without hyphens, so every instance writes into a
        /// fresh folder and tests never see each other's files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "svgb-" + Guid.NewGuid().ToString("N"));
        readonly MainForm window = new MainForm();

        public SvgbToSvgTests()
        {
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Deleting recursively also removes the "sub" folder and any files the scan test creates.
        /// </summary>
        public void Dispose()
        {
            window.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Resolves against the test run's base directory, so the template files must be copied to
        /// a "data" folder in the build output.
        /// </summary>
        static string Data(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        /// <summary>
        /// Reuses fixed file names, so a second call overwrites the first call's input and output.
        /// The comparison test depends on this, because it evaluates both conversions before
        /// comparing them.
        /// </summary>
        string Convert(byte[] svgb)
        {
            string input = Path.Combine(folder, "in.svgb");
            string output = Path.Combine(folder, "out.svg");
            File.WriteAllBytes(input, svgb);
            Assert.True(window.SaveSvg(input, output));
            return File.ReadAllText(output);
        }

        /// <summary>
        /// Splits on spaces and parses each token as base 16, so "e8 03" gives { 0xE8, 0x03 }.
        /// Repeated spaces are ignored, and a token that is not hex throws.
        /// </summary>
        static byte[] Hex(string hex)
        {
            return hex.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(b => System.Convert.ToByte(b, 16)).ToArray();
        }

        // A version-3 <svg> holding one element, given as its token and records without the closing e8 03 fe.
        static byte[] InSvg(string element)
        {
            return Hex("ce 56 fa 03 00 e8 03 " + element + " e8 03 fe fe ff");
        }

        [Fact]
        public void TemplateBecomesTheSvgItEncodes()
        {
            string output = Path.Combine(folder, "template.svg");
            Assert.True(window.SaveSvg(Data("template-v3.svgb"), output));

            XmlDocument svg = new XmlDocument();
            svg.Load(output);
            XmlNamespaceManager ns = new XmlNamespaceManager(svg.NameTable);
            ns.AddNamespace("s", "http://www.w3.org/2000/svg");
            Assert.Equal("0 0 88 88", svg.SelectSingleNode("/s:svg", ns).Attributes["viewBox"].Value);
            string[] rects = svg.SelectNodes("/s:svg/s:rect", ns).Cast<XmlElement>()
                .Select(r => r.GetAttribute("x") + " " + r.GetAttribute("width") + " " + r.GetAttribute("rx") + " " + r.GetAttribute("fill")).ToArray();
            // GetAttribute returns an empty string for a missing attribute, and the order of the
            // array must match the document order of the rect elements.
            Assert.Equal(new[] { "4 80 18 #1f6feb", "22 44 4 #ffffff", "30 28 4 #ffffff" }, rects);
        }

        [Fact]
        public void FloatAndBgrVersionGivesTheSameSvg()
        {
            // Both templates must produce exactly the same SVG string, not just equivalent markup.
            Assert.Equal(Convert(File.ReadAllBytes(Data("template-v3.svgb"))), Convert(File.ReadAllBytes(Data("template-v1.svgb"))));
        }

        [Fact]
        public void ValueLayoutsAreWrittenAsSvg()
        {
            // Contains only looks for the element's text, so the surrounding svg wrapper and its
            // namespace declarations are not checked. Each expected element is self-closing and
            // carries only the attributes that were encoded.
            Assert.Contains("<rect stroke=\"#010203\"/>", Convert(InSvg("21 01 00 03 02 01 00")));
            Assert.Contains("<rect fill=\"url(#g)\"/>", Convert(InSvg("21 00 00 01 02 67 00")));
            Assert.Contains("<rect fill=\"none\"/>", Convert(InSvg("21 00 00 00 ff ff ff 01")));
            Assert.Contains("<rect transform=\"matrix(1,0,0,1,1,2)\"/>",
                Convert(InSvg("21 42 00 00 00 01 00 00 00 00 00 00 00 01 00 00 00 00 00 00 00 01 00 00 00 02 00 01 00 00 00")));
            Assert.Contains("<polygon points=\"1,2 3,4\"/>", Convert(InSvg("1f 4e 00 03 00 00 01 04 04 00 00 00 01 00 00 00 02 00 00 00 03 00 00 00 04 00")));
            Assert.Contains("<path d=\"M 0 0 C 1 2 3 4 5 6\"/>",
                Convert(InSvg("1e 4f 00 02 00 00 03 08 00 00 00 00 00 00 00 00 00 00 00 01 00 00 00 02 00 00 00 03 00 00 00 04 00 00 00 05 00 00 00 06 00")));
            // The expected "&lt;" shows that a decoded text character is escaped for XML when it
            // is written.
            Assert.Contains("<text x=\"1\">H&lt;</text>", Convert(Hex("ce 56 fa 03 00 e8 03 19 31 00 01 00 00 01 00 e8 03 fd 04 48 00 3c 00 fe fe ff")));
            Assert.Contains("<use xlink:href=\"#a\"/>", Convert(InSvg("1a 6d 00 04 23 00 61 00 04 23 00 61 00")));
            Assert.Contains("<svg width=\"50%\"/>", Convert(InSvg("00 1a 00 01 00 00 32 00")));
            Assert.Contains("<rect requiredFeatures=\"a b\" systemLanguage=\"a,b\"/>", Convert(InSvg("21 61 00 02 02 61 00 02 62 00 62 00 02 02 61 00 02 62 00")));
            Assert.Contains("<rect opacity=\"0.1\" rx=\"-0.1\" ry=\"1.1\"/>", Convert(InSvg("21 18 00 99 19 00 00 1d 00 67 e6 ff ff 1e 00 99 19 01 00")));
            Assert.Contains("<rect visibility=\"hidden\" font-weight=\"900\"/>", Convert(InSvg("21 03 00 01 00 00 00 07 00 0c 00 00 00")));
            Assert.Contains("<animation dur=\"1.5s\" repeatDur=\"indefinite\"/>", Convert(InSvg("2f 6f 00 dc 05 00 00 00 71 00 ff ff ff 7f")));
        }

        /// <summary>
        /// Each row runs as a separate test with its own folder.
        /// </summary>
        [Theory]
        [InlineData("cd 56 fa 04 00 e8 03 fe ff")]                  // not the SVGB header
        [InlineData("ce 56 fa 03 00 e8 03 21 1d 00 00 00")]         // ends inside a number
        [InlineData("ce 56 fa 03 00 e8 03 21 47 00 00 00 e8 03 fe fe ff")] // "from": layout not pinned
        [InlineData("ce 56 fa 03 00 e8 03 05 e8 03 fe fe ff")]      // unknown element token
        [InlineData("ce 56 fa 03 00 e8 03 21 03 00 02 00 00 00 e8 03 fe fe ff")] // unknown enumeration value
        public void UnreadableFileLeavesNoSvg(string hex)
        {
            string input = Path.Combine(folder, "bad.svgb");
            string output = Path.Combine(folder, "bad.svg");
            File.WriteAllBytes(input, Hex(hex));

            Assert.False(window.SaveSvg(input, output));
            // A failed conversion must not leave a partial or empty output file behind.
            Assert.False(File.Exists(output));
        }

        [Fact]
        public void FolderScanTakesSvgbFilesInSubfolders()
        {
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "a.SVGB"), "");
            File.WriteAllText(Path.Combine(folder, "b.svgb"), "");
            File.WriteAllText(Path.Combine(folder, "c.svg"), "");
            // The list is private and static, so it outlives every test instance and has to be
            // cleared before the scan adds to it.
            ArrayList names = (ArrayList)typeof(MainForm).GetField("svgbname", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            names.Clear();

            // The files are empty, so the scan can only be matching on names. The expected list
            // shows that the extension match ignores case, .svg files are skipped, subfolders are
            // searched, and names are stored without their extension.
            MainForm.readSvgbPath(0, new DirectoryInfo(folder));

            // Comparing whole arrays makes order matter: the subfolder's file is expected before
            // the top-level one.
            Assert.Equal(new object[] { "a", "b" }, names.ToArray());
        }
    }
}
