/*
 * Displays an image with mouse-wheel zoom and left-button drag to pan, using the transform scale
 * and the translate offset. LoadImage resets both and shows a temp copy made through Global. Wheel
 * events change the scale, and drag events move the offset only while the image is zoomed in.
 * SizeChanged rescales the offset by the change in control size, held in mWidth and mHeigth. A
 * left click also gives focus to the window in m_hParent.
 */
namespace PreView
{
    using System;
    using System.IO;
    using System.IO.Compression;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using System.Windows.Threading;
	
	/// <summary>
    /// PicPreview.xaml 的交互逻辑
    /// </summary>
    public partial class PicPreview : UserControl
    {

        private Point dragStart;
        private bool bIsDrage = false;
        Cursor moveCursor;
        public IntPtr m_hParent;

        /// <summary>
        /// Setting the flag also sets the cursor: the move cursor only while dragging at a scale
        /// above 1, and the arrow otherwise.
        /// </summary>
        private bool BIsDrage
        {
            get
            {
                return bIsDrage;
            }
            set
            {
                bIsDrage = value;
                if (bIsDrage && 1.0 < transform.ScaleX)
                {
                    this.Cursor = moveCursor;
                }
                else
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
        }

        public PicPreview()
        {
            this.InitializeComponent();

            // The cursor is read from resource bytes wrapped in a memory stream.
            Stream stream = new MemoryStream(PreView.Properties.Resources.move);
            moveCursor = new System.Windows.Input.Cursor(stream);
        }

        /// <summary>
        /// 说明  : 加载Image图片
        /// 日期  :2015-9-25
        /// </summary>
        /// <param name="picPath">图片路径</param>
        public void LoadImage(string picPath)
        {
            transform.ScaleX = transform.ScaleY = 1;
            translate.X = translate.Y = 0;
            Picture.Width = this.ActualWidth;
            Picture.Height = this.ActualHeight;
            // The copy is made from Global.FileDir under this file name alone, so the image must
            // be in FileDir. If GetTempFile returns an empty string, the Uri constructor throws.
            BitmapImage image = new BitmapImage(new Uri(Global.GetTempFile(Path.GetFileName(picPath), true)));
            Picture.Source = image;
            // An image smaller than the control in both directions is shown at its own size;
            // otherwise it gets the control's full size.
            if (image.Width < this.ActualWidth && image.Height < this.ActualHeight)
            {
                Picture.Width = image.Width;
                Picture.Height = image.Height;
            }

            // The size is stored so a later resize can scale the pan offset.
            mWidth = this.ActualWidth;
            mHeigth = this.ActualHeight;
        }

        private void Image_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var mouse = e.GetPosition(Picture);
            // Each wheel notch multiplies or divides the scale by 1.2, and the scale never goes
            // below 1. For example, 1.44 scrolled down becomes 1.2, while 1.0 scrolled down gives
            // 0.83, which is clamped to 1 and also clears the pan.
            var scale = transform.ScaleX * (e.Delta > 0 ? 1.2 : (1 / 1.2));
            scale = Math.Max(scale, 1);
            transform.ScaleX = scale;
            transform.ScaleY = scale;
            if (scale == 1)
            {
                translate.X = 0;
                translate.Y = 0;
            }
            else
            {
                // The pointer position relative to Picture is read again after the scale change,
                // and the difference from the first reading is added to the pan offset.
                var mousenow = e.GetPosition(Picture);
                translate.X += mousenow.X - mouse.X;
                translate.Y += mousenow.Y - mouse.Y;
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Each press gives focus to the native window in m_hParent.
            Global.SetFocus(m_hParent);
            this.BIsDrage = true;
            dragStart = e.GetPosition(root);
        }

        private void Image_MouseMove(object sender, MouseEventArgs e)
        {
            // Panning happens only while dragging and zoomed in.
            if (!BIsDrage || transform.ScaleX <= 1)
                return;

            // When nothing under the pointer is hit within root, the drag ends.
            if (root.InputHitTest(e.GetPosition(root)) == null)
            {
                BIsDrage = false;
                return;
            }

            Point newPos = e.GetPosition(root);
            // The move is divided by the scale, so 30 pixels at scale 1.5 adds 20. dragStart moves
            // forward on each event, so each event adds only its own step.
            double deltaX = (newPos.X - dragStart.X) / transform.ScaleX;
            double deltaY = (newPos.Y - dragStart.Y) / transform.ScaleY;
            dragStart = newPos;

            translate.X += deltaX;
            translate.Y += deltaY;
        }

        #region UI事件处理

        private void Picture_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.BIsDrage = false;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Picture.Width = this.ActualWidth;
            Picture.Height = this.ActualHeight;
            // This is skipped until a size has been stored, which also avoids dividing by zero.
            // For example, a width change from 400 to 800 doubles translate.X.
            if (0 < mWidth && 0 < mHeigth)
            {
                translate.X *= this.ActualWidth / mWidth;
                translate.Y *= this.ActualHeight / mHeigth;
            }

            mWidth = this.ActualWidth;
            mHeigth = this.ActualHeight;

            // The small-image rule from LoadImage is applied again after the full-size assignment
            // above.
            if (Picture.Source != null && Picture.Source.Width < this.ActualWidth && Picture.Source.Height < this.ActualHeight)
            {
                Picture.Width = Picture.Source.Width;
                Picture.Height = Picture.Source.Height;
            }
        }

        private void Picture_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BIsDrage = false;
        }
        #endregion

        /// <summary>
        /// The control size at the last load or resize; it is 0 until then.
        /// </summary>
        double mHeigth;
        double mWidth;
    }
}
