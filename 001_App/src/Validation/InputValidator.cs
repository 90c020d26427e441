/*
 * Parses text as a double and checks it against an inclusive range. On either failure it shows a
 * message box naming the field and returns false.
 */
using System.Windows.Forms;

namespace Validation
{
    public abstract class InputValidator
    {
        public static bool TryParseInRange(object value, out double dValue, object name, 
                                         double lowerMin, double upperMax, object numberFormat, object unitObj)
        {
			string format = "{0:" + (string)numberFormat + "}";
			string unit = (string)unitObj;
			if (!double.TryParse((string)value, out dValue)) 
                { 
                MessageBox.Show((string)name + "빈칸이 있거나 숫자가 아닌것이 포함되어 있습니다.", (string)name + "PLZ");
					return false; 
				}
            // Both bounds are inclusive; the message prints them with the caller's numeric format,
            // for example "F1", and unit.
            if (dValue < lowerMin || dValue > upperMax)
            {
                MessageBox.Show((string)name + "은(는) " + string.Format(format, lowerMin) + unit + " ~ " + string.Format(format, upperMax) + unit, (string)name + "PLZ");
				return false;
            }

            return true;
        }
    }
}
