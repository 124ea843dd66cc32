/*
 * Encrypts and decrypts strings with DES under a password, deriving the 8-byte key with PBKDF2
 * (Rfc2898DeriveBytes) salted by a fresh random IV. Encrypt Base64-encodes the IV followed by the
 * ciphertext, and TryDecrypt reads that same layout back. The two methods must therefore agree on
 * IV length, iteration count and key size.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class DESEncryption : IEncryption
{
    // Number of iterations for the password bytes generation function
    private const int Iterations = 1000;

    /// <summary>
    /// Null plaintext throws, but an empty string is accepted and yields the 8-byte IV plus one
    /// padding block.
    /// </summary>
    public string Encrypt(string plainText, string password)
    {
        if (plainText == null)
        {
            throw new ArgumentNullException("plainText");
        }

        if (string.IsNullOrEmpty(password))
        {
            throw new ArgumentNullException("password");
        }

        // Use default provider for perfomanced and openness of algorithm.
        DESCryptoServiceProvider DES = new DESCryptoServiceProvider();

        // DES uses 8 bytes IV
        DES.GenerateIV();

        // DES uses 8 bytes key
        Rfc2898DeriveBytes derivedBytes = new Rfc2898DeriveBytes(password, DES.IV, Iterations);
        // The IV doubles as the PBKDF2 salt, so each call gets a different key and different
        // output for the same input.
        byte[] encryptKey = derivedBytes.GetBytes(8);

        using (MemoryStream msEncrypted = new MemoryStream())
        {
            using (CryptoStream encryptor = new CryptoStream(msEncrypted, DES.CreateEncryptor(encryptKey, DES.IV), CryptoStreamMode.Write))
            {
                // Crypto classes store result to memory stream. First, we wrote IV.
                msEncrypted.Write(DES.IV, 0, DES.IV.Length);

                // Second, encrypted result.
                byte[] bytesToEncrypt = Encoding.UTF8.GetBytes(plainText);
                encryptor.Write(bytesToEncrypt, 0, bytesToEncrypt.Length);
                // FlushFinalBlock writes the padded last block; reading the memory stream before
                // this call would leave that block out.
                encryptor.FlushFinalBlock();

                // ToArray is taken while the CryptoStream is still open, because disposing the
                // CryptoStream also closes the memory stream.
                return Convert.ToBase64String(msEncrypted.ToArray());
            }
        }
    }

    public bool TryDecrypt(string cipherText, string password, out string plainText)
    {
        if (string.IsNullOrEmpty(cipherText) || string.IsNullOrEmpty(password))
        {
            plainText = string.Empty;
            return false;
        }

        try
        {
            byte[] encryptedBytes = Convert.FromBase64String(cipherText);

            using (MemoryStream msEncrypted = new MemoryStream(encryptedBytes))
            {
                DESCryptoServiceProvider DES = new DESCryptoServiceProvider();

                // First, we need to read IV bytes.
                byte[] IV = new byte[8];
                // Reading advances the stream past the IV, so the CryptoStream below decrypts only
                // the bytes that follow it.
                msEncrypted.Read(IV, 0, IV.Length);

                // Key derivation stuff.
                Rfc2898DeriveBytes derivedBytes = new Rfc2898DeriveBytes(password, IV, Iterations);
                byte[] encryptKey = derivedBytes.GetBytes(8);

                using (CryptoStream cs = new CryptoStream(msEncrypted, DES.CreateDecryptor(encryptKey, IV), CryptoStreamMode.Read))
                {

                    // A wrong password can still pass the padding check; its bytes are then
                    // rarely valid UTF-8, so strict decoding throws and the decryption fails.
                    using (StreamReader reader = new StreamReader(cs, new UTF8Encoding(false, true)))
                    {
                        plainText = reader.ReadToEnd();
                        return true;
                    }
                }
            }
        }
        catch (Exception exception)
        {
            Console.WriteLine(exception);
            // Bad Base64, input shorter than the IV, or a padding or decoding error all end here
            // with false and an empty string.
            plainText = string.Empty;
            return false;
        }
    }
}
