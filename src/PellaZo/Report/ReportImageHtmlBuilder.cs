/*
 * Renders report pages as images and writes image-map HTML for them. Each Refresh overload first
 * calls ResetWriter, then sets up a ReportImageMap per page with the document, the style and the
 * image source from GetImageSrc, and then refreshes it and writes it to the shared writer.
 * SaveReportImages renders each page through GetReportBitmap and saves it as a PNG named by
 * GetImageSrc.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Bravirix.Media.Printings;
namespace PellaZo.Report
{
    /// <summary>
    /// 图片方式生成的报表
    /// </summary>
    public class ReportImageHtmlBuilder : ReportHtmlBuilder
    {
        public ReportImageHtmlBuilder()
            : base()
        {

        }
        bool bolDrawPageBorder = false;
       public bool DrawPageBorder
        {
           get { return bolDrawPageBorder; }
           set { bolDrawPageBorder = value; }
        }
       string strImageStyle = "";
       public string ImageStyle
       {
           get { return strImageStyle; }
           set { strImageStyle = value; }
       }

       public override void Refresh()
       {
           // Renders every page: it starts at index 0 and asks for as many pages as the document
           // holds.
           this.Refresh(0,myDocument.Pages.Count);
       }

       public  void Refresh(int PageIndex)
       {
           ResetWriter();
          
           ReportImageMap map = new ReportImageMap();
           map.Document = myDocument;
           map.PageIndex = PageIndex;
           map.Style = strImageStyle;
           map.ImageSrc = GetImageSrc(PageIndex);
           map.Refresh();
           map.Write(myWriter);

       }
       public  void Refresh(int StartPageIndex,int PageNumber)
       {
           ResetWriter();
           // With start 2 and count 3 the last index is 4; for a four-page document it is clamped
           // to 3.
           int iEndIndex = StartPageIndex + PageNumber - 1;
           if (iEndIndex >= myDocument.Pages.Count) iEndIndex = myDocument.Pages.Count - 1;
           // One map is reused for the whole range: document and style are set once, and only
           // PageIndex and ImageSrc change on each pass.
           ReportImageMap map = new ReportImageMap();
           map.Document=myDocument;
           map.Style = strImageStyle;
           for (int iPageNo = StartPageIndex; iPageNo <= iEndIndex; iPageNo++)
           {
               map.PageIndex = iPageNo;
               map.ImageSrc = GetImageSrc(iPageNo);
               map.Refresh();
               map.Write(myWriter);
              
           }
       }
      
       public override Bitmap GetReportBitmap(int index)
       {
           ReportBuilder builder = new ReportBuilder();
           builder.ReportDocument = myDocument;

           PrintPage page = myDocument.Pages[index];

           Bitmap image = builder.GetPageBitmap(page, false);
           return image;
       }

       public override string[] SaveReportImages(string strPath)
       {
           ArrayList arr = new ArrayList();
           for (int kk = 0; kk < myDocument.Pages.Count; kk++)
           {


               string strSmallImageName = GetImageSrc(kk);
               strSmallImageName = Path.Combine(strPath, strSmallImageName);
              
               // Each bitmap is disposed right after saving, so only one page image is held at a
               // time.
               using (Bitmap image1 = GetReportBitmap(kk))
               {
                   image1.Save(strSmallImageName, ImageFormat.Png);
               }
               // Full paths are collected in page order.
               arr.Add(strSmallImageName);
           }



           return (string[])arr.ToArray(typeof(string));


       }

    }
}
