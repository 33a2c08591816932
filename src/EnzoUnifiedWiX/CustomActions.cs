/*
 * Reads USER_PASSWORD from the installer session, encrypts it with EncryptBase64, and stores the
 * result in SA_PASSWORD_HASH as uppercase hex of the Base64 text's UTF-8 bytes.
 */
using Microsoft.Deployment.WindowsInstaller;
using static ZALBEFEN.Enzo.Unified.Encryption;
using System;
using System.Text;

namespace EnzoUnifiedWiX
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult EncryptPassword(Session session)
        {
            var passwordText = session["USER_PASSWORD"];
            var encryptedBase64Password = EncryptBase64(passwordText);
            var bytePassword = UTF8Encoding.UTF8.GetBytes(encryptedBase64Password);
            // BitConverter yields pairs such as "4D-41" for "MA"; removing the dashes leaves
            // "4D41".
            string saPasswordHash = BitConverter.ToString(bytePassword).Replace("-", "");

            session["SA_PASSWORD_HASH"] = saPasswordHash;
            return ActionResult.Success;
        }
    }
}
