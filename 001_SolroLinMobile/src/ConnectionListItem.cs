/*
 * Paints one row of a people list: the person's picture at the left, and beside it the name in
 * bold over the headline, each cut to one line. The row keeps the Person as its contained item and
 * exposes its Id and Distance. The picture comes from the profile image loader when the person has
 * a URL; otherwise a built-in placeholder is used.
 */
using TouchUI;
using LinkedService.Mobile.ServiceEntities;
using System.Drawing;
using TouchUI.System.Mobile.Mvc;
using System.Security.Permissions;

namespace SolroLin.Mobile
{
    public class ConnectionListItem : ScrollListItem
    {
        /// <summary>
        /// These shared sizes are scaled by the screen factor once, when the class is first used; a
        /// factor of 2 turns the 10 pixel gap into 20.
        /// </summary>
        public static int ItemHeight = Common.Instance.MinimumItemHeight * Common.Instance.ScreenFactor;
        public static int ImageSize = Common.Instance.MinimumItemHeight * Common.Instance.ScreenFactor;
        public static int Spacing = 2 * Common.Instance.ScreenFactor;
        public static int HSpacing = 10 * Common.Instance.ScreenFactor;
                
        private int row;
        private Person person;
        private LinkedService.Mobile.ProfileImage pImage;
        private bool LoadImage = true;

        public ConnectionListItem(int row, Person person)
        {
            this.row = row + 1;
            this.person = person;
            this.ScreenFactor = Common.Instance.ScreenFactor;
            if (this.LoadImage == true && !string.IsNullOrEmpty(person.PictureUrl))
            {
                this.pImage = LinkedService.Mobile.ProfileImageLoader.Instance.Create(person.PictureUrl);
            }
            else
            {
                // The placeholder is created already marked Loaded, so Paint draws it at once.
                this.pImage = new LinkedService.Mobile.ProfileImage() { Picture = SolroLin.Mobile.Properties.Resources.icon_no_photo_40x40, Loaded = true };
            }
            base.Height = ItemHeight;
            ContainedItem = person;
        }       

        public string Id
        {
            get
            {
                return this.person.Id;
            }
        }

        public int Distance
        {
            get { return this.person.Distance; }
        }

        public override void Paint(Graphics g)
        {           

            Brush brush = this.Selected ? Common.Instance.HighTextBrush : Common.Instance.FontBrush;

            Pen pen = this.Selected ? Common.Instance.HighTextPen2 : Common.Instance.Pen2;

            Color bgcolor = (this.Selected) ? SystemColors.Highlight : Color.White;

            // A picture not yet marked Loaded is skipped, and its square is left empty while the
            // text is still drawn.
            if (this.pImage.Loaded)
            {
                g.DrawImage(this.pImage.Picture, new Rectangle(Rectangle.Left, Rectangle.Top, ImageSize, ImageSize),
                    new Rectangle(0, 0, this.pImage.Picture.Width, this.pImage.Picture.Height), GraphicsUnit.Pixel);
            }

            // The text width leaves room for the picture, the gap and a 16 pixel margin. With a
            // 240 pixel row, factor 1 and a 40 pixel image, it is 240 - 10 - 40 - 16 = 174.
            var width = Rectangle.Width - HSpacing- ImageSize - (16 * base.ScreenFactor);

            var firstLine = Common.Instance.TruncateOneLine(g, person.Name, Common.Instance.SmallBoldFont, width);
            // The second line is placed below the measured height of the first, measured with
            // SmallBoldFont, the font it is drawn in.
            var firstLineMeasure = g.MeasureString(firstLine, Common.Instance.SmallBoldFont).ToSize();

            g.DrawString(firstLine, Common.Instance.SmallBoldFont, brush, Rectangle.Left + (HSpacing+ImageSize), Rectangle.Top + 8);

            var secondLine = Common.Instance.TruncateOneLine(g, person.Headline , Common.Instance.SmallFont, width);
            g.DrawString(secondLine, Common.Instance.SmallFont, brush, Rectangle.Left + (HSpacing+ImageSize),
                Rectangle.Top + firstLineMeasure.Height + 8 + Spacing);
        }

    }
}
