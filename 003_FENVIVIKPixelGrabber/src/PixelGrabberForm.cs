/*
 * Shows a window that fills a local bitmap pixel by pixel: each mouse move reads the colour at the
 * pointer from the ImageData passed in and repaints only that point.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.ComponentModel;

using FENVIVIK.Targets;

namespace FENVIVIK.PixelGrabber
{
	public class PixelGrabberForm : Form
	{		
		private IContainer components;
		private ToolTip ttTooltips;
				
		private ImageData idImageData;
		private Bitmap bmDisplayBuffer;
			
		public PixelGrabberForm(ImageData idImageData)
		{
			InitializeComponent();
			this.idImageData = idImageData;
			// The buffer matches the image size and starts empty, so only pixels the mouse has
			// passed over are shown.
			this.bmDisplayBuffer = new Bitmap(idImageData.Width, idImageData.Height);
			// Height and Width are the outer form size, so the client area is smaller than the
			// image.
			this.Height = idImageData.Height;
			this.Width = idImageData.Width;
		}
		
		private void PixelGrabberForm_OnMouseMove(object objSource, MouseEventArgs meaArgs)
		{
			int intX = meaArgs.X;
			int intY = meaArgs.Y;
			// Rejects positions outside the buffer; for example x equal to Width is out of range.
			if (intX < 0 || intY < 0 || intX >= bmDisplayBuffer.Width || intY >= bmDisplayBuffer.Height)
			{
				return;
			}
			Color clrColor = idImageData[intX, intY];
			bmDisplayBuffer.SetPixel(intX, intY, clrColor);
			// Invalidating a 1x1 rectangle limits the repaint to the changed pixel.
			this.Invalidate(new Rectangle(intX, intY, 1, 1));
		}
		
		protected override void OnPaint(PaintEventArgs peaArgs)
		{
			peaArgs.Graphics.DrawImage(bmDisplayBuffer, 0, 0);
		}
		
		protected override void Dispose( bool bolDisposing )
		{
			if(bolDisposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( bolDisposing );
		}
		
		private void InitializeComponent()
		{
			components = new Container();
			ResourceManager rmResources = new ResourceManager(typeof(PixelGrabberForm));
			this.ttTooltips = new ToolTip(components);
			this.ttTooltips.ShowAlways = true;
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Window;
			this.CausesValidation = false;
			this.ClientSize = new Size(292, 273);
			this.Font = new Font("Times New Roman", 8.25F, System.Drawing.FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
			this.FormBorderStyle = FormBorderStyle.Fixed3D;
			this.Icon = ((Icon)(rmResources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PixelGrabberForm";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "Pixel Grabber (DRSS Demo)";
						
			ttTooltips.SetToolTip(this, "Moving the mouse over the window will retrieve the image data for the current (x,y) position. ");
			this.MouseMove += new MouseEventHandler(this.PixelGrabberForm_OnMouseMove);
		}
	}
}
