/*
 * Checks the mail files written to disk: a .msg Outlook message and an unsent .eml. Each test gets
 * a fresh temporary folder that Dispose deletes with its contents. The tests then search the file
 * bytes for subject, recipient and attachment name.
 */
using System.Text;
using Vellevex.ERP.UI.Shared.Extensions;
using Xunit;

namespace Vellevex.ERP.Tests.UiShared;

public class MailHelperTests : IDisposable
{
    private readonly string _dir = Directory.CreateTempSubdirectory("mail").FullName;

    public void Dispose() => Directory.Delete(_dir, true);

    private string Attachment()
    {
        var path = Path.Combine(_dir, "devis.pdf");
        File.WriteAllText(path, "%PDF-1.4");
        return path;
    }

    [Fact]
    public void Outlook_message_is_a_msg_file_with_subject_recipient_and_attachment()
    {
        var path = MailHelper.CreateOutlookMailMessage(_dir, "Devis D-042", "Bonjour,",
            new() { new MailHelper.EmailInfo("client@example.org", "Client") }, new() { Attachment() });

        Assert.EndsWith(".msg", path);
        var bytes = File.ReadAllBytes(path);
        // The first four bytes are the Compound File signature that .msg files use. The strings
        // inside are UTF-16, which is why the bytes are read with Encoding.Unicode.
        Assert.Equal(new byte[] { 0xD0, 0xCF, 0x11, 0xE0 }, bytes.Take(4));
        var text = Encoding.Unicode.GetString(bytes);
        Assert.Contains("Devis D-042", text);
        Assert.Contains("client@example.org", text);
        Assert.Contains("devis.pdf", text);
    }

    [Fact]
    public void Unsent_eml_message_with_subject_recipients_and_attachment()
    {
        // The attachment is passed with a display name, facture.pdf, that differs from the file on
        // disk. The message must carry the display name, and the two recipients must be joined
        // with a comma.
        var path = MailHelper.CreateMail(_dir, "Facture FA-001", "Bonjour,",
            new() { "client@example.org", "compta@example.org" }, new() { Tuple.Create(Attachment(), "facture.pdf") });

        var text = File.ReadAllText(path);
        Assert.EndsWith(".eml", path);
        Assert.Contains("X-Unsent: 1", text);
        Assert.Contains("Subject: Facture FA-001", text);
        Assert.Contains("client@example.org, compta@example.org", text);
        Assert.Contains("facture.pdf", text);
    }
}
