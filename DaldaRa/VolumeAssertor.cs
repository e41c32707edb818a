using System;
using System.Threading;

using DaldaRa.ManagedWM;

namespace DaldaRa
{
	/// <summary>
	/// Processor to control volume of device playing and (internal, external) available meter outputs for 
	/// audio items to be played.
	/// </summary>
	class VolumeAssertor
	{
		/// <summary>
		/// Fades only scale the device volume; player.Volume stays the user setting and
		/// GetDeviceVolume multiplies the two.
		/// </summary>
		private Player player;
		private PlayItem currentPlayItem;

		private PositionNotificationHandle fadeOutStartHandle;
		private PositionNotificationHandle fadeInStopHandle;

		/// <summary>
		/// Multiplier in 0..1 applied on top of player.Volume; 1 means no fade at the current
		/// position.
		/// </summary>
		private float fadeFactor = 1;

		// Thread to adjust fade-in and fade-out inside the item being played every 100ms.
		private Thread fadeInOutThread;

		private AutoResetEvent fadeInOutEvent = new AutoResetEvent(false);
		/// <summary>
		/// Set by the fade thread after each pass; callers spin on it so the volume has been
		/// recomputed before they return.
		/// </summary>
		private volatile bool assertedFlag = false;

		public VolumeAssertor(Player player)
		{
			this.player = player;
			player.PlayingItemChanged += new EventHandler<PlayItemEventArgs>(player_PlayingItemChanged);


			// Fade-internal assertor.
			fadeInOutThread = new Thread(this.FadeInOutThreadActions);
			fadeInOutThread.IsBackground = true;
			fadeInOutThread.Name = "FadeInOutThread";
			fadeInOutThread.Start();
		}

		/// <summary>
		/// Handles of the previous item are dropped first so its notifications can no longer wake
		/// the fade thread for a different item.
		/// </summary>
		private void player_PlayingItemChanged(object sender, PlayItemEventArgs e)
		{
			// Unregister handles.
			if (currentPlayItem != null)
			{
				currentPlayItem.UnregisterNotification(fadeOutStartHandle);
				currentPlayItem.UnregisterNotification(fadeInStopHandle);

				currentPlayItem.FadeInDurationChanged -= new EventHandler(currentPlayItem_FadeInDurationChanged);
				currentPlayItem.FadeOutDurationChanged -= new EventHandler(currentPlayItem_FadeOutDurationChanged);
			}

			// Live items have no fade-internal watching dynamics.
			if (e.CurrentItem.IsLive)
			{
				// With no current item the fade thread's next pass restores full volume.
				currentPlayItem = null;
				assertedFlag = false;
				this.fadeInOutEvent.Set();
				while (!assertedFlag) { }
				return;
			}

			currentPlayItem = e.CurrentItem;

			// Register for faded duration change.
			currentPlayItem.FadeInDurationChanged += new EventHandler(currentPlayItem_FadeInDurationChanged);
			currentPlayItem.FadeOutDurationChanged += new EventHandler(currentPlayItem_FadeOutDurationChanged);

			// fade-out.
			UpdateFadeOutHandles();
			
			// fade-in.
			UpdateFadeInHandles();
			// At this point, volume control must synchrously happen while player is playing or paused.
			// During that, volume will be correct every 100ms.

			assertedFlag = false;
			// Wakes the fade thread and busy-waits until it has applied the volume for the new
			// item at least once.
			this.fadeInOutEvent.Set();
			while (!assertedFlag) { }
		}

		private void currentPlayItem_FadeOutDurationChanged(object sender, EventArgs e)
		{
			assertedFlag = false;
			this.fadeInOutEvent.Set();
			UpdateFadeOutHandles();
			while (!assertedFlag) { }
		}

		private void currentPlayItem_FadeInDurationChanged(object sender, EventArgs e)
		{
			UpdateFadeInHandles();
			assertedFlag = false;
			this.fadeInOutEvent.Set();
			while (!assertedFlag) { }
		}

		private void fadeOutStartHandle_PositionReached(object sender, EventArgs e)
		{
			/* No more scheduled actions since was only used for signalling
			 * another fade-out cycle to begin.
			 */
			assertedFlag = false;
			this.fadeInOutEvent.Set();
			while (!assertedFlag) { }
		}

		private void fadeInStopHandle_PositionReached(object sender, EventArgs e)
		{
			assertedFlag = false;
			this.fadeInOutEvent.Set();
			while (!assertedFlag) { }
		}

		/// <summary>
		/// Recomputes fadeFactor and pushes the device volume. It polls every 100ms only while
		/// playing inside a fade, otherwise it blocks until signalled.
		/// </summary>
		private void FadeInOutThreadActions()
		{
			TimeSpan elapsed, fadeOutStart;
			// Stays -1 when the position is outside both fade ranges or the position read threw.
			float fade = -1; // fadeFactor.
			float lastVolume = float.NaN;

			while (true)
			{
				// Fade-in and fade-out stuff.
				if (player.HasMediaLoaded && currentPlayItem != null)
				{
					try
					{
						elapsed = player.GetPositionDuration(); // Throws exception during change of status or while loading new media.

						fade = -1;
					
						// fade-in.
						if (elapsed < currentPlayItem.FadeInDuration)
						{
							// Linear ramp, e.g. 500ms into a 2000ms fade-in gives 0.25.
							fade = (float)(elapsed.TotalMilliseconds / currentPlayItem.FadeInDuration.TotalMilliseconds);
						}
						// Evaluated after the fade-in, so where the two ranges overlap the
						// fade-out factor wins.
						fadeOutStart = currentPlayItem.Duration - currentPlayItem.FadeOutDuration;
						// fade-out.
						if (elapsed > fadeOutStart)
						{
							// Linear ramp down, e.g. Duration 60s with FadeOut 4s starts at 56s;
							// at 57s the factor is 1 - 1000/4000 = 0.75.
							fade = 1.0f - (float)((elapsed - fadeOutStart).TotalMilliseconds / currentPlayItem.FadeOutDuration.TotalMilliseconds);
						}

						fadeFactor = fade < 0 ? 1.0f : fade;

						float volume = GetDeviceVolume();
						// Only changed volumes are sent to the player; NaN for lastVolume forces the
						// first value through.
						if (lastVolume != volume)
						{
							player.DeviceVolumeUpdated(volume);
							lastVolume = volume;
						}

					}
					catch
					{
					}
				}
				else if (currentPlayItem == null && fadeFactor != 1.0f)
				{
					// A live feed has no fades, so a fade left from the item before it ends here.
					fade = -1;
					fadeFactor = 1.0f;
					lastVolume = GetDeviceVolume();
					player.DeviceVolumeUpdated(lastVolume);
				}


				// Set before sleeping, so waiting callers are released once the pass is done,
				// without waiting the 100ms.
				assertedFlag = true;
				// Wait controlled interval.
				// Check for completion for every 100ms.
				Thread.Sleep(100);

				// fade<0 means no fade is in progress at the current position, so the
				// thread waits for a signal instead of polling.
				if ((player.Status != AudioUnitStatus.Playing) || (fade < 0))
				{
					fadeInOutEvent.WaitOne();
				}
			}
		}

		private void UpdateFadeOutHandles()
		{
			if (fadeOutStartHandle != null)
			{
				currentPlayItem.UnregisterNotification(fadeOutStartHandle);
			}
			// Fires when the position enters the fade-out so the idle thread resumes polling.
			this.fadeOutStartHandle = currentPlayItem.RegisterNotify(currentPlayItem.Duration.Subtract(currentPlayItem.FadeOutDuration));
			fadeOutStartHandle.DontSynchronizeInvoke = true;
			fadeOutStartHandle.PositionReached += new EventHandler(fadeOutStartHandle_PositionReached);
		}

		private void UpdateFadeInHandles()
		{
			if (fadeInStopHandle != null)
			{
				currentPlayItem.UnregisterNotification(fadeInStopHandle);
			}
			// Fires at the end of the fade-in so one last pass sets the factor back to 1.
			fadeInStopHandle = currentPlayItem.RegisterNotify(currentPlayItem.FadeInDuration);
			fadeInStopHandle.DontSynchronizeInvoke = true;
			fadeInStopHandle.PositionReached += new EventHandler(fadeInStopHandle_PositionReached);
		}

		public float GetDeviceVolume()
		{
			return player.Volume * fadeFactor;
		}

		public void Seeked()
		{
			assertedFlag = false;
			this.fadeInOutEvent.Set();
			while (!assertedFlag) { }
		}

		/// <summary>
		/// Only the transition into Playing needs a forced pass; the thread is blocked then and
		/// would not resume by itself.
		/// </summary>
		public void StatusChanged()
		{
			// UI reacted faster than monitor for pause to play.
			// Volume action from this method is required in this case.
			// Do not listen to changes other than pause to play, because the monitor
			// responded faster for inverse statuses and engine component was correctly 
			// paused/playing.
			if (player.Status == AudioUnitStatus.Playing)
			{
				assertedFlag = false;
				this.fadeInOutEvent.Set();
				while (!assertedFlag) { }
			}
		}
	}
}
