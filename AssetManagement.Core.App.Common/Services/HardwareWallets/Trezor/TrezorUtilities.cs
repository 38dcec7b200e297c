/*
 * Builds Trezor key paths as lists of hardened level values, each formed by adding
 * TrezorConstants.HardenedPathInitialValue to the level number. The SigningKeyModel overloads give
 * four levels for the account path and three for the message-signing path. The integer overload
 * gives three levels, or four when a third derivation is supplied. The lists are typed as object
 * and hold boxed long values.
 */
using AssetManagement.Core.Models.SigningKeys;
using System.Collections.Generic;

namespace AssetManagement.Core.App.Common.Services.HardwareWallets.Trezor
{
    public static class TrezorUtilities
    {
        public static long ReturnHardenedPathInteger(int originalPathInteger)
        {
            return TrezorConstants.HardenedPathInitialValue + originalPathInteger;
        }

        public static object ReturnHardenedPathObject(int originalPathInteger)
        {
            // This returns expression text, not a number: 44 gives "(44 | 0x80000000) >>> 0".
            return "(" + originalPathInteger.ToString() + " | 0x80000000) >>> 0";
        }

        public static List<object> ReturnHardenedKeyPath(SigningKeyModel key)
        {
            List<object> path = new List<object>();
            path.Add(ReturnHardenedPathInteger(key.Bip));
            path.Add(ReturnHardenedPathInteger(key.FirstDerivation));
            path.Add(ReturnHardenedPathInteger(key.SecondDerivation));
            path.Add(ReturnHardenedPathInteger(key.ThirdDerivation));
            return path;
        }

        public static List<object> ReturnMessageSigningHardenedKeyPath(SigningKeyModel key)
        {
            List<object> path = new List<object>();
            path.Add(ReturnHardenedPathInteger(key.MessageSigningBip));
            path.Add(ReturnHardenedPathInteger(key.MessageSigningFirstDerivation));
            path.Add(ReturnHardenedPathInteger(key.MessageSigningSecondDerivation));
            return path;
        }


        public static List<object> ReturnHardenedKeyPath(int Bip, int firstDerivation, int secondDerivation, int? thirdDerivation)
        {
            List<object> path = new List<object>();
            path.Add(ReturnHardenedPathInteger(Bip));
            path.Add(ReturnHardenedPathInteger(firstDerivation));
            path.Add(ReturnHardenedPathInteger(secondDerivation));
            // A null third derivation leaves the path at three levels.
            if (thirdDerivation != null)
            {
                path.Add(ReturnHardenedPathInteger(thirdDerivation.Value));
            }
            return path;
        }

    }
}
