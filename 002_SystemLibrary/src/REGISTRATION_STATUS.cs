namespace SystemLibrary
{
	/// <summary>
	/// The registration state of the product.
	/// </summary>
	public enum REGISTRATION_STATUS
	{
		RGS_BLOCKED,
		RGS_REQUIRE_REGISTRATION,
		RGS_ALREADY_REGISTERED,
		REGISTRATION_STATUS_ASKNEVER
	}
}
