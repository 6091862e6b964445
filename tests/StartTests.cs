using Xunit;

namespace Tests
{
	public class StartTests
	{
		[Fact]
		public void StartsOnTheMainScreen()
		{
			using (Play play = new Play())
				Assert.StartsWith("screen 0 ", play.Status());
		}
	}
}
