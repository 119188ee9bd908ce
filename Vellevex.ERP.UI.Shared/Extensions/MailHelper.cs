using MsgKit;
using MsgKit.Enums;
using System.Net.Mail;
using Vellevex.ERP.Model.DTO;

namespace Vellevex.ERP.UI.Shared.Extensions;
public static class MailHelper
{
	/// <summary>
	/// Writes an optional "X-Unsent: 1" line, then has the framework's non-public MailWriter
	/// serialize the message into the same file. If the internal type, its constructor or its Close
	/// method cannot be found, it returns early and leaves the file incomplete.
	/// </summary>
	private static void Save(MailMessage message, string filename, bool addUnsentHeader = true)
	{
		using var stream = File.Open(filename, FileMode.Create);

		if(addUnsentHeader)
		{
			// must have an unsent header if placing MailMessage into the pickup directory and having
			// it magically sent
			var writer = new BinaryWriter(stream);
			writer.Write(System.Text.Encoding.UTF8.GetBytes("X-Unsent: 1" + Environment.NewLine));
		}

		// The MailWriter constructor and MailMessage's Send and Close methods are all non-public
		// instance members, so they can only be reached by reflection with these flags.
		var binding = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
		var assembly = typeof(SmtpClient).Assembly;

		// note: uses a the internal framework types, and may not be guaranteed to work with
		// all future versions of .NET Framework
		var mailWriterType = assembly.GetType("System.Net.Mail.MailWriter");
		if(mailWriterType is null)
			return;

		var mailWriterContructor = mailWriterType.GetConstructor(
			binding, null,
			new[] { typeof(Stream) }, null);

		if(mailWriterContructor is null)
			return;

		var mailWriter = mailWriterContructor.Invoke(new object[] { stream });

		typeof(MailMessage).GetMethod("Send", binding)?.Invoke(message,
			binding, null,
			new[] { mailWriter, true, true },
			null);

		// Close has to run before the stream is disposed by its using declaration, so that the
		// writer's buffered output reaches the file.
		var closeMethod = mailWriter.GetType().GetMethod("Close", binding);
		if(closeMethod is null)
			return;

		closeMethod.Invoke(mailWriter, binding, null, Array.Empty<object>(), null);
	}

	/// <summary>
	/// Each call gets its own GUID-named subfolder, so the pickup directory holds only this
	/// message. That lets the first file found be the one just written, and its path is returned.
	/// </summary>
	public static string CreateMail(string mailDirectory, string subject, string body, List<string> allRecipients, List<Tuple<string, string>> fileAttachments)
	{
		var newMailDirectoryName = Guid.NewGuid();
		var newMailDirectory = Path.Combine(mailDirectory, newMailDirectoryName.ToString()) ?? "";
		Directory.CreateDirectory(newMailDirectory);

		// SmtpClient.Send refuses a message without a sender, so a placeholder From address is
		// set.
		using var dummyMail = new MailMessage()
		{
			From = new MailAddress("dummy@nope.none"),
			Subject = subject,
			Body = body
		};
		foreach(var to in allRecipients)
		{
			dummyMail.To.Add(to);
		}
		// An attachment whose file cannot be opened is skipped with no error. Item1 is the file
		// path and Item2 the attachment name; the opened streams are disposed together with the
		// message.
		foreach(var attachment in fileAttachments)
		{
			try
			{
				var attachmentFileStream = new FileStream(attachment.Item1, FileMode.Open);
				dummyMail.Attachments.Add(new System.Net.Mail.Attachment(attachmentFileStream, attachment.Item2));
			}
			catch
			{
			}
		}
		// Marks the saved message as unsent so a mail client can open it as a draft.
		dummyMail.Headers.Add("X-Unsent", "1");

		var client = new SmtpClient()
		{
			DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory,
			PickupDirectoryLocation = newMailDirectory
		};

		// Because of the pickup directory, Send writes a file there instead of connecting to a
		// server.
		client.Send(dummyMail);

		var files = Directory.GetFiles(newMailDirectory);
		if(files is null)
			return null;
		return files.FirstOrDefault();
	}

	public class EmailInfoToSelect : ObjectWithId
	{
		public EmailInfoToSelect(EmailInfo emailInfo)
		{
			this.EmailInfo = emailInfo;
		}
		public bool IsSelected { get; set; }
		public EmailInfo EmailInfo { get; set; }
	}


	public class EmailInfo
	{
		public EmailInfo()
		{
		}
		public EmailInfo(string email, string displayName)
		{
			Email = email;
			DisplayName = displayName;
		}

		public bool IsSelected { get; set; }
		public string Email { get; set; }
		public string DisplayName { get; set; }
	}

	/// <summary>
	/// Outlook counts as installed only if its COM ProgID resolves to a type; a lookup that throws
	/// is treated the same as not found.
	/// </summary>
	public static bool IsOutlookInstalled()
	{
		bool isInstalled = false;
		Type officeType;

		try
		{
			officeType = Type.GetTypeFromProgID("Outlook.Application");

		}
		catch
		{
			officeType = null;
		}

		if(officeType != null)
			isInstalled = true;

		return isInstalled;
	}

	/// <summary>
	/// Builds a .msg file with a GUID name in mailDirectory and returns its path, or null if any
	/// step fails, including a null recipient list. A null attachment list is allowed.
	/// </summary>
	public static string CreateOutlookMailMessage(string mailDirectory, string subject, string body, List<EmailInfo> allRecipients, List<string> fileAttachments)
	{
		var newMailFileName = Guid.NewGuid();
		var newMailFile = Path.Combine(mailDirectory, newMailFileName.ToString()) + ".msg";
		// Create the message
		try
		{
			var sender = new Sender(string.Empty, string.Empty, AddressType.Smtp, MessageFormat.TextAndHtml);
			using var email = new Email(sender, subject);
			email.BodyText = body;

			allRecipients.ForEach(recipient =>
			{
				email.Recipients.AddTo(recipient.Email, recipient.DisplayName);
			});

			// Add attachments
			fileAttachments?.ForEach(att =>
			{
				email.Attachments.Add(att);
			});

			email.Save(newMailFile);
		}
		catch
		{
			newMailFile = null;
		}

		return newMailFile;
	}
}
