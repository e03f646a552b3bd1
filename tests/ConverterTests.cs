using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageToSvgToMif.Tests
{
    // The three image converters, through the methods their windows call.
    public class ConverterTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "converter-" + Guid.NewGuid().ToString("N"));
        readonly string png;

        public ConverterTests()
        {
            Directory.CreateDirectory(folder);
            png = Path.Combine(folder, "icon.png");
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

        [Fact]
        public void ImageToSvgEmbedsTheImageWithItsSize()
        {
            string svg = Path.Combine(folder, "icon.svg");
            new ImageToSvg().SaveSvg(png, svg, "png");

            string text = File.ReadAllText(svg);
            Assert.Contains("width=\"5pt\" height=\"3pt\" viewBox=\"0 0 5 3\"", text);
            int start = text.IndexOf("data:image/png;base64,") + 22;
            string payload = text.Substring(start, text.LastIndexOf("\"/>") - start);
            Assert.Equal(File.ReadAllBytes(png), Convert.FromBase64String(payload.Replace("\r\n", "")));
        }

        [Fact]
        public void SvgToImageWritesTheEmbeddedImageBack()
        {
            string svg = Path.Combine(folder, "icon.svg");
            string image = Path.Combine(folder, "back");
            new ImageToSvg().SaveSvg(png, svg, "png");

            typeof(SvgToImage).GetMethod("SaveImage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new SvgToImage(), new object[] { svg, image });

            Assert.Equal(File.ReadAllBytes(png), File.ReadAllBytes(image));
            ArrayList types = (ArrayList)typeof(SvgToImage).GetField("imagetpye", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.Equal("png", types[types.Count - 1]);
        }

        [Fact]
        public void ImageToMifWrapsTheSvgAfterTheWindowLoads()
        {
            string svg = Path.Combine(folder, "temp.svg");
            string mif = Path.Combine(folder, "icon.mif");
            using (MakeMif window = new MakeMif())
            {
                window.Show();
                window.SaveMIF(png, svg, "png", mif);
            }

            byte[] svgBytes = File.ReadAllBytes(svg);
            byte[] mifBytes = File.ReadAllBytes(mif);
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
        }
    }
}
