using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace SystemLibrary
{
	/// <summary>
	/// Handles the trial period and the registration of the product.
	/// </summary>
	public class RegistrationManager
	{
		#region Member definitions
		private string m_productGUID;
		private string m_productPurchaseLink;
		/// <summary>
		/// All trial and registration values are stored under this key in HKEY_CURRENT_USER, under
		/// value names derived from the product GUID.
		/// </summary>
		private string m_registerPath = @"Software\Microsoft\Windows\CurrentVersion\Syncmgr\Handlers";
		private REGISTRATION_STATUS m_registrationStatus;
		/// <summary>
		/// The trial length in days. A trial started at 10:00 on day 1 stays open until 10:00 on
		/// day 16.
		/// </summary>
		private int m_trialPeriod = 15; // 15 days
		private TextEncryption m_textEncryption;
		#endregion
		/// <summary>
		/// Assigns the product GUID and the purchase link.
		/// </summary>
		public RegistrationManager(string productGUID, string purchaseLink)
		{
			m_productGUID = productGUID;
			m_productPurchaseLink = purchaseLink;

			// The status stays blocked until GetRegistrationStatus has read the registry
			// successfully.
			m_registrationStatus = REGISTRATION_STATUS.RGS_BLOCKED;
			// The key comes from a freshly created RijndaelManaged, so every manager instance
			// encrypts with its own generated key.
			m_textEncryption = new TextEncryption(new RijndaelManaged().Key);
		}

		/// <summary>
		/// Method to check registration status
		/// </summary>
		public REGISTRATION_STATUS GetRegistrationStatus()
		{
			if (m_textEncryption == null)
			{
				m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not get the registration status!! TextEncryption is invalid.");
				return REGISTRATION_STATUS.RGS_BLOCKED;
			}

			try
			{
				// check if path exists
				RegistryKey myProducKey = Registry.CurrentUser.OpenSubKey(m_registerPath, true);
				// The status is reset on every call so that a result from an earlier call cannot
				// survive an exception thrown below.
				m_registrationStatus = REGISTRATION_STATUS.RGS_BLOCKED;

				if (myProducKey == null)
				{
					// create registry path
					myProducKey = Registry.CurrentUser.CreateSubKey(m_registerPath);
				}

				if (myProducKey == null)
				{
					m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not create the path in windows register!");
					return REGISTRATION_STATUS.RGS_BLOCKED;
				}

				// encrypted value names
				string registerCodeIdStr = m_textEncryption.Encrypt(m_productGUID + "registercode");
				// Value names are encrypted strings built from the product GUID plus a fixed
				// suffix. Reading and writing must build them the same way to find the same
				// values.
				string startDateIdStr = m_textEncryption.Encrypt(m_productGUID + "startdate");
				string endDateIdStr = m_textEncryption.Encrypt(m_productGUID + "enddate");

				// check whether the product has been registered already
				Object myObjCode = myProducKey.GetValue(registerCodeIdStr);
				if (myObjCode != null)
				{
					// the register product code is found
					m_logger.WriteToLog(LogLevel.LOGLEVEL_DEBUG, "The register product code exist.");

					// check the expiration date
					if (startDateIdStr == null)
					{
						m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not find the full registration information! Block the product.");
						return REGISTRATION_STATUS.RGS_BLOCKED;
					}

					if (endDateIdStr == null)
					{
						m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not find the full registration information! Block the product.");
						return REGISTRATION_STATUS.RGS_BLOCKED;
					}

					Object myObjStartDate = myProducKey.GetValue(startDateIdStr);
					if (myObjStartDate == null)
					{
						m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not find the full registration information!! Block the product.");
						return REGISTRATION_STATUS.RGS_BLOCKED;
					}

					Object myObjEndDate = myProducKey.GetValue(endDateIdStr);
					if (myObjEndDate == null)
					{
						m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Error. Could not find the full registration information!! Block the product.");
						return REGISTRATION_STATUS.RGS_BLOCKED;
					}

					// The end date was stored exactly as it came from the decrypted register code,
					// so it must be in the format that DecryptIntoDate accepts.
					DateTime expirationDate = m_textEncryption.DecryptIntoDate(myObjEndDate.ToString());

						// The product is blocked once the current time reaches the expiration
						// moment; equality already counts as expired.
						if (DateTime.Now >= expirationDate)
						{
							// the product version expired
							m_registrationStatus = REGISTRATION_STATUS.RGS_BLOCKED;
						}
						else
						{
							// the product is fully registered
							m_registrationStatus = REGISTRATION_STATUS.RGS_ALREADY_REGISTERED;
						}

					// A registered product never falls back to the trial branch, even when its
					// expiration date has passed.
					return m_registrationStatus;
				}
				else
				{
					// the product hasn't been registered yet

					// check whether the register period is expired or not!!
					Object myObjStartDate = myProducKey.GetValue(startDateIdStr);
					Object myObjEndDate = myProducKey.GetValue(endDateIdStr);

					if (myObjStartDate == null)
					{
						// register the beginning of trial period
						DateTime startDate = DateTime.Now;
						// The first call with no start date begins the trial, and every later call
						// measures the trial from this stored time.
						myProducKey.SetValue(startDateIdStr, m_textEncryption.EncryptDate(startDate));

						// indicates that we need to offer to register the product
						return REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION;
					}
					else
					{
						DateTime startDate = m_textEncryption.DecryptIntoDate(myObjStartDate.ToString());

						// check whether we are still in trial period ..				
						if (startDate.AddDays(m_trialPeriod) >= DateTime.Now)
						{
							// indicates that we need to offer to register the product.
							// still trial period available
							m_registrationStatus = REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION;
						}
						else
						{
							// trial period is expired
							m_registrationStatus = REGISTRATION_STATUS.RGS_BLOCKED;
						}
					}
				}
			}
			catch (Exception ex)
			{
				// After an exception the method returns whatever status was last set, which is
				// blocked unless the trial branch had already finished.
				m_logger.WriteToLog(LogLevel.LOGLEVEL_FATAL, "Error. Something is wrong. ", ex);
			}

			// return error
			return m_registrationStatus;
		}

		/// <summary>
		/// Registers the product with the given register code.
		/// </summary>		
		private REGISTRATION_STATUS RegisterProduct(string registerCode, ProductRegisterCodes productRegCodes)
		{
			if (m_textEncryption == null)
			{
				m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not register the product. TextEncryption is invalid.");
				// Without encryption nothing can be stored, so the caller is left in the state
				// that asks for registration.
				return REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION;
			}

			try
			{
				// decrypt the register code
				string decryptedString = m_textEncryption.Decrypt(registerCode);

				// check whether the string is correct
				char[] delimiterChar = { ':' };
				// The decrypted code must have the form "code:enddate" with exactly one colon.
				// Zero colons or more than one are rejected.
				string[] splittedVariables = decryptedString.Split(delimiterChar);
				if (splittedVariables.Length != 2)
				{
					m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Can not register the product, because the register code is invalid!!!");
					return REGISTRATION_STATUS.RGS_BLOCKED;
				}

				// get register code and expiration date
				registerCode = splittedVariables[0];

				// check whether the code is valid or not
				if (productRegCodes.IsGuidExists(registerCode) == false)
				{
					m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Could not register the product. The entered register code is invalid.");
					return REGISTRATION_STATUS.RGS_BLOCKED;
				}

				// check if path exists
				RegistryKey myProducKey = Registry.CurrentUser.OpenSubKey(m_registerPath, true);
				// No key is created here, so a registration can only succeed after
				// GetRegistrationStatus has created the path.
				if (myProducKey == null)
				{
					m_logger.WriteToLog(LogLevel.LOGLEVEL_ERROR, "Can not register the product, because the register path doesn't exists!!!");
					return REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION;
				}

				// encrypted value names
				string registerCodeIdStr = m_textEncryption.Encrypt(m_productGUID + "registercode");
				string startDateIdStr = m_textEncryption.Encrypt(m_productGUID + "startdate");
				string endDateIdStr = m_textEncryption.Encrypt(m_productGUID + "enddate");

				// save registration data
				myProducKey.SetValue(startDateIdStr, m_textEncryption.EncryptDate(DateTime.Now));
				// This value is written as received, while the start date and the code are
				// encrypted before they are stored.
				myProducKey.SetValue(endDateIdStr, splittedVariables[1]);
				// The registration code is written last, and its presence is what switches
				// GetRegistrationStatus to the registered branch.
				myProducKey.SetValue(registerCodeIdStr, m_textEncryption.Encrypt(registerCode));

				// check the status again
				return GetRegistrationStatus();
			}
			catch (Exception ex)
			{
				m_logger.WriteToLog(LogLevel.LOGLEVEL_FATAL, "Can not register the product. ", ex);
			}
			// return error
			return REGISTRATION_STATUS.RGS_BLOCKED;
		}

		/// <summary>
		/// Method for checking registration status automatically
		/// </summary>
		public REGISTRATION_STATUS CheckRegistrationStatus(IWin32Window owner, ProductRegisterCodes productRegCodes, string warningMessage)
		{
			// Reading the status can start the trial as a side effect, by writing the start date
			// on the first run.
			REGISTRATION_STATUS registrationStatus = GetRegistrationStatus();
			if (registrationStatus == REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION)
			{
				// the trial period isn't expired yet

				// show message to the user
				MessageBox.Show(owner, warningMessage, "Trial Version: Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);

				// indicates that we need to offer to register the product
				// still trial period available
				return REGISTRATION_STATUS.RGS_REQUIRE_REGISTRATION;
			}
			else if (registrationStatus == REGISTRATION_STATUS.RGS_BLOCKED)
			{
				// trial period is expired

				if (DialogResult.Yes == MessageBox.Show(owner, "This product version was expired. Do you want to register the product?", "Registration is required", MessageBoxButtons.YesNo, MessageBoxIcon.Stop))
				{
					// offer to register product with the proper dialog box
					return OfferRegisterProduct(owner, productRegCodes);
				}
				else
				{
					// trial period is expired and user don't want to register the product
					// block the product
					return REGISTRATION_STATUS.RGS_BLOCKED;
				}
			}
			else
			{
				//  product is registered
				return REGISTRATION_STATUS.RGS_ALREADY_REGISTERED;
			}
		}

		/// <summary>
		/// Offer register product to user
		/// </summary>
		public REGISTRATION_STATUS OfferRegisterProduct(IWin32Window owner, ProductRegisterCodes productRegCodes)
		{
			ProductRegisterForm registerForm = new ProductRegisterForm(m_productPurchaseLink);

			while (true)
			{
				// The same form instance is shown again on each retry.
				if (registerForm.ShowDialog(owner) == DialogResult.OK)
				{
					// register the product automatically
					if (RegisterProduct(registerForm.GetRegisterCode(), productRegCodes) != REGISTRATION_STATUS.RGS_ALREADY_REGISTERED)
					{
						if (DialogResult.Yes == MessageBox.Show(owner, "Can not register the product. The register code you have entered is invalid. Try again?", "Registration error", MessageBoxButtons.YesNo, MessageBoxIcon.Stop))
						{
							// try again to enter activation code once again
							continue;
						}
						else
						{
							// The user declines to retry, so the loop ends without registering.
							return REGISTRATION_STATUS.RGS_BLOCKED;
						}
					}

					MessageBox.Show(owner, "Thank you for product registration!\nIf you need any help or have feedback, please contact us at support@vendor.example", "Registration is completed", MessageBoxButtons.OK, MessageBoxIcon.Information);

					return REGISTRATION_STATUS.RGS_ALREADY_REGISTERED;
				}
				else
				{
					return REGISTRATION_STATUS.RGS_BLOCKED;
				}
			}
		}
		#region Logger help...
		/// <summary>
		/// Logger object for output messages
		/// </summary>
		private static Logger m_logger = new Logger("Product");
		#endregion
	}
}
