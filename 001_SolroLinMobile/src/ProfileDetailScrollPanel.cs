/*
 * Shows one person's profile as a vertically scrolling page. The page is drawn once into an
 * offscreen bitmap, and later paints only copy that bitmap, shifted by ScrollTop. Setting User
 * resets the cache and scroll position and picks the photo and degree icon; Paint calls
 * DrawProfile when no bitmap is cached, and Resize drops the cache. DrawProfile stacks the
 * sections through DrawString, DrawBoxedString, DrawPosition and DrawEducation, each taking the
 * current y and returning the next. Up and Down keys scroll by a quarter of the view height.
 */
using LinkedService.Mobile.ServiceEntities;
using TouchUI.System.Mobile.Mvc;
using SolroLin.Mobile.Properties;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;

namespace SolroLin.Mobile
{
    class ProfileDetailScrollPanel : TouchUI.ScrollPanel
    {
        #region ImageDimensions

        /// <summary>
        /// Fixed at type initialization from the screen factor; with factor 2 these are 100, 4 and
        /// 20 pixels. ImageSize is both the photo's side and the left indent of the name and
        /// headline.
        /// </summary>
        public static int ImageSize = 50 * Common.Instance.ScreenFactor;
        public static int Spacing = 2 * Common.Instance.ScreenFactor;
        public static int HSpacing = 10 * Common.Instance.ScreenFactor;
        #endregion

        #region fields

        private Bitmap _image;
        private Bitmap _distanceImage;

        private Bitmap bmpOffscreen;
        /// <summary>
        /// While true, DrawProfile discards the bitmap after drawing, so the next Paint draws again
        /// into a bitmap sized by the height measured in the first pass.
        /// </summary>
        private bool _firstTimeDrawing=true;

        private Color boxBackground     = Color.White;
        private Color boxBorder         = Color.DarkGray;
        private Color profileBackground = Color.White;
        #endregion

        #region images
        /// <summary>
        /// currentImage stays between 0 and 1; Right and Left step it and set the animation fields
        /// with a sign matching the direction.
        /// </summary>
        int currentImage = 0;
        int animationOffset = 0;
        int animationLeft = 0;
        #endregion

        #region CTor
        
        public ProfileDetailScrollPanel()
        {
            ScreenFactor = Common.Instance.ScreenFactor;
            Rectangle = Common.Instance.ClientRectangle;
            // Starting page height in pixels; the first offscreen bitmap is allocated at this
            // height before any content is measured.
            ScrollHeight = 600 * ScreenFactor;
        }
        #endregion

        private Person _person;
        /// <summary>
        /// Setter only, and it needs a non-null person. Clearing the cached bitmap and resetting
        /// ScrollTop to 0 make the next Paint lay out the new person from the top.
        /// </summary>
        public Person User
        {
            set 
            {
                _person = value;
                if (bmpOffscreen!=null)
                    bmpOffscreen.Dispose();
                bmpOffscreen = null;
                _firstTimeDrawing = true;
                ScrollTop = 0;

                if (!String.IsNullOrEmpty(_person.PictureUrl))
                    _image = LinkedService.Mobile.ProfileImageLoader.LoadPicture(_person.PictureUrl);
                else
                {
                    _image = Resources.icon_no_photo_40x40;
                }
                
                _distanceImage = null;

                // Distances 1, 2 and 3 each pick a degree icon; any other distance leaves none,
                // which later shows the out-of-network label. The current user's icon replaces any
                // of these.
                if (_person.Distance == 1)
                {
                    _distanceImage = Resources.icon_degree_1;
                }
                if (_person.Distance == 2)
                {
                    _distanceImage = Resources.icon_degree_2;
                }
                if (_person.Distance == 3)
                {
                    _distanceImage = Resources.icon_degree_3;
                }

                if (_person.Id == ApplicationManager.Configuration.GetItem<string>("CurrentUser"))
                {
                    _distanceImage = Resources.icon_you;
                }
            } 
        }

        #region drawProfile

        private void DrawProfile(Graphics g)
        {            
            bool failed = false;
            bool valid = false;
            // Unscaled fallback height. The first allocation uses the current ScrollHeight; each
            // OutOfMemoryException lowers this by 50 and retries at it times the screen factor, so
            // with factor 2 the retries ask for 1200, 1100, 1000 pixels and so on.
            int scrollHeight = 650;
            do
            {
                try
                {
                    bmpOffscreen = new Bitmap(TouchUI.System.Mobile.Mvc.Common.Instance.PaintBitmap.Width, ScrollHeight);
                    valid = true;
                }
                catch (OutOfMemoryException)
                {
                    scrollHeight -= 50;
                    ScrollHeight = scrollHeight * ScreenFactor;
                    // After any failed allocation, the Associations, Honors and Education sections
                    // are left out of this pass.
                    failed = true;
                    valid = false;
                }
            }
            while(!valid);
            
            Graphics gx = Graphics.FromImage(bmpOffscreen);
            gx.Clear(profileBackground);

            if (_image != null)
            {
                // The photo is drawn ImageSize square at the panel's top-left corner, scaled from
                // the whole source image.
                gx.DrawImage(_image,
                                new Rectangle(Rectangle.Left, Rectangle.Top, ImageSize, ImageSize),
                                new Rectangle(0, 0, _image.Width, _image.Height),
                                GraphicsUnit.Pixel);
            }
            
            int top=0;

            // The degree icon is right-aligned with a 16-unit margin scaled by the screen factor;
            // the name and headline start ImageSize to the right, so they clear the photo.
            if (_distanceImage!=null) gx.DrawImage(_distanceImage, Rectangle.Width - 16 * ScreenFactor - _distanceImage.Width, top);
            top = DrawString(gx, top, ImageSize,
                    _person.Name,
                    Common.Instance.SubFont,
                    Common.Instance.FontBrush)
                + Spacing;


            if (!String.IsNullOrEmpty(_person.Headline))
            {
                top = DrawString(gx, top + Spacing, ImageSize,
                        _person.Headline,
                        Common.Instance.SubFont,
                        Common.Instance.FontBrush);
            }
            // No degree icon means the out-of-network label, right-aligned below the headline.
            if (_distanceImage==null)
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.OutOfNetwork,
                    Common.Instance.SmallFont,
                    Common.Instance.GrayBrush,
                    new StringFormat { Alignment = StringAlignment.Far,  LineAlignment = StringAlignment.Far });
            }
            // Moves the sections below the photo when the name block ended above the photo's
            // bottom; with factor 1 a top of 48 becomes 60, while 52 is kept.
            if (top < ImageSize) top = ImageSize + HSpacing;
            // Each text section below draws a right-aligned label and then its text in a dashed
            // rounded box, and is skipped when the text is null or empty.
            if (!String.IsNullOrEmpty(_person.CurrentStatus))
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.ProfileStatus,
                    Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                top = DrawBoxedString(gx, top, 0,
                    _person.CurrentStatus,
                    Common.Instance.SmallFont);
            }
            if (!String.IsNullOrEmpty(_person.Specialties))
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.ProfileSpecialties,
                    Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                top = DrawBoxedString(gx, top, 0,
                    _person.Specialties,
                    Common.Instance.SmallFont);
            }
            if (!String.IsNullOrEmpty(_person.Summary))
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.ProfileSummary,               
                    Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                top = DrawBoxedString(gx, top, 0,
                    _person.Summary ,
                    Common.Instance.SmallFont);
            }
            if (!String.IsNullOrEmpty(_person.Associations) && !failed)
            {
                top = DrawString(gx, top, 0,
                  Properties.Strings.Associations,
                  Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                top = DrawBoxedString(gx, top, 0,
                    _person.Associations,
                    Common.Instance.SmallFont);
            }
            if (!String.IsNullOrEmpty(_person.Honors) && !failed)
            {
                top = DrawString(gx, top, 0,
                  Properties.Strings.Honors,
                  Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                top = DrawBoxedString(gx, top, 0,
                    _person.Honors,
                    Common.Instance.SmallFont);
            }
            if (_person.Positions != null)
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.ProfileExperience,
                    Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                foreach (Position p in _person.Positions)
                {
                    int position = top;
                    // Each entry is drawn twice: the first pass only finds its height, the box is
                    // then filled over it, and the second pass draws the text on top of the box.
                    top = DrawPosition(gx, position, 0, p);
                    DrawBox(gx, position, 0, top - position);
                    top = DrawPosition(gx, position, 0, p);
                    top += HSpacing;
                }
            }
            if (_person.Educations != null && !failed)
            {
                top = DrawString(gx, top, 0,
                    Properties.Strings.ProfileEducation,
                    Common.Instance.SmallFont,
                    Common.Instance.HeadBrush,
                    new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Far });

                foreach (Education p in _person.Educations)
                {
                    int position = top;
                    top = DrawEducation(gx, position, 0, p);
                    DrawBox(gx, position, 0, top - position);
                    top = DrawEducation(gx, position, 0, p);
                    top += HSpacing;
                }
            }
            
            gx.Dispose();
            // The measured content height becomes the scroll height, which sets the size of the
            // next bitmap and the Down-key limit.
            ScrollHeight = top;
            // KeyUp keeps ScrollTop at or below 0, so drawing the bitmap at that y shifts the
            // content up as the page scrolls down.
            g.DrawImage(bmpOffscreen,
                        0, ScrollTop,
                        new Rectangle(0, 0, bmpOffscreen.Width, ScrollHeight),
                        GraphicsUnit.Pixel);

            // Only the first pass after a new person or a resize discards the bitmap; the next
            // Paint redraws into one sized to the measured height and keeps it.
            if (_firstTimeDrawing)
            {
                bmpOffscreen.Dispose();
                bmpOffscreen = null;
                _firstTimeDrawing=false;
            }
        }
        #endregion
               
        #region draw each position

        private int DrawEducation(Graphics gx, int top, int left, Education edu)
        {
            string s = string.Empty;

            // Display the dates

            if (edu.StartDate!=null)
            {       
                // Month 0 gives no month name, and names come from the current culture. In an
                // English culture, a start of month 3, 2005 and an end of month 6, 2009 yield
                // March 2005 - June 2009; a current entry ends with ProfilePresent instead.
                string monthName = edu.StartDate.Month != 0
                    ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(edu.StartDate.Month) 
                    : string.Empty;
              
                s = string.Format("{0} - {1}",
                   edu.StartDate != null ? monthName + " " + edu.StartDate.Year : "       ",
                   edu.IsCurrent
                        ? Properties.Strings.ProfilePresent
                        : (edu.EndDate.Month != 0
                            ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(edu.EndDate.Month)
                            : string.Empty) + " " + edu.EndDate.Year);
            }

            if (!String.IsNullOrEmpty(edu.SchoolName))
                top = DrawString(gx, top, left,
                    edu.SchoolName,
                    Common.Instance.SubFont,
                    Common.Instance.FontBrush);

            if (!String.IsNullOrEmpty(edu.FieldOfStudy))
                top = DrawString(gx, top, left,
                    edu.FieldOfStudy,
                    Common.Instance.SmallFont,
                    Common.Instance.BlueBrush);

            top = DrawString(gx, top, left,
                s,
                Common.Instance.SmallFont,
                Common.Instance.GrayBrush);

            if (!String.IsNullOrEmpty(edu.Degree))
                top = DrawString(gx, top, left,
                    edu.Degree,
                    Common.Instance.SmallFont,
                    Common.Instance.FontBrush);

            if (!String.IsNullOrEmpty(edu.Notes))
                top = DrawString(gx, top, left,
                    edu.Notes,
                    Common.Instance.SmallFont,
                    Common.Instance.FontBrush);

            if (!String.IsNullOrEmpty(edu.Activities))
                top = DrawString(gx, top, left,
                    edu.Activities,
                    Common.Instance.SmallFont,
                    Common.Instance.FontBrush);

            return top;
        }
        private int DrawPosition(Graphics gx, int top, int left, Position p)
        {
            string s = string.Empty;

            // Display the dates

            if (p.StartDate!=null)
            {
                string monthName = p.StartDate.Month != 0
                    ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(p.StartDate.Month) 
                    : string.Empty;
              
                s = string.Format("{0} - {1}",
                    p.StartDate != null ? monthName + " " + p.StartDate.Year : "       ",
                    p.IsCurrent
                        ? Properties.Strings.ProfilePresent
                        : (p.EndDate.Month != 0
                            ? System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(p.EndDate.Month)
                            : string.Empty) + " " + p.EndDate.Year);
            }

            // With both title and company, the title comes first and the company follows in the
            // blue brush. With only one, the company uses the sub font and the title the small
            // font, both in the normal brush.
            if (p.Company != null && !String.IsNullOrEmpty(p.Title))
            {
                // Company and Position known
                top = DrawString(gx, top, left,
                    string.Format("{0}", p.Title),
                    Common.Instance.SubFont,
                    Common.Instance.FontBrush);

                top = DrawString(gx, top, left,
                    p.Company.Name,
                    Common.Instance.SubFont,
                    Common.Instance.BlueBrush);
            }
            else
            {
                // Oops ...only one is known
                if (p.Company != null)
                    top = DrawString(gx, top, left,
                        p.Company.Name,
                        Common.Instance.SubFont,
                        Common.Instance.FontBrush);
               
                if (!String.IsNullOrEmpty(p.Title))
                    top = DrawString(gx, top, left,
                        p.Title,
                        Common.Instance.SmallFont,
                        Common.Instance.FontBrush);
            }
                       
            top = DrawString(gx, top, left,
                s,
                Common.Instance.SmallFont,
                Common.Instance.GrayBrush);

            if (!String.IsNullOrEmpty(p.Summary))
                top = DrawString(gx, top, left,
                    p.Summary,
                    Common.Instance.SmallFont,
                    Common.Instance.FontBrush);

            return top;
        }
        #endregion

        #region SCrolPanel Overrides
        public override void Resize(Rectangle r)
        {
            // Dropping the cache and setting the first-time flag make the next two paints lay out
            // the profile again at the new width.
            base.Resize(r);
            this.Rectangle = r;
            _firstTimeDrawing = true;
            if (bmpOffscreen!=null)
                bmpOffscreen.Dispose();

            bmpOffscreen= null;
        }
        #endregion

        #region Paint override
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            // No cached bitmap means a layout pass is needed; DrawProfile both builds the bitmap
            // and paints it.
            if (bmpOffscreen==null)
            {
                DrawProfile(g);
                return;
            }
            g.DrawImage(bmpOffscreen,
                        0, ScrollTop,
                        new Rectangle(0, 0, bmpOffscreen.Width, ScrollHeight),
                        GraphicsUnit.Pixel);
        }
        #endregion

        #region DrawBoxedString
        private int DrawBoxedString(Graphics g, int top, int left, string s, Font f)
        {
            // b is the box, spanning the width inset by Spacing on each side. r is the text area,
            // indented by HSpacing plus left and narrowed by 16 scaled units plus left, so the
            // text sits inside the box.
            RectangleF b = new RectangleF(Rectangle.Left + Spacing + left, Rectangle.Top + top, Rectangle.Width - (Spacing * 2), ScrollHeight);
            RectangleF r = new RectangleF(Rectangle.Left + HSpacing + left, Rectangle.Top + top, Rectangle.Width - (16 * ScreenFactor) - (left), ScrollHeight);
            Size measure = GraphicsExtensions.MeasureString(g, s, f, r);  
            // Short text gets a minimum box height: a measured height of 18 becomes 30, while
            // heights of 24 to 29 are kept.
            if (measure.Height < 24) measure.Height = 30;
            
            // The box is filled before the string is drawn, so the text shows on top; the 24 by 24
            // corner size is not scaled.
            using (Pen pen = new Pen(boxBorder) { DashStyle = DashStyle.Dash })
                GraphicsExtensions.DrawRoundedRectangle(
                     g, pen, boxBackground,
                     new Rectangle((int)b.Left, (int)b.Top, (int)b.Width, measure.Height),
                     new Size(24, 24));

            g.DrawString(s, f,
                Common.Instance.FontBrush,
                r, new StringFormat());

            // The next y is below the box plus HSpacing; with factor 1, a 40-pixel box at top 100
            // returns 150.
            top += measure.Height + HSpacing;

            return top;
        }
 
        #endregion

        private void DrawBox(Graphics g, int top, int left, int height)
        {
            RectangleF b = new RectangleF(Rectangle.Left + Spacing + left, Rectangle.Top + top, Rectangle.Width - (Spacing * 2), ScrollHeight);

            // height includes the trailing Spacing that DrawString adds, so subtracting it ends
            // the box at the bottom of the last line.
            int measure = height - (Spacing);
            
            using (Pen pen = new Pen(boxBorder) { DashStyle = DashStyle.Dash })
                GraphicsExtensions.DrawRoundedRectangle(
                     g, pen, boxBackground,
                     new Rectangle((int)b.Left, (int)b.Top, (int)b.Width, measure),
                     new Size(24, 24));
        }
        #region DrawString

        private int DrawString(Graphics g, int top, int left, string s, Font f, Brush fontBrush)
        {
            return DrawString(g, top, left, s, f, fontBrush, new StringFormat());

        }
        private int DrawString(Graphics g, int top, int left, string s, Font f, Brush fontBrush, StringFormat format)
        {
            // Measures within the available width and a height of ScrollHeight, then trims the
            // rectangle to the measured height, so Far line alignment works within the text's own
            // block. With factor 1, top 0 and a 20-pixel string, it returns 22.
            RectangleF r = new RectangleF(Rectangle.Left + HSpacing + left, Rectangle.Top + top, Rectangle.Width - (16 * ScreenFactor) - (left), ScrollHeight);
            Size measure = GraphicsExtensions.MeasureString(g, s, f, r); 
            r.Height = measure.Height;

            g.DrawString(s, f, fontBrush, r, format);
            top += measure.Height + Spacing;
            return top;
        }
        #endregion

        #region MouseEvents
        public override void MouseUp(Point p)
        {

            base.MouseUp(p);
        }
        public override void KeyUp(KeyEventArgs e)
        {
            base.KeyUp(e);
            // Up moves the view a quarter of its height toward the top and stops at 0; with a
            // 320-pixel view, each press moves 80 pixels.
            if (e.KeyCode == Keys.Up)
            {
                ScrollTop += Rectangle.Height / 4;
                if (ScrollTop > 0) ScrollTop = 0;
            }
            else if (e.KeyCode == Keys.Down)
            {
                // Example: view height 320, Top 0 and ScrollHeight 1000 give steps of 80 and a
                // lowest ScrollTop of -680.
                ScrollTop -= Rectangle.Height / 4;
                // Down stops where the content bottom meets the view bottom, and at 0 for content
                // shorter than the view.
                if (ScrollTop < (Rectangle.Height - Rectangle.Top - ScrollHeight)) ScrollTop = Rectangle.Height - Rectangle.Top - ScrollHeight;
                if (ScrollTop > 0) ScrollTop = 0;
            }
            else if (e.KeyCode == Keys.Right && currentImage < 1)
            {                
                animationOffset = Rectangle.Width / 4;
                animationLeft = Rectangle.Width;                
                currentImage++;
            }
            else if (e.KeyCode == Keys.Left && currentImage > 0)
            {
                animationOffset = -Rectangle.Width / 4;
                animationLeft = -Rectangle.Width;
                currentImage--;
            }
            // Every key is marked handled, including ones that change nothing here.
            e.Handled = true;

        }
        #endregion     

    }
}
