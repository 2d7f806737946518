using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace zalrator.AppLoader.Services
{
    /// <summary>
    /// Returns true when a signing certificate can be read from the file and its chain builds to a
    /// trusted root; the issuer and subject names are only written to the log.
    /// </summary>
    [Obsolete]
    internal class SignatureService
    {
        /// <summary>
        /// Verify Signature in file.
        /// </summary>
        public bool SignatureVerify(string file)
        {
            if (!System.IO.File.Exists(file)) return false;
            var certificate = CreateFromSignedFile(file);
            if (certificate != null)
            {
                string issuer = GetIssuer(certificate);
                string subject = GetSubject(certificate);

                zalrator.AppLoader.Log.WriteLine(issuer);
                zalrator.AppLoader.Log.WriteLine(subject);
                using (var chain = new X509Chain())
                {
                    return chain.Build(new X509Certificate2(certificate));
                }
            }
            return false;
        }

        /// <summary>
        /// Get X509Certificate from file.
        /// </summary>
        private X509Certificate CreateFromSignedFile(string file)
        {
            try
            {
                // Unsigned or unreadable files throw here, and the catch turns that into null.
                return X509Certificate.CreateFromSignedFile(file);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Get "Issuer:" from X509Certificate
        /// </summary>
        private string GetIssuer(X509Certificate certificate)
        {
            var parts = SplitSeparator(certificate.Issuer);
            return GetStartsWithIgnoreCase(parts, Values.SignatureCN);
        }

        /// <summary>
        /// Get "Subject:" from X509Certificate
        /// </summary>
        private string GetSubject(X509Certificate certificate)
        {
            var parts = SplitSeparator(certificate.Subject);
            return GetStartsWithIgnoreCase(parts, Values.SignatureCN);
        }

        /// <summary>
        /// Get startsWith from array with CN
        /// </summary>
        private string GetStartsWithIgnoreCase(IEnumerable<string> array, string cn)
        {
            // Returns the remainder after the cn prefix of the first matching part, or null when
            // none matches.
            var result = array.FirstOrDefault(item => item.StartsWith(cn));
            if (result != null)
            {
                return result.Remove(0, cn.Length);
            }
            return null;
        }

        /// <summary>
        /// Split remove spaces from string
        /// </summary>
        private IEnumerable<string> SplitSeparator(string name)
        {
            // Splits a distinguished name on commas and trims each part, for example "A=1, B=2"
            // becomes "A=1" and "B=2".
            return name.Split(new char[] { ',' }).Select(s => s.Trim());
        }
    }
}
