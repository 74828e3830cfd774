using System.Collections;
using System.Collections.Generic;
using Facebook;
using QuaneLio.Common.ML.API.SocialFacebook;
using QuaneLio.Common.ML.Impl.SocialFacebook;
using UnityEngine;

namespace QuaneLio.Common.BL.Impl.SocialFacebook
{
	public delegate void FBRequestorStateChangedHandler(FBAutoRetryRequestor requestor, FBRequestorState fromState, FBRequestorState toState);

	/// <summary>
	/// One Graph API request (FB.API) that retries by itself. States: None, then Performing; an
	/// answer gives the callback and Done; a failure records Error and goes to Error, then, up to
	/// MaxRetries times, to Retrying and after RetryDelayInSeconds to Performing again (after the
	/// last failure it stays in Error). CancelRequest gives Canceled, and any later answer is
	/// ignored. StateChanged is raised on every change.
	/// </summary>
	public class FBAutoRetryRequestor
	{
		public const int MaxRetries = 3;
		public const float RetryDelayInSeconds = 5f;

		private readonly string pathAndQuery;
		private readonly HttpMethod method;
		private readonly FacebookDelegate onSuccess;
		private readonly Dictionary<string, string> formData;
		private int retries;
		private Task retryTask;

		public event FBRequestorStateChangedHandler StateChanged;

		/// <summary>
		/// onSuccess and formData may be null. With error handling enabled, the owner reacts to
		/// this requestor's errors (FacebookManager logs the user out on client and permission
		/// errors).
		/// </summary>
		public FBAutoRetryRequestor(string pathAndQuery, HttpMethod method, FacebookDelegate onSuccess,
			Dictionary<string, string> formData, bool errorHandlingEnabled)
		{
			this.pathAndQuery = pathAndQuery;
			this.method = method;
			this.onSuccess = onSuccess;
			this.formData = formData;
			IsErrorHandlingEnabled = errorHandlingEnabled;
		}

		public FBRequestorState State { get; private set; }

		public bool IsErrorHandlingEnabled { get; private set; }

		/// <summary>
		/// The last failure; never null once the state has been Error.
		/// </summary>
		public IError Error { get; private set; }

		public void PerformRequest()
		{
			retries = 0;
			Perform();
		}

		public void CancelRequest()
		{
			if (retryTask != null)
			{
				retryTask.Stop();
			}
			SetState(FBRequestorState.Canceled);
		}

		private void Perform()
		{
			SetState(FBRequestorState.Performing);
			FB.API(pathAndQuery, method, HandleResult, formData);
		}

		private void HandleResult(FBResult result)
		{
			if (State != FBRequestorState.Performing)
			{
				return;
			}

			if (result.Error != null)
			{
				HandleError(result.Error);
				return;
			}

			try
			{
				if (onSuccess != null)
				{
					onSuccess(result);
				}
			}
			finally
			{
				SetState(FBRequestorState.Done);
			}
		}

		/// <summary>
		/// A failure that is not a Graph error document ("400 Bad Request" excepted) is kept as an
		/// error with code 0.
		/// </summary>
		private void HandleError(string serializedError)
		{
			Error = Util.DeserializeJSONError(serializedError) ?? ErrorFactory.MakeError(serializedError, string.Empty, 0, 0);
			SetState(FBRequestorState.Error);

			// A StateChanged handler may have cancelled the request (a logout does).
			if (State != FBRequestorState.Error || retries >= MaxRetries)
			{
				return;
			}

			retries++;
			SetState(FBRequestorState.Retrying);
			retryTask = new Task(RetryAfterDelay(), true);
		}

		private IEnumerator RetryAfterDelay()
		{
			yield return new WaitForSeconds(RetryDelayInSeconds);
			if (State == FBRequestorState.Retrying)
			{
				Perform();
			}
		}

		private void SetState(FBRequestorState state)
		{
			var fromState = State;
			if (fromState == state)
			{
				return;
			}

			State = state;
			if (StateChanged != null)
			{
				StateChanged(this, fromState, state);
			}
		}
	}
}
