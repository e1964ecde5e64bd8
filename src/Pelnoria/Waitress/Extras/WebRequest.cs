/*
 * Runs one HTTP request through UnityWebRequest inside a Unity coroutine, retrying failed trials
 * up to a set count with an optional pause, and reports the outcome through the Done or Aborted
 * callback. Each public factory chooses the request kind by passing a lambda that builds a fresh
 * UnityWebRequest, and InternalRequest starts the Run coroutine on a host MonoBehaviour. Run and
 * Abort share the Request field: Run sets it for each trial and clears it once it has reported,
 * and Abort clears it to tell Run to stop.
 */
using Pelnoria;
using PostSharp.Patterns.Contracts;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Pelnoria.Waitress.Extras
{
	public class WebRequest
	{
		private const int DefaultTrialCount = 1;

		private const float DefaultTrialInterval = 0.0f;

		/// <summary>
		/// Called on success and also when the last trial fails with an error that does not mention
		/// a timeout, so the callback has to check the request's error itself.
		/// </summary>
		private DoneCallback Done;

		/// <summary>
		/// Receives true when the last trial failed with a timeout error, and false when Abort
		/// ended the trials.
		/// </summary>
		private AbortedCallback Aborted;

		private UnityWebRequest Request;

		/// <summary>
		/// Counts all trials, not retries: with 3, a request is sent at most three times.
		/// </summary>
		private int TrialCount;

		/// <summary>
		/// Zero or less means the pause is a single frame and no Timer is created.
		/// </summary>
		private float TrialInterval;

		/// <summary>
		/// Created only for a pause between trials; Abort stops it if it is still active.
		/// </summary>
		private Timer Timer;

		/// <summary>
		/// Static, so one value applies to every instance, and it is read at the start of each
		/// trial, so a change also reaches later trials of requests already running.
		/// </summary>
		public static int Timeout;

		/// <summary>
		/// This is true from the first trial's request until the last trial has reported or Abort
		/// is called, both of which set Request back to null.
		/// </summary>
		public bool Active
		{
			get { return Request != null; }
		}

		/// <summary>
		/// Instances come only from the factories, which also start them.
		/// </summary>
		private WebRequest()
		{

		}

		private System.Collections.IEnumerator Run(MonoBehaviour Host, string Uri, Dictionary<string, string> Headers, Func<UnityWebRequest> CreateRequest)
		{
			for (var TrialNo = 1; TrialNo <= TrialCount; ++TrialNo)
			{
				// Abort during the pause after a failed trial sets Request to null as well, and ends
				// the trials the same way.
				if (TrialNo > 1 && Request == null)
				{
					Aborted?.Invoke(false);

					break;
				}

				// Each trial needs a new request because the previous one was disposed when its
				// using block ended.
				Request = CreateRequest();

				if (Headers != null)
				{
					foreach (var Header in Headers)
					{
						Request.SetRequestHeader(Header.Key, Header.Value);
					}
				}

				// The using statement keeps the object it got on entry, so the request is still
				// disposed when Abort has already set the field to null.
				using (Request)
				{
					Request.timeout = Timeout;

					yield return Request.SendWebRequest();

					// Abort during the send sets the field to null, and that is seen here once the
					// coroutine resumes.
					if (Request == null)
					{
						if (Aborted == null)
						{
							break;
						}

						Aborted(false);

						break;
					}

					if (Request.error == null)
					{
						// Done runs inside the using block, so the request is disposed as soon as
						// the callback returns, and its data has to be read during the call.
						Done?.Invoke(Request);
					}
					else
					if (TrialNo == TrialCount)
					{
						// ToLower lets any casing match, so an error such as "Request Timeout"
						// reports Aborted(true) instead of Done.
						if (Request.error.ToLower().Contains("timeout"))
						{
							Aborted?.Invoke(true);
						}
						else
						{
							Done?.Invoke(Request);
						}
					}
					else
					{
						Debug.Log(Strings.WebRequestHasFailedAndWillRetry(Uri, Request.error));

						if (TrialInterval <= 0.0f)
						{
							// A retry with no interval still waits one frame before the next trial
							// is created.
							yield return null;

							continue;
						}

						Timer = new Timer();

						yield return Timer.Wait(Host, TrialInterval, 1, true);

						continue;
					}
				}
				
				// This is reached after a success or after the last trial's failure. A retry uses
				// continue and skips it. With TrialCount 3 and two failures, the third trial is
				// the one that reports. The disposed request is let go, so Abort is refused now.
				Request = null;

				break;
			}
		}

		private static WebRequest InternalRequest
		(
			MonoBehaviour Host, string Uri, Dictionary<string, string> Headers, DoneCallback Done, AbortedCallback Aborted,
			int TrialCount, float TrialInterval, Func<UnityWebRequest> CreateRequest
		)
		{
			// Unity's bool operator is also false for a destroyed object, so a destroyed host
			// falls back to the default host as well.
			if (!Host)
			{
				Host = DefaultHost.Instance;
			}

			var WebRequest = new WebRequest() { Done = Done, Aborted = Aborted, TrialCount = TrialCount, TrialInterval = TrialInterval };

			// StartCoroutine runs Run up to its first yield before it returns, so the first
			// request has been sent and Active is true when the caller gets the object.
			Host.StartCoroutine(WebRequest.Run(Host, Uri, Headers, CreateRequest));

			return WebRequest;
		}

		/// <summary>
		/// The contracts require TrialCount above zero and allow a TrialInterval of zero, which is
		/// the default.
		/// </summary>
		public static WebRequest Head
		(
			[Required] string Uri, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Head(Uri));
		}

		public static WebRequest Get
		(
			[Required] string Uri, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Get(Uri));
		}

		public static WebRequest Delete
		(
			[Required] string Uri, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Delete(Uri));
		}

		public static WebRequest Post
		(
			[Required] string Uri, [NotEmpty] Dictionary<string, string> FormFields, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null,
			AbortedCallback Aborted = null, [StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			// The lambda captures FormFields, so each trial builds its form from the dictionary's
			// contents at that moment.
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Post(Uri, FormFields));
		}

		public static WebRequest Put
		(
			[Required] string Uri, [NotEmpty] byte[] Data, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Put(Uri, Data));
		}

		public static WebRequest Put
		(
			[Required] string Uri, [NotEmptyOrWhitespace] string Data, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null,
			AbortedCallback Aborted = null, [StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			// The string and byte array overloads differ only in which UnityWebRequest.Put
			// overload the lambda calls.
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.Put(Uri, Data));
		}

		public static WebRequest GetTexture
		(
			[Required] string Uri, bool NonReadable, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequestTexture.GetTexture(Uri, NonReadable));
		}

		public static WebRequest GetAudioClip
		(
			[Required] string Uri, AudioType AudioType, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequestMultimedia.GetAudioClip(Uri, AudioType));
		}

		public static WebRequest GetMovieTexture
		(
			[Required] string Uri, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequestMultimedia.GetMovieTexture(Uri));
		}

		public static WebRequest GetAssetBundle
		(
			[Required] string Uri, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.GetAssetBundle(Uri));
		}

		public static WebRequest GetAssetBundle
		(
			[Required] string Uri, uint Crc, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.GetAssetBundle(Uri, Crc));
		}

		public static WebRequest GetAssetBundle
		(
			[Required] string Uri, uint Version, uint Crc, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.GetAssetBundle(Uri, Version, Crc));
		}

		public static WebRequest GetAssetBundle
		(
			[Required] string Uri, Hash128 Hash, uint Crc, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null, AbortedCallback Aborted = null,
			[StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest(Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.GetAssetBundle(Uri, Hash, Crc));
		}

		/// <summary>
		/// Every GetAssetBundle overload passes its cache arguments unchanged to the matching
		/// UnityWebRequest.GetAssetBundle call, once per trial.
		/// </summary>
		public static WebRequest GetAssetBundle
		(
			[Required] string Uri, CachedAssetBundle CachedAssetBundle, uint Crc, MonoBehaviour Host = null, Dictionary<string, string> Headers = null, DoneCallback Done = null,
			AbortedCallback Aborted = null, [StrictlyPositive] int TrialCount = DefaultTrialCount, [Positive] float TrialInterval = DefaultTrialInterval
		)
		{
			return InternalRequest
			(
				Host, Uri, Headers, Done, Aborted, TrialCount, TrialInterval, () => UnityWebRequest.GetAssetBundle(Uri, CachedAssetBundle, Crc)
			);
		}

		/// <summary>
		/// Throws once the request has reported or was already aborted. Otherwise Run notices the
		/// cleared field after the send resumes, or at the next trial's start if this falls in a
		/// pause, and calls Aborted(false).
		/// </summary>
		public void Abort()
		{
			if (Request == null)
			{
				throw new InvalidOperationException(Strings.NotActive(nameof(WebRequest)));
			}

			// Timer stays null until the first pause, so the null check treats that case as no
			// timer to stop.
			if (Timer?.Active ?? false)
			{
				Timer.Abort();
			}

			Request.Abort();
			Request = null;
		}
	}
}
