/*
 * Builds an Outlook message file from a subject, body, recipients and attached file paths, saves
 * it in the temp folder and asks the shell to open it. The constructor only stores values, and
 * TryOpen does all the work in a single pass. Failures while saving the file reach the caller, but
 * a failure to launch the viewer is only logged.
 */
using MsgKit;
using MsgKit.Enums;
using NLog;
using System.Collections.Generic;
using Vellevex.ERP.Model.Extensions;

namespace Vellevex.ERP.UI.Shared.Managers;

public class EmailManager
{
    // ivars

    private readonly ILogger _logger;

    // Properties

    public string[] Recipients { get; private set; }
    public string Subject { get; private set; }
    public bool HasSubject => !string.IsNullOrWhiteSpace(Subject);
    public string Body { get; private set; }
    public bool HasBody => !string.IsNullOrWhiteSpace(Body);
    public List<string> AttachedFiles { get; private set; }


    //Constructors

    public EmailManager(string subject, params string[] allRecipients) : this(subject, null, allRecipients) { }
    public EmailManager(string subject, string body, params string[] allRecipients)
    {
        _logger = LogManager.GetCurrentClassLogger();
        Subject = subject;
        // A null body is stored as an empty string, so HasBody is false and the message always
        // gets a non-null body text.
        Body = body ?? string.Empty;
        Recipients = allRecipients;
        AttachedFiles = new List<string>();
    }

    public void TryOpen()
    {
        using (var email = new Email(null, Subject, true, true, false))
        {
            Recipients.ForEach(r => email.Recipients.AddTo(r));
            email.Subject = Subject;
            email.BodyText = Body;
            // Each entry is a file path that the message library reads when it adds the
            // attachment.
            AttachedFiles?.ForEach(a => email.Attachments.Add(a));

            var outputFilePath = System.IO.Path.GetTempPath() + ".msg";
            email.Save(outputFilePath);
            System.Diagnostics.ProcessStartInfo processStartInfo = new System.Diagnostics.ProcessStartInfo(outputFilePath) { UseShellExecute = true };
            // Only the shell launch is guarded, so a missing default mail program produces a log
            // entry instead of an exception.
            try
            {
                System.Diagnostics.Process.Start(processStartInfo);
            }
            catch (System.Exception e)
            {
                _logger.Error(e);
            }
        }
    }

}
