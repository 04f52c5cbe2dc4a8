/*
 * Holds one mail recipient's send outcome: a failure stores the error and flags the address for
 * resending, while a success resets it to "Ok" with resend off; one lock guards every field
 * access.
 */
namespace OBVATOR.UserNotifications
{
	public class MailRecipientAddressAndSendStatus
	{
		private readonly string _mailAddress;
		private bool _resendThisAddress;
		private string _errorDescription;
		private string _errorDetails;
		public static string _ErrorCode_OK = "Ok";
		public static bool _ResendToThisAddress = true;
		/// <summary>
		/// Set once at type initialization to the negation of _ResendToThisAddress, so it starts as
		/// false.
		/// </summary>
		public static bool _SendToThisAddressIsSuccessful = !_ResendToThisAddress;

		private readonly object _lock = new object();

		public MailRecipientAddressAndSendStatus(string mailAddress)
		{
			_resendThisAddress = false;
			_mailAddress = mailAddress;
			// Starts with an empty description, not _ErrorCode_OK, until an outcome is recorded.
			_errorDescription = "";
			_errorDetails = "";
		}

		public bool ResendThisAddress {
			get {
				lock (_lock) {
					return _resendThisAddress;
				}
			}
		}

		public string MailAddress {
			get {
				lock (_lock) {
					return _mailAddress;
				}
			}
		}

		public void SetErrorDescriptionAndActivateResend(string errorDescription, string errorDetails)
		{
			lock (_lock) {
				_errorDescription = errorDescription;
				_errorDetails = errorDetails;
				// All three fields change under one lock, so no other locked access can observe
				// them half-updated.
				_resendThisAddress = true;
			}
		}

		public void ClearErrorDescriptionAndDeactivateResend()
		{
			lock (_lock) {
				_errorDescription = _ErrorCode_OK;
				_errorDetails = "";
				_resendThisAddress = _SendToThisAddressIsSuccessful;
			}
		}

		public string ErrorDescription {
			get {
				lock (_lock) {
					return _errorDescription;
				}
			}
		}

		public string ErrorDetails {
			get {
				lock (_lock) {
					return _errorDetails;
				}
			}
		}
	}
}
