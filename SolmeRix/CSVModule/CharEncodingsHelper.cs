/*
 * Returns the display name of a CharEncodings value from getRealName; the argument must be a boxed
 * CharEncodings.
 */
using SolmeRix.LanguageResBase;
using System;
using SolmeRix.Extensions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace SolmeRix.CSVModule
{
    public static class CharEncodingsHelper
    {
        public static string getUIName(Enum charEncode)
        {
            return ((CharEncodings)charEncode).getRealName();
        }
    }
}
