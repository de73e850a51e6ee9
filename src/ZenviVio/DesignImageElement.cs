/*
 * Holds one image for a rectangular design element and draws the whole image scaled over the
 * element's view bounds. RefreshSize fits the bounds to the image according to SizeMode.
 * LoadImageFile reads a new image from an http, https or ftp address or from a file path, and
 * swaps it in and resizes only once loading succeeds. Dispose releases the held image.
 */
using System;
using System.Drawing;
using TalneRia;
using System.Windows.Forms;
using Windows32;
using System.IO;
using System.Net;

namespace ZenviVio {
	/// <summary>
	/// 图片元素
	/// </summary>
	public class DesignImageElement : DesignRectangleElement , IDisposable {

        protected Image myImage = null;
        /// <summary>
        /// The default mode derives the width from the current height and the image's aspect ratio.
        /// </summary>
        protected ImageSizeModeConst intSizeMode = ImageSizeModeConst.AutoWidth;     //图像自动尺寸模式
        protected bool bolStretch = true;//在预览或打印的时候，是否拉伸图像
        protected bool bolSaveImage = false;     //是否保存图像在XML里

		public DesignImageElement() {
			myBounds.Width = 100;
			myBounds.Height = 100;
            myBorder = new ElementBorder();
		}

        public bool SaveImage {
            get {
                return bolSaveImage;
            }
            set {
                bolSaveImage = value;
            }
        }

        public ImageSizeModeConst SizeMode {
            get {
                return intSizeMode;
            }
            set {
                intSizeMode = value;
                // In AutoSize mode the size comes from the image, so manual resizing is switched
                // off; every other mode allows it.
                if (intSizeMode == ImageSizeModeConst.AutoSize)
                    bolCanResize = false;
				else
					bolCanResize = true;
            }
        }

        public bool Strecth {
            get {
                return bolStretch;
            }
            set {
                bolStretch = value;
            }
        }

		public virtual Image Image {
			get {
				return myImage;
            }
            set {
                myImage = value;
            }
		}

		public override bool RefreshSize(Graphics g) {
            Image image = Image;
            if (image != null) {
                switch (intSizeMode) {
                    case  ImageSizeModeConst.None:
                        break;
                    case ImageSizeModeConst.AutoSize:
                        myBounds.Size = image.Size;
                        break;
                    case ImageSizeModeConst.AutoWidth:
                        // Integer arithmetic that multiplies before dividing: a height of 100 with
                        // a 200x50 image gives a width of 400.
                        myBounds.Width = myBounds.Height * image.Size.Width / image.Size.Height;
                        break;
                    case ImageSizeModeConst.AutoHeight:
                        // A width of 100 with a 200x50 image gives a height of 25; any fractional
                        // part is truncated.
                        myBounds.Height = myBounds.Width  * image.Size.Height / image.Size.Width;
                        break;
                }
            }
			return true;
		}

        protected override void CustomDraw(DesignPaintEventArgs e)  {
            Image image = Image;
            if (image != null) {
                // The full source image, in pixels, is scaled into the view bounds whatever the
                // aspect ratio of those bounds.
                e.Graphics.DrawImage(
                    image, e.ViewBounds,
                    0, 0, myImage.Size.Width, myImage.Size.Height, 
                    GraphicsUnit.Pixel);
			}
		}

        //装载一个图片文件
        public void LoadImageFile(string strURL) {
            Image tempImg = null;
            if (strURL != null) {
                // The scheme test ignores case and surrounding spaces; anything else is opened as
                // a file path.
                string strTemp = strURL.ToLower().Trim();
                if (strTemp.StartsWith("http://") || strTemp.StartsWith("https://")
                    || strTemp.StartsWith("ftp://")) {
                    WebRequest httpRequest = HttpWebRequest.Create(strURL.Trim());
                    WebResponse httpResponse = httpRequest.GetResponse();
                    MemoryStream imageStream = new MemoryStream();
                    httpResponse.GetResponseStream().CopyTo(imageStream);
                    // The download is buffered in memory and rewound so Image.FromStream reads
                    // from the start; the stream stays open, as GDI+ requires for the image's
                    // lifetime.
                    imageStream.Position = 0;
                    tempImg = Image.FromStream(imageStream);
                    httpResponse.Close();
                } else {
                    tempImg = System.Drawing.Image.FromFile(strURL);
                }
                //新图片装载完成后再替换掉原来的image
                if (tempImg != null) {
                    // If loading throws, this point is never reached and the previous image is
                    // kept.
                    if (myImage != null)
                        myImage.Dispose();
                    myImage = tempImg;
                    // This RefreshSize override does not use its graphics argument, so null is
                    // passed.
                    RefreshSize(null);
                }
            }
        }

        public virtual void Dispose() {
            if (myImage != null) {
                myImage.Dispose();
                myImage = null;
            }
        }
	}
}
