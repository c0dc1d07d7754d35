/*
 * Draws entries of the update feed as scroll-list rows. UpdateListItem holds one update, starts
 * loading the person's picture, and its Paint draws the person's name in bold. Each subclass calls
 * the base Paint and then draws its own text starting at drawfrom, the offset left by the previous
 * DrawString. Row height grows as text is drawn, so it reflects the content only after Paint has
 * run. Some subclasses also collect a People set of the people involved, or make the job poster
 * the update's person.
 */
using TouchUI;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LinkedService.Mobile;
using LinkedService.Mobile.ServiceEntities;
using SolroLin.Mobile.Properties;
using TouchUI.System.Mobile.Mvc;
using System.Collections.ObjectModel;

namespace SolroLin.Mobile
{
    public class UpdateListItem : ScrollListItem
    {
        /// <summary>
        /// Sizes scale with the screen factor; e.g. a minimum item height of 20 at factor 2 gives
        /// 40 pixels for both the row height and the picture size.
        /// </summary>
        public static int ItemHeight = Common.Instance.MinimumItemHeight * Common.Instance.ScreenFactor;
        protected static int ImageSize = Common.Instance.MinimumItemHeight * Common.Instance.ScreenFactor;
        protected static int Spacing = 2 * Common.Instance.ScreenFactor;
        protected static int HSpacing = 10 * Common.Instance.ScreenFactor;

        protected Update update { get; set; }
        protected bool NeedsPicture { get; set; }
        
        bool LoadImage = true;
        ProfileImage pImage;
        int row;
        /// <summary>
        /// Vertical offset just below the last text drawn, relative to the row top; DrawString
        /// updates it, and subclass Paint methods pass it back in so their text lands under the
        /// name.
        /// </summary>
        protected int drawfrom;
        /// <summary>
        /// Picture width reserved left of the text; Paint sets it to zero when no picture is
        /// needed, so the text then starts at the left spacing.
        /// </summary>
        int curImageSize = ImageSize;

        public UpdateListItem(int row, Update update)
        {
            this.row = row+1;
            this.update = update;
            ScreenFactor = Common.Instance.ScreenFactor;
            // A placeholder marked not loaded keeps pImage non-null when there is no person or
            // picture URL, so Paint can read Loaded and PictureUrl without a null check.
            pImage = new ProfileImage { Loaded = false };
            if (update.UpdateContent != null && update.UpdateContent.Person != null && LoadImage && !string.IsNullOrEmpty(update.UpdateContent.Person.PictureUrl))
            {
                pImage = ProfileImageLoader.Instance.Create(update.UpdateContent.Person.PictureUrl);
            }
            
            if(update.UpdateContent != null && update.UpdateContent.Person != null)
            {
                // ContainedItem is set only when the update has a person; JobPostingUpdateListItem
                // may replace it with the job poster.
                ContainedItem = update.UpdateContent.Person;
            }
        }

        public People People { get; protected set; }

        public string Id
        {
            get
            {
                // Returns an empty string when the update has no person; UpdateContent itself is
                // read without a null check.
                if(update.UpdateContent.Person == null)
                {
                    return string.Empty;
                }
                return update.UpdateContent.Person.Id;
            }
        }

        public int Distance
        { 
            get { return 1; } 
        }


        /// <summary>
        /// Draws text in a rectangle right of the picture area and returns the offset below it. The
        /// measured height of the wrapped text plus Spacing moves top down, and drawfrom and Height
        /// follow it, so each call grows the row. For example, top 0, a measured text height of 14
        /// and Spacing 2 give 16, and a row height of 21.
        /// </summary>
        protected int DrawString(Graphics g, int top, int left, string s, Font f, Brush defBrush)
        {
            Brush b = Selected ? Common.Instance.HighTextBrush : defBrush;

            RectangleF r;
                // The width removes the left spacing, a right margin of 16 scaled pixels, the
                // indent and the picture width, so wrapped text stays inside the row.
                r = new RectangleF(Rectangle.Left + HSpacing + curImageSize + left, Rectangle.Top + 8 + top, Rectangle.Width - HSpacing - 16*ScreenFactor - left - curImageSize, ItemHeight);


            var size = g.MeasureString(s, f, r);
            g.DrawString(s, f, b, r, new StringFormat());

            top += (int)size.Height + Spacing;
            
            drawfrom = top;
            Height = drawfrom + 5;
            
            return top;
        }

        protected int DrawString(Graphics g, int top, int left, string s, Font f)
        {
            return DrawString(g, top, left, s, f, Common.Instance.FontBrush);
        }

        public override void Paint(Graphics g)
        {            
            // Picture space is reserved only for items that set NeedsPicture and only when the
            // loader supplied a URL; all other items draw their text from the left.
            if(!(string.IsNullOrEmpty(pImage.PictureUrl)) && NeedsPicture)
            {
                curImageSize = ImageSize; 
            } else {
                curImageSize = 0; 
            }

            Pen p = Selected ? Common.Instance.HighTextPen2 : Common.Instance.Pen2;

            Color c = Selected ? SystemColors.Highlight : Color.White;
            
            // The picture is drawn only once it has loaded, scaled from its full size to an
            // ImageSize square at the row's top-left corner.
            if(pImage.Loaded && NeedsPicture)
            {
               g.DrawImage(pImage.Picture, new Rectangle(Rectangle.Left, Rectangle.Top, ImageSize, ImageSize), new Rectangle(0, 0, pImage.Picture.Width, pImage.Picture.Height), GraphicsUnit.Pixel);
            }
            
            // The name is cut to one line in this width, which matches the text rectangle
            // DrawString uses with an indent of 0.
            var desiredWidth = Rectangle.Width - HSpacing - curImageSize - 16 * ScreenFactor;            
            string s;

            // Without a person no name is drawn and drawfrom keeps whatever value it already had.
            if (update.UpdateContent != null && update.UpdateContent.Person != null)
            {                
                s = Common.Instance.TruncateOneLine(g, update.UpdateContent.Person.Name, Common.Instance.SmallBoldFont, desiredWidth);
                DrawString(g, 0, 0, s, Common.Instance.SmallBoldFont, Common.Instance.BlueBrush);
                
            }
        }
    }

    public class ConnectionUpdateListItem : UpdateListItem
    {
        public ConnectionUpdateListItem(int row, Update update)
            : base(row, update)
        {
            // People lists the update's person first, then each of that person's connections.
            if (update.UpdateContent.Person != null && update.UpdateContent.Person.Connections != null)
            {
                People = new People { Items = new Collection<Person>() };
                People.Items.Add(update.UpdateContent.Person);
                foreach (var p in update.UpdateContent.Person.Connections.Items)
                {
                    People.Items.Add(p);
                }
            }
        }

        public override void Paint(Graphics g)
        {
            base.Paint(g);
            var toPeople = string.Empty;
            var connections = new List<string>();
            // Assumes the person exists; the connection list and its items may be null.
            if (update.UpdateContent.Person.Connections != null && update.UpdateContent.Person.Connections.Items != null)
            {
                foreach (var item in update.UpdateContent.Person.Connections.Items)
                {
                    connections.Add(item.Name);
                }

                // The last comma is replaced by Strings.And with a leading space, so "Ann, Bob,
                // Cy" becomes "Ann, Bob" then the joining word then "Cy"; a single name has no
                // comma and stays unchanged.
                toPeople = string.Join(", ", connections.ToArray());
                var lastComma = toPeople.LastIndexOf(",");
                if (lastComma != -1)
                {
                    toPeople = toPeople.Remove(lastComma, 1);
                    toPeople = toPeople.Insert(lastComma, string.Format(" {0}", Strings.And));
                }
            }
            // With no connection list the format receives an empty list of names.
            DrawString(g, drawfrom, 0, string.Format(Strings.ConnectedToUpdate, toPeople), Common.Instance.SmallFont);
        }
    }

    public class StatusUpdateListItem : UpdateListItem
    {
        public StatusUpdateListItem(int row, Update update)
            : base(row, update)
        {
            
        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            // A person is read without a null check; a null status formats to an empty string.
            var status = update.UpdateContent.Person.CurrentStatus;
            
            DrawString(g, drawfrom, 0, string.Format("{0}", status), Common.Instance.SmallFont);
        }
    }

    public class ProfessionUpdateListItem : UpdateListItem
    {
        public ProfessionUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            var headline = string.Empty;
            // The first position's title is used; the person's headline takes over when there are
            // no positions or that title is empty.
            if (update.UpdateContent.Person.Positions != null && update.UpdateContent.Person.Positions.Count > 0)
            {
                headline = update.UpdateContent.Person.Positions[0].Title;
            }
            if (string.IsNullOrEmpty(headline))
            {
                headline = update.UpdateContent.Person.Headline;
            }
            DrawString(g, drawfrom, 0, string.Format(Strings.PositionsUpdate, headline), Common.Instance.SmallFont);
        }
    }

    public class GroupUpdateListItem : UpdateListItem
    {
        public GroupUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            string groupName = string.Empty;
            // Only the first member group is named; with none, the format receives an empty name.
            if (update.UpdateContent.Person.MemberGroups != null && update.UpdateContent.Person.MemberGroups.Count > 0)
            {
                groupName = update.UpdateContent.Person.MemberGroups[0].Name;
            }
            DrawString(g, drawfrom, 0, string.Format(Strings.GroupUpdate, groupName), Common.Instance.SmallFont);
        }
    }

    public class ProfileUpdateListItem : UpdateListItem
    {
        public ProfileUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);

            DrawString(g, drawfrom, 0, Strings.ProfileUpdate, Common.Instance.SmallFont);
        }
    }

    public class PictureUpdateListItem : UpdateListItem
    {
        public PictureUpdateListItem(int row, Update update)
            : base(row, update)
        {
            // Only this item type sets NeedsPicture, so it alone reserves picture space and draws
            // the loaded picture.
            NeedsPicture = true;
        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            DrawString(g, drawfrom, 0, Strings.PictureUpdate, Common.Instance.SmallFont);
            // Make sure the picture is big enough
            if (Height < ImageSize)
            {
                // The text may leave Height smaller than the picture, so it is raised to the
                // picture size plus the same 5-pixel margin DrawString adds.
                Height = ImageSize + 5;
            }
        }
    }

    public class NewConnectionUpdateListItem : UpdateListItem
    {
        public NewConnectionUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);

            DrawString(g, drawfrom, 0, Strings.ConnectionUpdate, Common.Instance.SmallFont);
        }
    }

    public class OtherUpdateListItem : UpdateListItem
    {
        public OtherUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            // Update types without their own item show their raw UpdateType inside the format
            // text.
            DrawString(g, drawfrom, 0, string.Format(Strings.OtherUpdate, update.UpdateType), Common.Instance.SmallFont);
        }
    }

    public class ApplicationUpdateListItem : UpdateListItem
    {
        public ApplicationUpdateListItem(int row, Update update)
            : base(row, update)
        {

        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            Activity activity = null;
            // Only the first activity is shown, with HTML removed by HtmlStripper; with no
            // activity only the name is drawn.
            if (update.UpdateContent.Person.Activities != null && update.UpdateContent.Person.Activities.Count > 0)
            {
                activity = update.UpdateContent.Person.Activities[0];
            }
            if (activity != null)
            {
                DrawString(g, drawfrom, 0, HtmlStripper.Strip(activity.Body), Common.Instance.SmallFont);
            }
        }
    }

    public class RecommendationUpdateListItem : UpdateListItem
    {
        public RecommendationUpdateListItem(int row, Update update)
            : base(row, update)
        {
            // Received recommendations take precedence: People then holds the person and each
            // recommender. Only when there are none are given recommendations used, adding each
            // recommendee, even if that list is empty.
            if (update.UpdateContent.Person != null && update.UpdateContent.Person.ReceivedRecommendations != null && update.UpdateContent.Person.ReceivedRecommendations.Count > 0)
            {
                People = new People { Items = new Collection<Person>() };
                People.Items.Add(update.UpdateContent.Person);
                foreach (var p in update.UpdateContent.Person.ReceivedRecommendations)
                {
                    People.Items.Add(p.Recommender);
                }
            }
            else if(update.UpdateContent.Person != null && update.UpdateContent.Person.GivenRecommendations != null)
            {
                People = new People { Items = new Collection<Person>() };
                People.Items.Add(update.UpdateContent.Person);
                foreach (var p in update.UpdateContent.Person.GivenRecommendations)
                {
                    People.Items.Add(p.Recommendee);
                }
            }
        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            if (update.UpdateContent.Person == null)
                return;
            // When both kinds exist both lines are drawn; the first DrawString moves drawfrom, so
            // the given-recommendation text lands below the received one.
            if (update.UpdateContent.Person.ReceivedRecommendations != null && update.UpdateContent.Person.ReceivedRecommendations.Count > 0 && update.UpdateContent.Person.ReceivedRecommendations[0].Recommender != null)
            {
                DrawString(g, drawfrom, 0, string.Format(Strings.RecommendationUpdate, update.UpdateContent.Person.ReceivedRecommendations[0].Recommender.Name, update.UpdateContent.Person.ReceivedRecommendations[0].Snippet), Common.Instance.SmallFont);
            }
            if (update.UpdateContent.Person.GivenRecommendations != null && update.UpdateContent.Person.GivenRecommendations.Count > 0 && update.UpdateContent.Person.GivenRecommendations[0].Recommendee != null)
            {
                DrawString(g, drawfrom, 0, string.Format(Strings.RecommendationUpdateGiven, update.UpdateContent.Person.GivenRecommendations[0].Recommendee.Name, update.UpdateContent.Person.GivenRecommendations[0].Snippet), Common.Instance.SmallFont);
            }
        }
    }

    public class JobPostingUpdateListItem : UpdateListItem
    {
        public JobPostingUpdateListItem(int row, Update update)
            : base(row, update)
        {
            // This runs after the base constructor, so the picture was already chosen from the
            // original person. The poster becomes the contained item and the update's person, and
            // later Id and Paint calls read the poster. This writes into the update object itself.
            if(update.UpdateContent.Job != null && update.UpdateContent.Job.Poster != null)
            {
                ContainedItem = update.UpdateContent.Job.Poster;
                update.UpdateContent.Person = update.UpdateContent.Job.Poster;
            }
        }
        public override void Paint(Graphics g)
        {
            base.Paint(g);
            // The job text is drawn only when the job, its position and that position's company
            // are all present.
            if(update.UpdateContent.Job != null && update.UpdateContent.Job.Position != null && update.UpdateContent.Job.Position.Company != null)
            {
                DrawString(g, drawfrom, 0, string.Format(Strings.JobPostUpdate, update.UpdateContent.Job.Position.Title, update.UpdateContent.Job.Position.Company.Name), Common.Instance.SmallFont);
            }
        }
    }
}
