// Plain stand-in for the Facebook SDK, a sign-in service not rebuilt here. Login signs in and
// answers; Feed prints its caption and answers {"id":"N"}, N counting posts; Logout signs out.
// RefuseLogin and FeedAnswer change the next answers; only a test's own call sets them.
using System;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);

	public class FBResult
	{
		public string Text;
		public string Error;
	}

	public static class FB
	{
		static int posts;
		public static bool RefuseLogin;
		public static string FeedAnswer;

		public static bool IsLoggedIn { get; private set; }

		public static void Login(string scope, FacebookDelegate callback)
		{
			IsLoggedIn = !RefuseLogin;
			Console.WriteLine("[facebook] login " + (IsLoggedIn ? "signed in" : "refused"));
			callback(IsLoggedIn ? new FBResult { Text = "{\"signed_in\":true}" } : new FBResult { Error = "login refused" });
		}

		public static void Logout()
		{
			IsLoggedIn = false;
			Console.WriteLine("[facebook] logout");
		}

		public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
			string mediaSource, string actionName, string actionLink, string reference, object properties, FacebookDelegate callback)
		{
			Console.WriteLine("[facebook] feed " + linkCaption);
			callback(new FBResult { Text = FeedAnswer ?? "{\"id\":\"" + ++posts + "\"}" });
		}
	}
}
