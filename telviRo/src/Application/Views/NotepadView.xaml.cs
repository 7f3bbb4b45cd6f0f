using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using telviRo.Application.Views.Interfaces;
using telviRo.Domain;

using StoredColor = telviRo.Domain.Color;

namespace telviRo.Application.Views
{
    /// <summary>
    /// Ink notepad window. The notes are kept as an <see cref="ImageStroke"/> (the points,
    /// thickness and colour of every stroke) and the picture of the page as PNG bytes.
    /// Implements <see cref="INotepadView"/>; its view model makes itself the DataContext.
    /// </summary>
    public partial class NotepadView : Window, INotepadView
    {
        public NotepadView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set by the view model when the window is opened as a dialog of another window.
        /// </summary>
        public bool IsWithinSameProcess { get; set; }

        /// <summary>
        /// Cleared by the chart when it maximises the window for a new chart.
        /// </summary>
        public bool IsWindowSizeChanged { get; set; }

        #region INotepadView Members

        /// <summary>
        /// The strokes drawn on the page.
        /// </summary>
        public StrokeCollection GetInkStrokes
        {
            get { return this.inkCanvas.Strokes; }
        }

        /// <summary>
        /// The strokes on the page as a serialized <see cref="ImageStroke"/>.
        /// </summary>
        public byte[] GetInkNotes()
        {
            var imageStroke = new ImageStroke();
            imageStroke.BurnStrokes = this.inkCanvas.Strokes
                .Select(s => s.StylusPoints.Select(p => new Point(p.X, p.Y)).ToArray())
                .ToArray();
            foreach (var stroke in this.inkCanvas.Strokes)
            {
                imageStroke.ThicknessCollection.Add(new Size(stroke.DrawingAttributes.Width, stroke.DrawingAttributes.Height));
                var color = stroke.DrawingAttributes.Color;
                imageStroke.StrokeColorCollection.Add(new StoredColor { Alpha = color.A, Red = color.R, Green = color.G, Blue = color.B });
            }

            using (var stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, imageStroke);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Puts the saved picture of a page behind the ink.
        /// </summary>
        public void ConstructBitmap(byte[] imageData)
        {
            if (imageData == null || imageData.Length == 0)
            {
                this.inkCanvas.Background = Brushes.White;
                return;
            }

            var bitmap = new BitmapImage();
            using (var stream = new MemoryStream(imageData))
            {
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }

            this.inkCanvas.Background = new ImageBrush(bitmap);
        }

        /// <summary>
        /// Draws saved notes again on the page, replacing what is there.
        /// </summary>
        public void ShowExistingInkNotes(ImageStroke imageStrokeObject)
        {
            this.inkCanvas.Strokes.Clear();
            if (imageStrokeObject == null || imageStrokeObject.BurnStrokes == null)
            {
                return;
            }

            for (int i = 0; i < imageStrokeObject.BurnStrokes.Length; i++)
            {
                var points = new StylusPointCollection(imageStrokeObject.BurnStrokes[i].Select(p => new StylusPoint(p.X, p.Y)));
                if (points.Count == 0)
                {
                    continue;
                }

                var stroke = new Stroke(points);
                if (i < imageStrokeObject.ThicknessCollection.Count)
                {
                    stroke.DrawingAttributes.Width = imageStrokeObject.ThicknessCollection[i].Width;
                    stroke.DrawingAttributes.Height = imageStrokeObject.ThicknessCollection[i].Height;
                }

                if (i < imageStrokeObject.StrokeColorCollection.Count)
                {
                    var color = imageStrokeObject.StrokeColorCollection[i];
                    stroke.DrawingAttributes.Color = System.Windows.Media.Color.FromArgb(color.Alpha, color.Red, color.Green, color.Blue);
                }

                this.inkCanvas.Strokes.Add(stroke);
            }
        }

        /// <summary>
        /// Reads notes saved by <see cref="GetInkNotes"/>.
        /// </summary>
        public ImageStroke DeserializedImageStroke(byte[] imageStrokes)
        {
            if (imageStrokes == null || imageStrokes.Length == 0)
            {
                return null;
            }

            using (var stream = new MemoryStream(imageStrokes))
            {
                return new BinaryFormatter().Deserialize(stream) as ImageStroke;
            }
        }

        /// <summary>
        /// The page with its background and ink as PNG bytes.
        /// </summary>
        public byte[] GetImageData()
        {
            int width = (int)this.inkCanvas.ActualWidth;
            int height = (int)this.inkCanvas.ActualHeight;
            if (width == 0 || height == 0)
            {
                return null;
            }

            var bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(this.inkCanvas);
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        #endregion
    }
}
