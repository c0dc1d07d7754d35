/*
 * Draws a command bar image stretched across the bottom of the screen and turns a touch on it into
 * a command. The bar's width is split evenly among the Commands strings. MouseDown arms the bar
 * and MouseMove picks the section under the finger. MouseUp records that section, rebuilds the
 * painted image and raises Execute with the command's text. Commands must be set before any touch.
 */
using System;
using System.Windows.Forms;
using TouchUI;
using System.Drawing;
using TouchUI.System.Mobile.Mvc;

namespace SolroLin.Mobile
{
    public class ActionMenu : TouchUI.Control, System.ComponentModel.ISupportInitialize
    {
         private Bitmap _orgImage;
         private Bitmap _selImage;
         /// <summary>
         /// This is the bitmap Paint draws: the original image until a command is chosen, then a
         /// composed bitmap that is replaced on each selection.
         /// </summary>
         private Bitmap _paintImage;
         private int _commandWidth;
         private int _orgCommandWidth;
         private int CurrentBtn = -1;
         private int SelectedBtn = -1;  
        
        private bool handleMouseUp = false;

        public event EventHandler<ExecuteCommandEventArgs> Execute;

        public string[] Commands { private get; set; }
                          

        public Rectangle Bounds { get; private set; }
        public int ImageHeight { get; private set; }

        public ActionMenu()
        {
            ScreenFactor = Common.Instance.ScreenFactor;
            Rectangle = Screen.PrimaryScreen.WorkingArea;
            
            _orgImage = SolroLin.Mobile.Properties.Resources.nbars;
            _selImage = SolroLin.Mobile.Properties.Resources.nbars;
            _commandWidth = this.Rectangle.Width;
            _commandWidth = 320;
            _orgCommandWidth = 320;

            float ratio = (((float)_commandWidth) / ((float)(_orgImage.Size.Width))) * Rectangle.Width;
            // The bar's height keeps the image's aspect ratio at screen width: a 320 by 40 image
            // on a 240 pixel wide screen gives 240 * 40 / 320 = 30.
            Common.Instance.AdjustBottomHeigth = (this.Rectangle.Width * _orgImage.Size.Height) / _orgImage.Size.Width;

            // Touches are measured against this scaled width, while Create splits the image by the
            // unscaled 320. With a 320 wide image on a 480 wide screen and 4 commands, touch
            // sections are 120 pixels and image sections are 80.
            _commandWidth = (int)ratio;
            
            _paintImage = _orgImage;
            
            Bounds = new Rectangle(Rectangle.Left, Rectangle.Height - Common.Instance.AdjustBottomHeigth, Rectangle.Width, Common.Instance.AdjustBottomHeigth);

        }

        public override void Paint(System.Drawing.Graphics g)
        {            
            g.DrawImage(_paintImage, new Rectangle(Rectangle.Left , Rectangle.Height - Common.Instance.AdjustBottomHeigth, Rectangle.Width, Common.Instance.AdjustBottomHeigth),
                         new Rectangle(0, 0,_paintImage.Width, _paintImage.Height), GraphicsUnit.Pixel);                      
        }

        public override void MouseDown(Point p)
        {           
            handleMouseUp = true;
        }

        public override void MouseMove(Point p)
        {
            int width = _commandWidth / Commands.Length;
            // Integer division maps X to a section, so X = 250 with 120 pixel sections gives index
            // 2.
            CurrentBtn = p.X / width;
            // The index can only reach the count at the right edge; it then falls back to the
            // last selection.
            if (CurrentBtn >= Commands.Length) CurrentBtn = SelectedBtn;
        }

        public override void MouseUp(Point p)
        {
            if (handleMouseUp != true) return;
            // CurrentBtn stays -1 until a move lands on a section, or after it falls back to an
            // unset selection; such a release is ignored.
            if (CurrentBtn == -1) return;
            SelectedBtn = CurrentBtn;
            // _orgImage is the source for every rebuild, so only an earlier composed bitmap is
            // disposed.
            if (_paintImage != _orgImage) _paintImage.Dispose();
            _paintImage = Create(_orgImage, _selImage);
            handleMouseUp = false;
            if (Execute != null) Execute(this, new ExecuteCommandEventArgs { CommandText = Commands[SelectedBtn] });
        }

        private Bitmap Create(Bitmap srcBitmap, Bitmap selBitmap)
        {
            Bitmap dstBitmap = new Bitmap(srcBitmap.Width, srcBitmap.Height);
            Graphics g = Graphics.FromImage(dstBitmap);
            g.DrawImage(srcBitmap, 0, 0, new Rectangle(0, 0, srcBitmap.Width, srcBitmap.Height), GraphicsUnit.Pixel);

            int sectionwidth = _orgCommandWidth / Commands.Length;
            // The same rectangle is the source area in selBitmap and is drawn at the same X, so
            // only the chosen section differs from the original.
            Rectangle destRect = new Rectangle(sectionwidth * SelectedBtn, 0, sectionwidth, srcBitmap.Height);

            g.DrawImage(selBitmap, sectionwidth * SelectedBtn, 0, destRect, GraphicsUnit.Pixel);

            g.Dispose();
            
            return dstBitmap;
        }
        
        #region ISupportInitialize Members

        public void BeginInit()
        {
             }

        public void EndInit()
        {
             }

        #endregion
    }   
}
