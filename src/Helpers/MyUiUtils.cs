/*
 * Holds a base screen size of 375 by 667, fields for the current size and scale, and the width and
 * height conversions used by the UI helpers.
 */
using Syncfusion.SfAutoComplete.XForms;
using Xamarin.Forms;

namespace TvSeriesBook.Helpers
{
    public class MyUiUtils
    {
        
        public const int Basewidth = 375;
        public const int Baseheight = 667;
        public static double Currentwidth = 375;
        public static double Currentheight = 667;
        public static double CurrentScale=-1;

        //Get width in pixel
      
        public static double GetInWPixel(double val)
        {

            // Returns val as it is, so callers get exactly the sizes they passed in.
            return val;
        }


        //Get height in pixel
        public static double GetInHPixel(double val)
        {
            return val;
        }
        

    }
}
