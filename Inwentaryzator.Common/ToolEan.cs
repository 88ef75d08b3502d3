using System.Linq;

namespace Inwentaryzator.Common
{
    public static class ToolEan
    {
        /// <summary>
        /// True for 8 or 13 digits whose last digit is the EAN check digit of the others.
        /// </summary>
        public static bool IsEan8Ean13(string code)
        {
            if (code == null || (code.Length != 8 && code.Length != 13) || !code.All(char.IsDigit))
                return false;

            var sum = 0;
            for (var i = 0; i < code.Length - 1; i++)
            {
                // Weights run 3, 1, 3, ... from the digit next to the check digit.
                var weight = (code.Length - 1 - i) % 2 == 1 ? 3 : 1;
                sum += (code[i] - '0') * weight;
            }
            return (10 - sum % 10) % 10 == code[code.Length - 1] - '0';
        }
    }
}
