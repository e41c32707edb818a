/*
 * Outcome codes for checking a local license and for reaching a remote license source.
 */
namespace Galrovel.Common
{
	public enum LocalLicenseState
	{
		OK,
		InvalidLicenseFile,
		ProblemInDongle,
		NoSuchLicenseFileFound,
		CouldNotCheckLicense,
		NoDongleOrUnknownProblem,
		TamperedLicenseDlls,
		InternalInitalizationFailure,
		NoExpireDateInLicense,
		LicenseExpired,
	}

	public enum RemoteLicenseState
	{
		OK,
		NotAccessible
	}
	
}
