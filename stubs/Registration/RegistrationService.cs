// Stand-in for the registration (licence) service that PushbuttonPub.ShowRegister asks.
// The real service cannot be reached from here, so this one always refuses.
namespace Mirilix.Registration
{
	public static class RegistrationService
	{
		public static bool IsRegistered(int[] pProductCodes, string pSerialNumber)
		{
			return false;
		}
	}
}
