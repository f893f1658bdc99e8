// Stands in for SkiaSharp.Extended.Svg.SKSvg: reads the SVG's size (viewBox, else width and height)
// and gives an empty picture; it draws none of the SVG's shapes.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace SkiaSharp.Extended.Svg
{
    public class SKSvg
    {
        public SKRect ViewBox { get; private set; }

        public SKPicture Picture { get; private set; }

        public SKPicture Load(string filename)
        {
            using (var stream = File.OpenRead(filename))
                return Load(stream);
        }

        public SKPicture Load(Stream stream)
        {
            var svg = XDocument.Load(stream).Root;
            var box = ((string)svg.Attribute("viewBox"))?.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(Number).ToArray();
            ViewBox = box?.Length == 4
                ? SKRect.Create(box[0], box[1], box[2], box[3])
                : SKRect.Create(Number((string)svg.Attribute("width")), Number((string)svg.Attribute("height")));
            using (var recorder = new SKPictureRecorder())
            {
                recorder.BeginRecording(ViewBox);
                Picture = recorder.EndRecording();
            }
            return Picture;
        }

        static float Number(string text) =>
            text == null ? 0 : float.Parse(new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray()), CultureInfo.InvariantCulture);
    }
}
