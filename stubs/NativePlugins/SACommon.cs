// Stand-in for Stan's Assets' common types: SA.Common.Models.Result/Error and SA.Common.Pattern.Singleton<T>.
using System;

namespace SA.Common.Models
{
	public class Error
	{
		public Error(int code, string message)
		{
			Code = code;
			Message = message;
		}

		public int Code { get; }
		public string Message { get; }
	}

	// A succeeded result has no Error.
	public class Result
	{
		public Result()
		{
		}

		public Result(Error error)
		{
			Error = error;
		}

		public Error Error { get; }

		public bool IsSucceeded
		{
			get { return Error == null; }
		}
	}
}

namespace SA.Common.Pattern
{
	// One instance of T, created on first use; NativeHost.Reset forgets it.
	public abstract class Singleton<T> where T : class, new()
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = new T();
					NativeHost.OnReset(Forget);
				}
				return instance;
			}
		}

		private static void Forget()
		{
			instance = null;
		}
	}
}
