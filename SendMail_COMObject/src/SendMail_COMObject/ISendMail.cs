/*
 * Defines the COM contract, with fixed dispatch IDs for late-bound callers. A caller sets the
 * addresses, subject and body, configures SMTP, and then calls Send, which uses whatever values
 * have been set so far.
 */
using System;
using System.Runtime.InteropServices;

namespace SendMail_COMObject
{
	[Guid("5466AE5A-D3DE-46fb-9977-8027F1BB79FC")]
	public interface ISendMail
	{
		[DispId(1)]
		void AddFrom(string from);

		[DispId(2)]
		void AddTo(string to);

		[DispId(3)]
		void AddCc(string cc);

		[DispId(4)]
		void AddBcc(string bcc);

		[DispId(5)]
		void SetSubject(string subject, bool isSubjSet, bool isTestMail);

		[DispId(6)]
		void SetBody(string body, bool isTestMail);

		[DispId(8)]
		void InitializeSMTP(string ServerName, string user, string pass, bool isPasswordEncrypted);

		[DispId(9)]
		void Send();
	}
}
