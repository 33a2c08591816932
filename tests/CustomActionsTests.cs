/*
 * Tests that the encrypting custom action stores its result in SA_PASSWORD_HASH as hex of the
 * UTF-8 Base64 ciphertext, and that the encryption helpers reverse it only with the same salt and
 * passphrase.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using EnzoUnifiedWiX;
using Microsoft.Deployment.WindowsInstaller;
using Xunit;
using static ZALBEFEN.Enzo.Unified.Encryption;

public class CustomActionsTests
{
    [Fact]
    public void EncryptPasswordStoresHexOfEncryptedPassword()
    {
        var session = Session.FromHandle((IntPtr)1, false);
        session["USER_PASSWORD"] = "p@ss word";

        Assert.Equal(ActionResult.Success, CustomActions.EncryptPassword(session));

        var hex = session["SA_PASSWORD_HASH"];
        // Two hex digits make one byte, so "4142" gives two bytes.
        var bytes = new byte[hex.Length / 2];
        for (int i = 0; i < bytes.Length; i++) bytes[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
        Assert.Equal("p@ss word", DecryptBase64(Encoding.UTF8.GetString(bytes)));
    }

    [Fact]
    public void EncryptionRoundTripsOnlyWithItsSaltAndPassphrase()
    {
        var cipherText = EncryptBase64("secret", "salt-one", "passphrase");

        Assert.Equal("secret", DecryptBase64(cipherText, "salt-one", "passphrase"));
        // The same text and passphrase with another salt must give different ciphertext.
        Assert.NotEqual(cipherText, EncryptBase64("secret", "salt-two", "passphrase"));
        // A wrong passphrase must throw rather than return other text.
        Assert.Throws<CryptographicException>(() => DecryptBase64(cipherText, "salt-one", "wrong"));
        Assert.Null(DecryptBase64(null));
    }
}
