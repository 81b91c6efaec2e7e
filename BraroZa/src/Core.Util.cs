/*
 * Encrypts and decrypts short ASCII strings with TripleDES in ECB mode, using the MD5 hash of a
 * passphrase as the key and Base64 as the text form, and builds license checks on top of that. The
 * TurtlePowFunc overloads split a dash-separated value into an encrypted count and an encrypted
 * end date, then sort the result into a Maxwell by count range. TurtlePower and TurtlePowerTwo
 * decrypt the whole "splinter" setting under a different passphrase and fall back to a registry
 * timestamp. Cowabunga writes that timestamp and CheckTurtlePower reads it, so the read throws
 * unless a write to that registry key has happened first.
 */
using Microsoft.EnterpriseManagement;
using Microsoft.EnterpriseManagement.Common;
using Microsoft.EnterpriseManagement.Configuration;
using Microsoft.EnterpriseManagement.Monitoring;
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using BraroZa;
using System.ServiceModel;

namespace BraroZa
{
    /// <summary>
    /// Stateless static helpers; each method reads app settings, the registry or the clock directly
    /// rather than taking them from the caller.
    /// </summary>
    public class rocco
    {
        /// <summary>
        /// MD5 of the ASCII passphrase gives 16 bytes, which TripleDES takes as a two-part key.
        /// ASCIIEncoding turns non-ASCII characters into '?', so such text does not round-trip. The
        /// default PKCS7 padding fills the output to a multiple of 8 bytes, so a 5-character
        /// plaintext becomes 8 bytes, which is 12 Base64 characters.
        /// </summary>
        public static string TurtleIn(string Plaintext, string Key)
        {
            byte[] buffer = new byte[0];
            System.Security.Cryptography.TripleDESCryptoServiceProvider DES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            System.Security.Cryptography.MD5CryptoServiceProvider hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            DES.Key = hashmd5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(Key));
            // ECB uses no IV, so TurtleOut needs only the passphrase to decrypt; identical
            // plaintexts under one passphrase give identical output.
            DES.Mode = System.Security.Cryptography.CipherMode.ECB;
            System.Security.Cryptography.ICryptoTransform DESEncrypt = DES.CreateEncryptor();
            buffer = System.Text.ASCIIEncoding.ASCII.GetBytes(Plaintext);
            return Convert.ToBase64String(DESEncrypt.TransformFinalBlock(buffer, 0, buffer.Length));
        }

        /// <summary>
        /// Inverse of TurtleIn and needs the same passphrase. Bad Base64 throws FormatException,
        /// and data whose length is not a multiple of 8 throws CryptographicException. None of the
        /// callers here catch these errors.
        /// </summary>
        public static string TurtleOut(string base64Text, string Key)
        {
            byte[] buffer = new byte[0];
            System.Security.Cryptography.TripleDESCryptoServiceProvider DES = new System.Security.Cryptography.TripleDESCryptoServiceProvider();
            System.Security.Cryptography.MD5CryptoServiceProvider hashmd5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            DES.Key = hashmd5.ComputeHash(System.Text.ASCIIEncoding.ASCII.GetBytes(Key));
            DES.Mode = System.Security.Cryptography.CipherMode.ECB;
            System.Security.Cryptography.ICryptoTransform DESDecrypt = DES.CreateDecryptor();
            buffer = System.Convert.FromBase64String(base64Text);
            return System.Text.ASCIIEncoding.ASCII.GetString(DESDecrypt.TransformFinalBlock(buffer, 0, buffer.Length));
        }

        public static Maxwell TurtlePowFunc()
        {
            Maxwell turtlemath = new Maxwell();

            string sampleString = ConfigurationManager.AppSettings["splinter"];
            int myTurtlePower = 0;
            // AppSettings returns null for a missing key, and null != "" is true, so a missing
            // setting reaches Split and throws. Only an explicit empty value takes the else
            // branch.
            if (sampleString != "")
            {
                // Expects part 0 to be the encrypted count and part 1 the encrypted end date, both
                // under "Blaze". The Base64 alphabet has no '-', so the split cannot cut inside a
                // part. Extra parts are ignored, and a missing part 1 throws
                // IndexOutOfRangeException.
                string[] Leo = sampleString.Split('-');
                myTurtlePower = Convert.ToInt32(TurtleOut(Leo[0], "Blaze"));
                DateTime licenseEndDate = Convert.ToDateTime(TurtleOut(Leo[1], "Blaze"));
                DateTime currentDate = System.DateTime.Now;
                // Convert.ToInt32(double) rounds to the nearest integer, with ties to even, so 2.5
                // days gives 2 and 3.6 gives 4; a past end date gives a negative count.
                int numOfdaysLeft = Convert.ToInt32((licenseEndDate - currentDate).TotalDays);
                    
                    // Counts 1–99 give Trial with the real days left. Counts 100–3000 give Full
                    // and keep the count as AgentCount. Any other count (0, negative, above 3000)
                    // gives Trial with -99, the same marker an empty setting gets.
                    if ((myTurtlePower >= 1) && (myTurtlePower < 100))
                    {
                        turtlemath.LicenseType = "Trial";
                        turtlemath.NumOfdaysRemaining = numOfdaysLeft;
                    }

                    else if ((myTurtlePower >= 100) && (myTurtlePower <= 3000))
                    {
                        turtlemath.LicenseType = "Full";
                        turtlemath.NumOfdaysRemaining = numOfdaysLeft;
                        turtlemath.AgentCount = myTurtlePower;
                    }
                    else
                    {
                        turtlemath.LicenseType = "Trial";
                        turtlemath.NumOfdaysRemaining = -99;
                    }
            }
            else
            {
                turtlemath.LicenseType = "Trial";
                turtlemath.NumOfdaysRemaining = -99;
            }
            return turtlemath;
        }
        /// <summary>
        /// Same decoding and classification as the parameterless overload, applied to a supplied
        /// string; a null argument throws at Split.
        /// </summary>
        public static Maxwell TurtlePowFunc(string myKey)
        {
            Maxwell turtlemath = new Maxwell();

            string sampleString = myKey;
            int myTurtlePower = 0;
            if (sampleString != "")
            {
                string[] Leo = sampleString.Split('-');
                myTurtlePower = Convert.ToInt32(TurtleOut(Leo[0], "Blaze"));
                DateTime licenseEndDate = Convert.ToDateTime(TurtleOut(Leo[1], "Blaze"));
                DateTime currentDate = System.DateTime.Now;
                int numOfdaysLeft = Convert.ToInt32((licenseEndDate - currentDate).TotalDays);

                if ((myTurtlePower >= 1) && (myTurtlePower < 100))
                {
                    turtlemath.LicenseType = "Trial";
                    turtlemath.NumOfdaysRemaining = numOfdaysLeft;
                }

                else if ((myTurtlePower >= 100) && (myTurtlePower <= 3000))
                {
                    turtlemath.LicenseType = "Full";
                    turtlemath.NumOfdaysRemaining = numOfdaysLeft;
                    turtlemath.AgentCount = myTurtlePower;
                }
                else
                {
                    turtlemath.LicenseType = "Trial";
                    turtlemath.NumOfdaysRemaining = -99;
                }
            }
            else
            {
                turtlemath.LicenseType = "Trial";
                turtlemath.NumOfdaysRemaining = -99;
            }
            return turtlemath;
        }

        /// <summary>
        /// Decrypts the whole setting under "Shredder" without splitting on '-', and expects an
        /// integer. It returns true for 100–8000 or a recent registry timestamp, and the listed
        /// values then force false. For example, 150 gives true, 151 gives false, and 50 depends on
        /// CheckTurtlePower.
        /// </summary>
        public static bool TurtlePower()
        {
            bool HookTime = false;
            string sampleString = ConfigurationManager.AppSettings["splinter"];
            int myTurtlePower = 0;
            if (sampleString != "")
            {
                myTurtlePower = Convert.ToInt32(rocco.TurtleOut(sampleString, "Shredder"));
            }
            // The || short-circuits, so an in-range value never touches the registry; an
            // out-of-range value throws there if the key is absent.
            if ((myTurtlePower >= 100 && myTurtlePower <= 8000) || CheckTurtlePower())
            {
                HookTime = true;
            }
            // The listed values, all between 105 and 308, override the result even when the
            // registry check passed.
            if (new int[] { 105, 108, 112, 113, 117, 122, 123, 130, 131, 132, 142, 151, 159, 160, 162, 167, 168, 170, 172, 176, 181, 183, 193, 194, 195, 197, 198, 201, 210, 212, 214, 215, 220, 226, 227, 230, 233, 238, 244, 247, 249, 251, 255, 263, 264, 267, 270, 276, 280, 282, 284, 290, 292, 296, 304, 308 }.Contains(myTurtlePower))
            {
                HookTime = false;
            }
            return HookTime;
        }

        /// <summary>
        /// Same as TurtlePower except the upper bound is 4000, so values 4001–8000 pass there but
        /// here depend on the registry check.
        /// </summary>
        public static bool TurtlePowerTwo()
        {
            bool HookTime = false;
            string sampleString = ConfigurationManager.AppSettings["splinter"];
            int myTurtlePower = 0;
            if (sampleString != "")
            {
                myTurtlePower = Convert.ToInt32(rocco.TurtleOut(sampleString, "Shredder"));
            }
            if ((myTurtlePower >= 100 && myTurtlePower <= 4000) || CheckTurtlePower())
            {
                HookTime = true;
            }
            if (new int[] { 105, 108, 112, 113, 117, 122, 123, 130, 131, 132, 142, 151, 159, 160, 162, 167, 168, 170, 172, 176, 181, 183, 193, 194, 195, 197, 198, 201, 210, 212, 214, 215, 220, 226, 227, 230, 233, 238, 244, 247, 249, 251, 255, 263, 264, 267, 270, 276, 280, 282, 284, 290, 292, 296, 304, 308 }.Contains(myTurtlePower))
            {
                HookTime = false;
            }
            return HookTime;
        }
        /// <summary>
        /// Reads Schedule under HKLM\Software\BraroZa in the 32-bit view, decrypts it under
        /// "turtlePower" and parses it with the current culture. It turns false once more than 30
        /// rounded days have passed: 30.4 days rounds to 30 and gives true, while 30.6 rounds to 31
        /// and gives false. A missing key makes OpenSubKey return null, so GetValue throws. A
        /// missing value yields the text "True", which cannot be decrypted.
        /// </summary>
        public static bool CheckTurtlePower()
        {
            bool HookTime = true;
            DateTime date = Convert.ToDateTime(rocco.TurtleOut(Convert.ToString(Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey("Software\\BraroZa", true).GetValue("Schedule", true)), "turtlePower"));
            if (Convert.ToInt32((DateTime.Now - date).TotalDays) > 30)
            {
                HookTime = false;
            }
            return HookTime;
        }
        /// <summary>
        /// Stores the current local time, formatted by the current culture and encrypted under
        /// "turtlePower". CheckTurtlePower must parse it under the same culture. CreateSubKey opens
        /// an existing key, so each call overwrites the value and restarts the 30-day window.
        /// Writing to HKLM needs administrative rights.
        /// </summary>
        public static void Cowabunga()
        {
            string TurtlePath = "Software\\BraroZa";
            string TurtleKeyName = "Schedule";
            string TurtleValue = rocco.TurtleIn(Convert.ToString(DateTime.Now), "turtlePower");
            Microsoft.Win32.RegistryKey TurtleKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).CreateSubKey(TurtlePath);
            TurtleKey.SetValue(TurtleKeyName, TurtleValue);
            TurtleKey.Close();
        }
    }
}
