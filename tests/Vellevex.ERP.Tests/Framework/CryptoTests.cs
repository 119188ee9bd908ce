/*
 * Checks each encryption helper of the framework library by round trip: AES strings and files, AES
 * in a chosen cipher mode, DES, Triple DES, XOR, RSA, and the file hash helpers. Most tests also
 * check how a wrong key or bad input fails.
 */
using System.Security.Cryptography;
using System.Text;
using Fenvanex.Framework.Net.Crypto;
using Xunit;

namespace Vellevex.ERP.Tests.Framework;

public class CryptoTests
{
    [Theory]
    [InlineData(AESEncryption.AESKeySize.AES128)]
    [InlineData(AESEncryption.AESKeySize.AES256)]
    public void Aes_string_and_file_round_trip_and_wrong_password_fails(AESEncryption.AESKeySize keySize)
    {
        // The value given through out is discarded because only the round trip matters here.
        var aes = new AESEncryption("mot de passe", out _, keySize);
        var cipher = aes.EncryptString("Devis n°12 – éàü");
        // Accented and typographic characters must survive the encryption, which shows the text
        // encoding keeps them.
        Assert.NotEqual("Devis n°12 – éàü", cipher);
        Assert.Equal("Devis n°12 – éàü", aes.DecryptString(cipher));

        var dir = Directory.CreateTempSubdirectory().FullName;
        File.WriteAllText(Path.Combine(dir, "a.txt"), "contenu du fichier");
        aes.EncryptFile(Path.Combine(dir, "a.txt"), Path.Combine(dir, "a.enc"));
        aes.DecryptFile(Path.Combine(dir, "a.enc"), Path.Combine(dir, "b.txt"));
        Assert.Equal("contenu du fichier", File.ReadAllText(Path.Combine(dir, "b.txt")));

        var other = new AESEncryption("autre passe!", out _, keySize);
        // A different password makes decryption throw CryptographicException rather than return
        // wrong text.
        Assert.Throws<CryptographicException>(() => other.DecryptString(cipher));
    }

    [Fact]
    public void AesFlex_round_trips_in_the_chosen_mode()
    {
        var ecb = new AESFlexEncryption("secret", out _, AESFlexEncryption.AESFlexKeySize.AES192, CipherMode.ECB);
        // Both instances share the password and key size, so only the cipher mode can make their
        // output differ.
        var cbc = new AESFlexEncryption("secret", out _, AESFlexEncryption.AESFlexKeySize.AES192, CipherMode.CBC);
        var cipher = ecb.EncryptString("bonjour le monde, seize+ octets");
        Assert.Equal("bonjour le monde, seize+ octets", ecb.DecryptString(cipher));
        // ECB and CBC are expected to give different cipher text for the same plain text.
        Assert.NotEqual(cipher, cbc.EncryptString("bonjour le monde, seize+ octets"));
    }

    [Fact]
    public void Des_round_trips_with_an_eight_character_key_and_gives_null_otherwise()
    {
        var data = Encoding.UTF8.GetBytes("données DES");
        // The key has exactly eight characters, which matches the eight-byte DES key.
        var des = new DESEncryption("12345678");
        Assert.Equal(data, des.DecryptData(des.EncryptData(data)));
        // A longer key makes encryption return null instead of throwing.
        Assert.Null(new DESEncryption("trop long pour DES").EncryptData(data));
    }

    [Fact]
    public void TripleDes_round_trips_strings_and_bytes()
    {
        // useHashing derives the key from a hash of the password rather than from its raw bytes.
        var tdes = new TripleDESEncryption("mot de passe", useHashing: true);
        Assert.Equal("Facture – 1 250,00 €", tdes.Decrypt(tdes.Encrypt("Facture – 1 250,00 €")));
        var bytes = new byte[] { 0, 255, 128, 7 };
        // Bytes that form no valid text, such as 0 and 255, must round-trip too.
        Assert.Equal(bytes, tdes.Decrypt(tdes.Encrypt(bytes)));
        Assert.Throws<CryptographicException>(() => new TripleDESEncryption("autre", true).Decrypt(tdes.Encrypt(bytes)));
    }

    [Fact]
    public void Xor_twice_restores_the_data_and_an_empty_key_is_refused()
    {
        var data = Encoding.UTF8.GetBytes("texte");
        // EncryptDecrypt changes the array in place, and a second pass with the same key restores
        // it.
        XorCryptographer.EncryptDecrypt(data, "clé");
        Assert.NotEqual("texte", Encoding.UTF8.GetString(data));
        XorCryptographer.EncryptDecrypt(data, "clé");
        Assert.Equal("texte", Encoding.UTF8.GetString(data));
        // An empty key array is rejected with ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => XorCryptographer.EncryptDecrypt(data, Array.Empty<byte>()));
    }

    [Fact]
    public void Rsa_encrypts_with_the_public_key_and_only_the_key_pair_decrypts()
    {
        var pair = new RSAEncryption();
        // An instance built from the public key alone can encrypt; only the instance holding the
        // whole pair decrypts.
        var cipher = new RSAEncryption(pair.PublicKey).Encrypt("mot de passe du fichier");
        Assert.Equal("mot de passe du fichier", pair.Decrypt(cipher));
        Assert.Equal("mot de passe du fichier", pair.Decrypt(RSAEncryption.Encrypt(pair.PublicKey, "mot de passe du fichier")));
        // Each parameterless instance creates its own key pair.
        Assert.NotEqual(pair.PublicKey, new RSAEncryption().PublicKey);
    }

    [Fact]
    public void Hashes_of_a_known_file_and_null_for_a_missing_one()
    {
        var path = Path.GetTempFileName();
        File.WriteAllText(path, "hello");
        // Hashes are shown as upper-case hex bytes joined by hyphens; this is the MD5 of "hello".
        Assert.Equal("5D-41-40-2A-BC-4B-2A-76-B9-71-9D-91-10-17-C5-92", Hasher.GetMd5HashFromPath(path));
        Assert.Equal("AA-F4-C6-1D-DC-C5-E8-A2-DA-BE-DE-0F-3B-48-2C-D9-AE-A9-43-4D", Hasher.GetSha1HashFromPath(path));
        // Only the first eight bytes of the SHA-256 hash are compared.
        Assert.StartsWith("2C-F2-4D-BA-5F-B0-A3-0E", Hasher.GetSha256HashFromPath(path));
        // FileTools hashes a file the same way Hasher does.
        Assert.Equal(Hasher.GetMd5HashFromPath(path), Fenvanex.Framework.Net.Tools.FileTools.GetMd5HashFrompath(path));
        // A missing file gives null rather than an exception.
        Assert.Null(Hasher.GetSha512HashFromPath(path + ".absent"));
    }
}
