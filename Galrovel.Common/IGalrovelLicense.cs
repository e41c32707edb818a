/*
 * Reports license expiry, connection status and settings, and raises an event when license
 * availability changes.
 */
using System;

namespace Galrovel.Common
{
	public interface IGalrovelLicense
	{
		bool IsExpired();
		bool IsStillConnected();
		String GetSettingValue(String key);

		event EventHandler<LicenceAvailabilityChangedEventArgs> LicenceAvailabilityChanged;
	}
}
