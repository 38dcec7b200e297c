using AssetManagement.Core.Models.SigningKeys;
using System.Collections.Generic;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor
{
    public static class TrezorUtilities
    {
        /// <summary>
        /// Sets the hardened bit by adding 2^31, so 44 becomes 2147483692. The result is returned
        /// as a long because it does not fit in an int.
        /// </summary>
        public static long ReturnHardenedPathInteger(int originalPathInteger)
        {
            long hardenedInteger = 2147483648 + originalPathInteger;
            return hardenedInteger;
        }

        public static object ReturnHardenedPathObject(int originalPathInteger)
        {
            // Returns a JavaScript expression as text, not a number. For 44 it is "(44 |
            // 0x80000000) >>> 0"; the trailing ">>> 0" keeps the result unsigned when the
            // expression is evaluated.
            object hardenedInteger = "(" + originalPathInteger.ToString() + " | 0x80000000) >>> 0";
            return hardenedInteger;
        }

        /// <summary>
        /// Returns four hardened numbers in the order Bip, first, second, third. Each is boxed as a
        /// long inside the object list.
        /// </summary>
        public static List<object> ReturnHardenedKeyPath(SigningKeyModel key)
        {
            List<object> path = new List<object>();
            var bips = ReturnHardenedPathInteger(key.Bip);
            path.Add(bips);
            var first = ReturnHardenedPathInteger(key.FirstDerivation);
            path.Add(first);
            var second = ReturnHardenedPathInteger(key.SecondDerivation);
            path.Add(second);
            var third = ReturnHardenedPathInteger(key.ThirdDerivation);
            path.Add(third);
            return path;
        }

        public static List<object> ReturnMessageSigningHardenedKeyPath(SigningKeyModel key)
        {
            List<object> path = new List<object>();
            var bips = ReturnHardenedPathInteger(key.MessageSigningBip);
            path.Add(bips);
            var first = ReturnHardenedPathInteger(key.MessageSigningFirstDerivation);
            path.Add(first);
            var second = ReturnHardenedPathInteger(key.MessageSigningSecondDerivation);
            path.Add(second);
            return path;
        }


        /// <summary>
        /// The list has three or four entries, depending on whether thirdDerivation has a value.
        /// </summary>
        public static List<object> ReturnHardenedKeyPath(int Bip, int firstDerivation, int secondDerivation, int? thirdDerivation)
        {
            List<object> path = new List<object>();
            var bips = ReturnHardenedPathInteger(Bip);
            path.Add(bips);
            var first = ReturnHardenedPathInteger(firstDerivation);
            path.Add(first);
            var second = ReturnHardenedPathInteger(secondDerivation);
            path.Add(second);
            if (thirdDerivation != null)
            {
                var third = ReturnHardenedPathInteger(thirdDerivation.Value);
                path.Add(third);
            }
            return path;
        }

    }
}
