using System;
using System.Windows.Ink;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Drawing;
using Brushes = System.Windows.Media.Brushes;

//============================================================
// Title: ImageTools.cs
// Last Update: 11/4/2010
// Parent Class: 
// Namespace: meldaRel
//
// A class for Bitmap/Ink manipulation
//
//============================================================

namespace meldaRel
{
    class ImageTools
    {

        /// <summary>
        /// Resize Image to be newWidth of original size
        /// </summary>
        private static BitmapFrame ResizeImage(BitmapFrame bitmapFrameSource, System.Windows.Rect bounds, int newWidth)
        {
            if (bounds.Width > newWidth)
            {
                double ratio = bounds.Width / newWidth;
                int newHeight = System.Convert.ToInt32(Math.Round(bounds.Height / ratio));

                TransformedBitmap tbBitmap = new TransformedBitmap(
                    bitmapFrameSource,
                    new ScaleTransform(
                            (newWidth / bounds.Width) * 96 / bitmapFrameSource.DpiX,
                            (newHeight / bounds.Height) * 96 / bitmapFrameSource.DpiY,
                            // Using Transformer as DrawingContext will anti-alliase the result
                            0, 0)
                    );
                return BitmapFrame.Create(tbBitmap);
            }
            else
            {
                return bitmapFrameSource;
            }
        }

        // Function to convert a byte[] Array of a saved Ink Collection to an actual Ink Collection.
        private static StrokeCollection InkAsStrokes(byte[] imageAsByte)
        {
            StrokeCollection strokesCollection;
            // create a memory stream object linked to the bytearray passed and a stroke collection object
            using (MemoryStream mem = new MemoryStream(imageAsByte))
            {
                // Creating a new Stroke object using the memory stream object as an argument 
                strokesCollection = new StrokeCollection(mem);
            }
            // return it
            return strokesCollection;
        }

        // Function to convert a byte[] Array to a System.Drawing.Image
        public static System.Drawing.Image ByteArrayToImage(byte[] byteArray)
        {
            // The stream stays open for the lifetime of the returned Image, as GDI+ requires
            MemoryStream ms = new MemoryStream(byteArray);
            {
                System.Drawing.Image returnImage = System.Drawing.Image.FromStream(ms);
                return returnImage;
            }
        }
        // Function to convert a System.Drawing.Image to a BASE64 String
        public static string ImageToBase64(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // Convert Image to byte[]
                image.Save(ms, format);
                byte[] imageBytes = ms.ToArray();

                // Convert byte[] to Base64 String
                string base64String = Convert.ToBase64String(imageBytes);
                return base64String;
            }
        }

        // Converts InkStrokes to a BitmapFrame, resized to the desired width
        public static BitmapFrame ConvertStokesToBitmapFrame(StrokeCollection inkStrokes)
        {
            BitmapFrame returnBitmap;

            double desiredWidth = 500.0;

            double bWidth = 1;
            double bHeight = 1;
            System.Windows.Rect range = new System.Windows.Rect(0, 0, 2000, 300);

            try
            {
                // Draw the stroke onto DrawingVisual from 0,0 (top left)
                Rect strokeLimits = inkStrokes.GetBounds();

                // Tablets and other devices can take the pen far off screen and close doc happens before lift
                // For this reason, we have to do 2 things...
                // 1. Limit the section we address to be 2000 x 300. Lift events are only good for the last inkstroke.
                // 2. if dimensions> max screen size, refit to max...
                if ((strokeLimits.Height > range.Height) || (strokeLimits.Width > range.Width)) strokeLimits = range;

                // reset the width and height from here...
                if (strokeLimits.Width >= 1) bWidth = strokeLimits.Width;
                if (strokeLimits.Height >= 1) bHeight = strokeLimits.Height;


                // Draw ink onto new image - put on screen to see but we just send to image.
                DrawingVisual drawVisual = new DrawingVisual();
                using (DrawingContext dc = drawVisual.RenderOpen())
                {
                    //Moves drawing position. Makes sure image not shifted to other corner.
                    dc.PushTransform(new TranslateTransform(-strokeLimits.X, -strokeLimits.Y));
                    //Removes background colour. Doesn't work otherwise (background = black).
                    dc.DrawRectangle(Brushes.White, null, strokeLimits);
                    //Draws all the strokes.
                    inkStrokes.Draw(dc);
                    dc.Close();
                }

                RenderTargetBitmap targetTmpBitmap = new RenderTargetBitmap(System.Convert.ToInt32(bWidth), System.Convert.ToInt32(bHeight), 96, 96, PixelFormats.Default);
                targetTmpBitmap.Render(drawVisual);


                returnBitmap = ResizeImage(BitmapFrame.Create(targetTmpBitmap), new System.Windows.Rect(0, 0, targetTmpBitmap.PixelWidth, targetTmpBitmap.PixelHeight), System.Convert.ToInt32(desiredWidth));

                // If we don't do this, the Visual / BitReederTarget will lock the original file
                targetTmpBitmap = null;
                System.GC.Collect();
            }
            catch (Exception bmpCreErr)
            { throw new ComConfigurationException("Failure Converting Strokes to RenderTarget. " + bmpCreErr.ToString()); }

            return returnBitmap;
        }

        // Function to convert stroke to GIF (send to webservice as stroke or raster)
        public static byte[] ConvertInkToGIF(byte[] imageAsByte)
        {
            byte[] rasterBytes;

            // First convert ink to MemoryObject::strokeCollection
            StrokeCollection strokes = InkAsStrokes(imageAsByte);

            // then convert the strokes in the stroke collection to a Bitmap image...
            BitmapFrame returnBitmap = ConvertStokesToBitmapFrame(strokes);

            // and encode the bitmapImage to gIF
            try
            {
                GifBitmapEncoder enc = new GifBitmapEncoder();
                enc.Frames.Add(returnBitmap);

                using (System.IO.MemoryStream outStream = new System.IO.MemoryStream())
                {
                    enc.Save(outStream);
                    rasterBytes = outStream.ToArray();
                }
            }
            catch (Exception encErr)
            { throw new ComConfigurationException("Failure Encoding Bitmap Image. " + encErr.ToString()); }

            return rasterBytes;
        }

    }
}
