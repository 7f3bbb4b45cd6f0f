/*
 * Combines bitmaps into one image and later cuts an image back into tiles. Add grows a running
 * canvas size as each bitmap arrives, Merge draws the bitmaps one after another along one axis
 * into finalImage, and Split trims white borders from finalImage or a given bitmap before cutting
 * it into tiles. All three read the shared Mode, so SetMode belongs before the first Add and
 * should stay the same through Merge and Split. Dispose releases finalImage and every bitmap
 * passed to Add.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;

namespace meldaRel
{
    public class ComboBitmap : IDisposable
    {
        // Default combo is vertical
        public enum Mode { Vertical = 0, Horizontal = 1 };

        // Internal Storage variables
        private int width = 0;
        /// <summary>
        /// Canvas size that Merge allocates; it only grows, and only in Add.
        /// </summary>
        private int height = 0;

        // Internal object storage
        private List<Bitmap> images = new List<Bitmap>();
        /// <summary>
        /// Set by the byte[] constructor or by Merge, and read by Split(int, int); it is disposed
        /// with this object, so a bitmap returned by Merge must not be used after Dispose.
        /// </summary>
        private Bitmap finalImage = null;

        // Default is vertical combination
        private Mode currentMode = Mode.Vertical;

        private bool disposed = false;

        //---------------------------------------------------------------
        // Constructor
        //---------------------------------------------------------------
        public ComboBitmap() { }
        public ComboBitmap(byte[] image)
        {
            using (MemoryStream ms = new MemoryStream(image))
            using (Bitmap streamed = new Bitmap(ms))
            {
                // Copying into a new Bitmap lets the stream and the decoded bitmap be disposed
                // while finalImage stays usable.
                finalImage = new Bitmap(streamed);
            }
        }
        public void SetMode(Mode setting)
        {
            currentMode = setting;
        }
        public void Add(Bitmap bitmap)
        {
            // The mode at the time of each Add decides how that bitmap grows the canvas. For
            // example, adding 100x30 and then 80x20 vertically gives 100x50, and horizontally
            // gives 180x30.
            if (currentMode == Mode.Vertical)
            {
                height += bitmap.Height;
                width = bitmap.Width > width ? bitmap.Width : width;
            }
            else
            {
                width += bitmap.Width;
                height = bitmap.Height > height ? bitmap.Height : height;
            }
            // The list takes ownership: Dispose disposes each added bitmap.
            images.Add(bitmap);
        }

        public Bitmap Merge()
        {
            // Width and height come from the Add calls, so this canvas fits every bitmap exactly.
            finalImage = new Bitmap(width, height);
            int offSetX = 0; int offSetY = 0;
            try
            {
                using (var g = Graphics.FromImage(finalImage))
                {
                    g.Clear(Color.Transparent);
                    foreach (Bitmap bmp in images)
                    {
                        // Each bitmap is drawn at its own size, and the offset then moves past it
                        // along the mode's axis only; narrower or shorter images leave transparent
                        // space beside them.
                        g.DrawImage(bmp, new Rectangle(offSetX, offSetY, bmp.Width, bmp.Height));
                        offSetX += currentMode.Equals(Mode.Vertical) ? 0 : bmp.Width;
                        offSetY += currentMode.Equals(Mode.Vertical) ? bmp.Height : 0;
                    }
                }
            }
            catch (Exception e)
            {
                if (finalImage != null) finalImage.Dispose();
                throw e;
            }
            return finalImage;
        }
        public List<Bitmap> Split(int desiredWidth, int desiredHeight)
        {
            // Needs finalImage from Merge or the byte[] constructor; otherwise TrimWhiteSpace
            // receives null.
            return Split(finalImage, desiredWidth, desiredHeight);
        }
        public List<Bitmap> Split(Bitmap bmp, int desiredWidth, int desiredHeight)
        {
            // Just trim, create bmp, else can't chop off blank...
            // Get Rid of the pixels, get right actual edges...
            int hPosition = 0;
            int vPosition = 0;
            List<Bitmap> tiles = new List<Bitmap>();
            // The tiles are cut from the trimmed copy, so the positions below count from the first
            // non-white row and column.
            bmp = TrimWhiteSpace(bmp);
            if (bmp == null) return tiles;

            while (hPosition < bmp.Width && vPosition < bmp.Height)
            {

                int elementHeight = desiredHeight > (bmp.Height - vPosition) ? (bmp.Height - vPosition) : desiredHeight;
                // In vertical mode the cut moves up to the last all-white row inside the window,
                // so a tile does not end partway through content. For example, with vPosition 0,
                // desiredHeight 50, rows 48 and 49 dark and row 47 white, elementHeight becomes
                // 47, and the next tile starts at row 47.
                if (currentMode.Equals(Mode.Vertical)) elementHeight = FindWhiteRowFromEnd(bmp, vPosition, vPosition + elementHeight) - vPosition;
                // In vertical mode hPosition stays 0, so the tile spans the full trimmed width
                // when that is wider than desiredWidth, and desiredWidth otherwise.
                int elementWidth = bmp.Width > (hPosition + desiredWidth) ? (bmp.Width - hPosition) : desiredWidth;
                if (currentMode.Equals(Mode.Horizontal)) elementWidth = desiredWidth > (bmp.Width - hPosition) ? (bmp.Width - hPosition) : desiredWidth;

                tiles.Add(Crop(bmp, hPosition, vPosition, elementWidth, elementHeight));

                // Only the position along the mode's axis advances, so the loop ends when that
                // axis runs out.
                hPosition = currentMode.Equals(Mode.Vertical) ? 0 : (hPosition + elementWidth); // if verticly combined, should never have h offset
                vPosition = currentMode.Equals(Mode.Vertical) ? (vPosition + elementHeight) : 0; // if horizontal there is no v offset
            }

            return tiles;
        }

        /// <summary>
        /// A pixel counts as white only when its brightness is 1, which means pure white RGB; alpha
        /// is ignored, so Color.Transparent, which is white with zero alpha, counts as white too.
        /// </summary>
        public Bitmap TrimWhiteSpace(Bitmap bmp)
        {
            int width = bmp.Width;
            int height = bmp.Height;

            //Check a row
            Func<int, bool> allWhiteRow = row =>
            {
                for (int i = 0; i < width; ++i)
                    if (bmp.GetPixel(i, row).GetBrightness() < 1f)
                        return false;

                return true;
            };

            //Check a column
            Func<int, bool> allWhiteColumn = col =>
            {
                for (int i = 0; i < height; ++i)
                    if (bmp.GetPixel(col, i).GetBrightness() < 1f)
                        return false;

                return true;
            };

            int topmost = 0;
            for (int row = 0; row < height; ++row)
            {
                if (!allWhiteRow(row))
                {
                    topmost = row;
                    break;
                }
            }

            // bottommost and rightmost start at -1 so that an all-white image gives adjustedHeight
            // or adjustedWidth of 0 (for example -1 - 0 + 1) and the method returns null.
            int bottommost = -1;
            for (int row = height - 1; row >= 0; --row)
            {
                if (!allWhiteRow(row))
                {
                    bottommost = row;
                    break;
                }
            }

            int leftmost = 0, rightmost = -1;
            for (int col = 0; col < width; ++col)
            {
                if (!allWhiteColumn(col))
                {
                    leftmost = col;
                    break;
                }
            }

            for (int col = width - 1; col >= 0; --col)
            {
                if (!allWhiteColumn(col))
                {
                    rightmost = col;
                    break;
                }
            }

            int adjustedWidth = (rightmost - leftmost + 1);
            int adjustedHeight = (bottommost - topmost + 1);
            if (adjustedWidth == 0 || adjustedHeight == 0)
            {
                return null;
            }
            else
            {
                return Crop(bmp, leftmost, topmost, adjustedWidth, adjustedHeight);
            }
        }
        #region "Stand Dispose code..."
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The disposing false path used by the finalizer releases nothing.
                if (finalImage != null) finalImage.Dispose();
                foreach (Bitmap bmp in images)
                {
                    bmp.Dispose();
                }
                disposed = true;
            }
        }
        ~ComboBitmap()
        {
            Dispose(false);
        }
        #endregion
        ///----------------------------------------------------------------
        /// Copies the given region of bmp into a new bitmap
        ///----------------------------------------------------------------
        private Bitmap Crop(Bitmap bmp, int leftCorner, int topCorner, int width, int height)
        {
            Bitmap Tile;
            try
            {
                // The tile is cleared to transparent, so any part of the requested region that
                // lies outside bmp stays transparent.
                Tile = new Bitmap(width, height);
                using (var g = Graphics.FromImage(Tile))
                {
                    g.Clear(Color.Transparent);
                    g.DrawImage(bmp, new RectangleF(0, 0, width, height), new RectangleF(leftCorner, topCorner, width, height), GraphicsUnit.Pixel);
                }
            }
            catch (Exception e)
            {
                string messageText = String.Format("OffSetX: {0}, OffsetY: {1}, DesiredWidth: {2}, DesiredHeight: {3}, BMPWidth: {4}, BMPHeight: {5}", leftCorner, topCorner, width, height, bmp.Width, bmp.Height);
                // Any drawing failure is rethrown with the region and source sizes in the message
                // to show which cut failed.
                throw new ComConfigurationException(messageText + " " + e.ToString());
            }
            return Tile;
        }
        ///----------------------------------------------------------------
        /// Searches upward from startSearchFrom for an all-white row
        ///----------------------------------------------------------------
        private int FindWhiteRowFromEnd(Bitmap bmp, int startSearchTo, int startSearchFrom)
        {
            int startSearchingAt = startSearchFrom;
            bool searching = true;
            // Rows are checked from startSearchFrom - 1 downward, and row startSearchTo is the
            // last row checked.
            while (searching && startSearchingAt > startSearchTo)
            {
                startSearchingAt--;
                bool foundChar = true;
                for (int col = 0; col < bmp.Width; col++)
                {
                    if (bmp.GetPixel(col, startSearchingAt).GetBrightness() < 1f)
                        foundChar = false;
                }
                if (foundChar) searching = false;
            }
            // Reaching startSearchTo, whether no white row was found or that row itself was white,
            // falls back to the full window, so the caller never gets a zero-height tile from a
            // positive window.
            if (startSearchingAt == startSearchTo) startSearchingAt = startSearchFrom;

            return startSearchingAt;
        }
    }
}
